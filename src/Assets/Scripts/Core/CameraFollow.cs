/*
 * Each frame eases the camera's x and y toward the target plus offset, keeps z locked to it, and
 * adds random x/y jitter while a shake timer set by ActiveShake runs down. Reset snaps to the
 * target and clears the shake. The static instance is whichever object ran Awake last.
 */
using UnityEngine;

// 跟随角色的摄像机：在角色后上方，左右上下平滑跟随，受撞时震动；子物体为摄像机特效（Clear、Sprint）
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    public Transform target;
    public Camera camera;
    public Vector3 offset = new Vector3(0, 3, -5);
    public float followSpeed = 8.0f;
    public float shakeTime = 0.3f;
    public float shakeRange = 0.15f;

    private Vector3 followPos;
    private float curShakeTime;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        Vector3 targetPos = target.position + offset;
        // Mathf.Lerp clamps its factor: at speed 8 and 60 fps about 13% of the gap closes per
        // frame, and a frame longer than 0.125 s jumps straight to the target.
        followPos.x = Mathf.Lerp(followPos.x, targetPos.x, followSpeed * Time.deltaTime);
        followPos.y = Mathf.Lerp(followPos.y, targetPos.y, followSpeed * Time.deltaTime);
        followPos.z = targetPos.z;

        Vector3 shake = Vector3.zero;
        if (curShakeTime > 0)
        {
            curShakeTime -= Time.deltaTime;
            shake = new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), 0);
        }
        transform.position = followPos + shake;
    }

    public void Reset()
    {
        curShakeTime = 0;
        // Unlike Update, this assumes target is already set.
        followPos = target.position + offset;
        transform.position = followPos;
    }

    public void ShowCamera(bool active)
    {
        camera.gameObject.SetActive(active);
    }

    public void ActiveShake()
    {
        curShakeTime = shakeTime;
    }

    public void InactiveShake()
    {
        curShakeTime = 0;
    }

    public void PlayFX(string name)
    {
        GameObject fx = transform.FindChild(name).gameObject;
        fx.SetActive(false);
        fx.SetActive(true);
    }

    public void StopFX(string name)
    {
        transform.FindChild(name).gameObject.SetActive(false);
    }
}
