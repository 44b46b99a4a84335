/*
 * Coin pickup that spins every frame, can be pulled toward a target after UseAbsorb, and on
 * collection credits one coin, plays effects and returns to the pool through the base Reset.
 * UseAbsorb has to supply a live target before the absorb branch of UpdateFrame reads targetTS.
 */
using UnityEngine;

public class ItemCoin : ItemObject {

	bool isAbsorb  = false;
	float moveSpeed = 0;
	Transform targetTS;

	bool isFlyCoin = false;

	public override void SetActive (bool isActive) 
	{
		base.SetActive (isActive);
		// Seeds the spin from depth so neighbouring coins are out of phase: a coin at local z 3
		// starts at 30 degrees.
		selfTransform.localEulerAngles = new Vector3 ( 0, selfTransform.localPosition.z*10 , 0);
	}

	public void SetFlyCoin()
	{
		isFlyCoin = true;
	}

	public override void GetItem ()
	{
		PlayerController.instance.AddCoin ( 1 , isFlyCoin );
		PlayerController.instance.fxPlayer.Play ( "GetCoin" );
		SoundManager.instance.PlayCoin ();

		Reset ();
	}

	public bool IsAbsorb()
	{
		return isAbsorb;
	}

	public void UseAbsorb( Transform targetTS)
	{
		this.targetTS = targetTS;
		isAbsorb = true;
		moveSpeed = 0;
	}

	public override void Reset ()
	{
		base.Reset ();
		isFlyCoin = false;
		isAbsorb = false;
	}

	public override void UpdateFrame (float deltaTime)
	{
		base.UpdateFrame (deltaTime);
		if (isActive) 
		{
			if (isAbsorb)
			{
				if ( !GameManager.instance.isPause )
				{
					// Vector3.Lerp clamps its factor. moveSpeed grows each frame (speed 20 and a
					// 0.02s frame add 0.04), so the coin closes faster and sits on the target
					// after about 25 such frames.
					selfTransform.position = Vector3.Lerp ( selfTransform.position, targetTS.position, moveSpeed );
					moveSpeed += PlayerController.instance.speed / 10 * deltaTime;
				}
			}

			Vector3 tempEuler = selfTransform.localEulerAngles;
			tempEuler .y += deltaTime*GameSetting.COIN_ROTATE_SPEED;
			selfTransform.localEulerAngles = tempEuler;
		}
	}
}
