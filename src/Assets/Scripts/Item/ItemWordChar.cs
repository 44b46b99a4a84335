/*
 * Single-character form of the letter pickup. Init writes the character to every TextMesh in
 * textArr and records whether pickup reports to the weekend event or to the daily quest. Pickup
 * then plays effects, updates that source and returns the object to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemWordChar : ItemWithFX {

	public char word;
	public bool isEventWord; 

	public List<TextMesh> textArr;


	public void Init( char text , bool isEvent = false)
	{
		word = text;
		isEventWord = isEvent;

		//构造模型

		for ( int i = 0 ; i < textArr.Count ; i ++ )
		{
			textArr [i].text = text.ToString ();
		}

	}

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
