/*
 * Throws a ball to a target in a lob and plays a dunk effect where it lands.
 */
using UnityEngine;

public class Basketball : MonoBehaviour {
	public GameObject core;
	public Vector3 targetPosition;
	public GameObject target;
	void Start () {
	
	}
	/// <summary>
	/// Core rises lobHeight over the first half of lobTime and falls back over the second half.
	/// Meanwhile the root moves linearly to targetPos over the full time.
	/// </summary>
	public void Shoot(Vector3 targetPos, float lobTime, float lobHeight)
	{
		targetPosition = targetPos;
		
		
		iTween.MoveBy(core, iTween.Hash(
			"y", lobHeight,
			"time", lobTime / 2,
			"easeType", iTween.EaseType.easeOutQuad
		));
		
		iTween.MoveBy(core, iTween.Hash(
			"y", -lobHeight,
			"time", lobTime / 2,
			"delay", lobTime / 2,
			"easeType", iTween.EaseType.easeInCubic
		));
		
		// move to target
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", targetPos,
			"time", lobTime,
			"easeType", iTween.EaseType.linear,
			"onComplete", "CleanUp"
		));
	}
	/// <summary>
	/// Reached through onComplete; the effect and the ball are destroyed two seconds later.
	/// </summary>
	void CleanUp()
	{ 
		GameObject fx = Instantiate(Resources.Load("FX/FX_Dunk")) as GameObject;
        SoundManager.instance.PlaySE("shoot");
		fx.transform.position = targetPosition;
		Destroy(fx, 2.0f);
		Destroy(gameObject, 2.0f);
	}
}
