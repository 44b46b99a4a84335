/*
 * Spawns a letter pickup instead of a power-up. The letter comes from the weekend event when it is
 * active, or from the daily quest, with a coin flip when both have one. '$' marks no letter. When
 * neither source has one, it returns null and leaves spawnPos alone, so CanSpawn stays true for
 * the next try.
 */
using UnityEngine;

public class ItemRandomSpawnWord : ItemRandomSpawn {

	public ItemRandomSpawnWord( float interval ) : base(interval)
	{
		type = Type.Word;
	}

	public override ItemObject GetSpawnItem (float pos, GameDefine.Barrier_Define type = GameDefine.Barrier_Define.NONE)
	{
		GameDefine.Barrier_Define itemType = GameDefine.Barrier_Define.NONE;
		bool isEvent = false;
		char word = '$';

		char dailyChar = '$';
		char eventChar = '$';
		//查找是否活动是否存在
		if ( HWeekEndActivity.isWeekEnd() && GameManager.instance.IsActivityWeekendCharacter() )
		{
			eventChar = HWeekEndActivity.GetNextChar();
		}

		dailyChar = KDailyQuestMgr.Instance.GetNextChar ();

		if ( eventChar.Equals( '$' ) )
		{
			word = dailyChar;
			isEvent = false;
		}
		else if ( dailyChar.Equals ( '$' ) )
		{
			word = eventChar;
			isEvent = true;
		}
		else
		{

			if ( SKUtils.random.Next( 2 ) == 0 )
			{
				word = dailyChar;
				isEvent = false;
			}
			else
			{
				word = eventChar;
				isEvent = true;
			}
		}

		if ( word.Equals ( '$' ) )
		{
			// Not exist
			return null;
		}

		//构造对象
		ItemWordChar itemWordChar = (ItemWordChar) PatternManager.instance.GetItemObject ( GameDefine.Barrier_Define.ITEM_WORD_CHAR );
		itemWordChar.Init ( word , isEvent );
		spawnPos = pos + spawnPosInterval;

		return itemWordChar;
	}
}
