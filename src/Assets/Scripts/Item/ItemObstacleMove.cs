/*
 * Obstacle that stays still until the player comes within startMoveDistance, then drives toward
 * the player at the player's speed, or double it. Starting one also starts every obstacle in its
 * queueList, so linked pieces set off together, and the list is dropped so this happens once. Each
 * obstacle plays its sound once, when it is within 25 units ahead of the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemObstacleMove : ItemObstacle {

	bool isDoubleSpeed = false;//记录是否快速

	float startMoveDistance = 0;//开始移动的距离

	public List<ItemObstacleMove> queueList;

	bool isRunning = false;

	bool playSound = false;

	public string soundName;


	public void SetSpeedDistance( bool isDouble = false, float distance  = GameSetting.RUNNING_BUS_DISTANCE )
	{
		isDoubleSpeed = isDouble;
		startMoveDistance = distance;
	}

	#region 往列车里面加入队列

	public void SetQueueList( List<ItemObstacleMove> queueList )
	{
		this.queueList = queueList;

	}

	public void CallQueueListStartRun()
	{
		if ( queueList != null )
		{
			for ( int i = 0 ; i < queueList.Count; i ++ )
			{
				queueList[i].StartRunning();
			}
			queueList = null;
		}
	}

	#endregion

	public void StartRunning()
	{
		isRunning = true;
	}

	void CheckRunning()
	{
		if (isRunning)
			return;

		// Example: an obstacle at z 200 with distance 50 starts once the player passes z 150.
		if ( PlayerController.instance.GetPosZ () > selfTransform.position.z - startMoveDistance)
		{
			StartRunning ();
			CallQueueListStartRun ();

		}

	}

	public override void UpdateFrame (float deltaTime)
	{
		base.UpdateFrame (deltaTime);

		if (isActive && !isDestroy )
		{

			// Nothing starts or moves outside the main game state. Pause stops motion but not the
			// start check.
			if( !GameManager.instance.IsGameMain() )
			{
				return;
			}
			CheckRunning ();
			//运动起来
			if (isRunning && !GameManager.instance.isPause)
			{
				float speed = PlayerController.instance.speed;
				if (isDoubleSpeed)
				{
					speed *= 2;
				}

				selfTransform.Translate (  Vector3.back  * speed * deltaTime );

				if (!playSound)
				{
					if ( selfTransform.position.z < PlayerController.instance.GetPosZ () + 25)
					{
						playSound = true;
						SoundManager.instance.PlayIntervalSound( soundName );
					}
				}
			}
		}
	}

	public override void Reset ()
	{
		isDoubleSpeed = false;
		queueList = null;
		isRunning = false;
		playSound = false;

		base.Reset ();
	}

	protected override void DecreaseLife ()
	{
		PlayerController.instance.DecreaseLife ( decreaseLife , PlayerAnimation.State.DeadFly );
	}
}
