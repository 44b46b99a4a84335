/*
 * Spins the object about its own up axis, speed degrees per second.
 */
using UnityEngine;

//道具模型自转
public class AnimationRotation : MonoBehaviour {

	public float speed = GameSetting.COIN_ROTATE_SPEED;

	void Update()
	{
		transform.Rotate ( Vector3.up * speed * Time.deltaTime );
	}
}
