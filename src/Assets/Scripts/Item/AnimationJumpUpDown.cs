/*
 * Bobs the object up from its start height and back every π/speed seconds, about 0.79 s at speed
 * 4.
 */
using UnityEngine;

//道具模型上下跳动
public class AnimationJumpUpDown : MonoBehaviour {

	public float height = 0.3f;
	public float speed = 4f;

	float baseY;
	float time;

	void Start()
	{
		baseY = transform.localPosition.y;
	}

	void Update()
	{
		time += Time.deltaTime;
		Vector3 pos = transform.localPosition;
		pos.y = baseY + Mathf.Abs ( Mathf.Sin ( time * speed ) ) * height;
		transform.localPosition = pos;
	}
}
