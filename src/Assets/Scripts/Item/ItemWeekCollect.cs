/*
 * Pickup records one week item, plays the sound, then resets.
 */
using UnityEngine;

public class ItemWeekCollect : ItemWithFX {

	public override void GetItem ()
	{
		base.GetItem ();
		WeekMissionMgr.Instance.EatWeekItem ();

		SoundManager.instance.PlaySE( "GetItem" , 1 );
		Reset ();
	}
}
