/*
 * Obstacle that blocks the player on contact; flying ignores it, and a start or death sprint
 * smashes it.
 */
using UnityEngine;
using static GameDefine;

public class ItemBlocked : ItemObject
{
	public int decreaseLife = 1;
	public override void GetItem()
	{
		HitObstacle();
	}
	
	private void HitObstacle()
	{
		if (PlayerController.instance.buffFly)
			return;
			
		if (!PlayerController.instance.buffStartSprint && !PlayerController.instance.buffDeathSprint)
		{
			CameraFollow.instance.ActiveShake();
			PlayerController.instance.Blocked(Vector3.zero, this.selfTransform.position.x);
		}
		else
		{
            // During a sprint the obstacle is reset rather than blocking, with the protect sound
            // and a camera shake.
            SoundManager.instance.PlaySE("UseProtect");
            Reset();
			CameraFollow.instance.ActiveShake();
		}
	}
}
