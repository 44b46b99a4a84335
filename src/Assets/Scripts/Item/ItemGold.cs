/*
 * Pickup reports one gold-in-running mission event, adds one gold, plays the sound and resets.
 */
using UnityEngine;

public class ItemGold : ItemWithFX {

	public override void GetItem ()
	{
		base.GetItem ();
		KMissionMgr.Instance.NotifyMissionEvent( MissionDefine.MissionEventDefine.A_GetGoldInRunning , 1 );

		GameCore.Instance.AddGold (1);
		SoundManager.instance.PlaySE( "GetItem" ,1);
		Reset ();
	}
}
