/*
 * Letter pickup that reports the eaten letter to the weekend event or the daily quest, plays a
 * sound, returns to the pool, and bobs instead of spinning.
 */
using UnityEngine;

public class ItemWord : ItemWithFX {

	public string word;
	public bool isEventWord;

	public override void GetItem ()
	{
		base.GetItem ();	

		//更新字符
		if ( isEventWord )
		{
			HWeekEndActivity.EatedChar();
		}
		else
		{
			KDailyQuestMgr.Instance.EatedChar ();
		}



		SoundManager.instance.PlaySE( "GetItem" , 1 );
		Reset ();
	}

	public override void AddAnimation()
	{
		Transform child = transform.GetChild ( 0 );
		if ( child != null )
		{
			child.gameObject.AddComponent<AnimationJumpUpDown>();
		}
	}
}
