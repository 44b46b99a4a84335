/*
 * Switches named effect children on and off; Play deactivates before activating, so an effect
 * already showing restarts.
 */
using UnityEngine;

// 角色身上的特效：子物体按名字（GetCoin、Magnet、Protect）开关
public class FXPlayer : MonoBehaviour
{
    public void Play(string name)
    {
        GameObject fx = transform.FindChild(name).gameObject;
        fx.SetActive(false);
        fx.SetActive(true);
    }

    public void Stop(string name)
    {
        transform.FindChild(name).gameObject.SetActive(false);
    }
}
