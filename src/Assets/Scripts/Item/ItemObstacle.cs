/*
 * Obstacle whose touch has one of three results, chosen from the player's buffs and position. It
 * blocks the player from the side or above, knocks itself away, or costs the player life. A
 * knock-away (KickFly) starts a short ballistic flight that UpdateFrame runs, after which
 * ActionEnd parks the object at z -100 while it stays active. isDestroy makes further touches be
 * ignored during the flight.
 */
using UnityEngine;

public class ItemObstacle : ItemObject {

	protected bool isDestroy = false;

	public int decreaseLife = 1;

	float destroyTime;
	float destroyTimeMax = 0.3f;
	Vector3 velocity;
	/// <summary>
	/// KickFly copies this and randomly mirrors x, so the obstacle flies left or right at 10, up at
	/// 10 and forward at 50.
	/// </summary>
	Vector3 velocityStart = new Vector3( 10 , 10 , 50 );
	float gravity = 30;

	public ComboManager.ComboType comboType = ComboManager.ComboType.NONE;

	public float height = 1;
	public float length = 1;



	public override void GetItem ()
	{
		if (isDestroy)
		{
			return;
		}

		HitObstacle ();
	}

	void HitObstacle()
	{
		if ( PlayerController.instance.buffFly )
		{
			return;
		}

		//触发碰撞
		if( !PlayerController.instance.buffStartSprint
			&& !PlayerController.instance.buffDeathSprint )
		{
			CameraFollow.instance.ActiveShake ();
			BoxCollider collider = GetComponent<BoxCollider> ();
			// The top edge adds the collider's unscaled size to the world height. A player above
			// this, minus PLAYER_BLOCK_VERTICAL, is treated as being on top.
			float topY = collider.size.y + collider.transform.position.y;

			Vector3 barrierPos = transform.position;
			Vector3 playerPos = PlayerController.instance.selfTransform.position;
			if( playerPos.x < barrierPos.x - GameSetting.PLAYER_BLOCK_HORIZONTAL )
			{
				PlayerController.instance.Blocked( Vector3.left , selfTransform.position.x);
			}
			else if( playerPos.x >  barrierPos.x + GameSetting.PLAYER_BLOCK_HORIZONTAL )
			{
				PlayerController.instance.Blocked( Vector3.right , selfTransform.position.x);
			}
			else if( playerPos.y > topY - GameSetting.PLAYER_BLOCK_VERTICAL)
			{
				PlayerController.instance.Blocked( Vector3.up , selfTransform.position.x);
			}
			//COMBO触发重置并增加强化值
			else if( PlayerController.instance.comboStage )
			{
				KickFly();
			}
			else
			{
				DecreaseLife ();
			}
		}
		else
		{
			KickFly();
		}

	}

	public void  KickFly()
	{
		SoundManager.instance.PlaySE( "UseProtect" , 1);
		CameraFollow.instance.ActiveShake ();
		//重置死亡计时
		destroyTime = 0;
		isDestroy = true;
		velocity = velocityStart;
		velocity.x = SKUtils.random.Next (2) == 0 ? velocity.x : -velocity.x;
	}

	public override void UpdateFrame (float deltaTime)
	{
		base.UpdateFrame (deltaTime);

		if (isDestroy)
		{
			destroyTime += deltaTime;

			// The flight lasts 0.3 seconds, and gravity 30 cuts the upward speed from 10 to about
			// 1 by then. The movement is applied in local space.
			if ( destroyTime < destroyTimeMax )
			{
				velocity += Vector3.down * gravity * deltaTime;
				selfTransform.Translate ( velocity * deltaTime );
			}
			else
			{
				ActionEnd () ;
			}
		}
	}

	public void ActionEnd()
	{
		isDestroy = false;
		selfTransform.position = new Vector3( 0 , 0 , -100 );
	}

	public override void Reset ()
	{
		isDestroy = false;
		base.Reset ();
	}

	/// <summary>
	/// Overridable so moving obstacles can use a different death animation.
	/// </summary>
	protected virtual void DecreaseLife()
	{
		PlayerController.instance.DecreaseLife ( decreaseLife , PlayerAnimation.State.DeadHit );
	}
}
