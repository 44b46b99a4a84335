/*
 * Spawner for week-task items: each spawn picks at random among the items allowed right now, sets
 * the next spawn position one interval past the given one, and fetches the object from the pattern
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemRandomSpawnWeek : ItemRandomSpawn {

	public ItemRandomSpawnWeek( float interval ) : base(interval)
	{
		type = Type.WeekTask;
	}

	public override ItemObject GetSpawnItem (float pos, GameDefine.Barrier_Define type = GameDefine.Barrier_Define.NONE)
	{
		List<GameDefine.Barrier_Define> itemArr = GetWeekItemArr ();
		// With nothing allowed it returns null and leaves spawnPos unchanged.
		if ( itemArr.Count <= 0 )
		{
			return null;
		}
		GameDefine.Barrier_Define itemType = itemArr[ SKUtils.random.Next ( itemArr.Count ) ] ;
		// E.g. pos 100 with spawnPosInterval 30 puts the next spawn at 130.
		spawnPos = pos + spawnPosInterval;
		return PatternManager.instance.GetItemObject ( itemType );
	}

	public List<GameDefine.Barrier_Define> GetWeekItemArr()
	{
		// Holds at most two entries: the collect item while week items remain, plus the gift on
		// Monday or the special mail on Friday.
		List<GameDefine.Barrier_Define> itemArr = new List<GameDefine.Barrier_Define>();
		//检查当前周任务道具是否还存在,
		if ( WeekMissionMgr.Instance.GetThisWeekLeftItemNum () > 0 )
		{
			itemArr.Add ( GameDefine.Barrier_Define.ITEM_WEEK_COLLECT );
		}
		//检查当前是否有 周一或周五道具
		if ( HDailyActivity.GetDayOfWeek () == System.DayOfWeek.Monday )
		{
			itemArr.Add ( GameDefine.Barrier_Define.ITEM_GIFT  );
		}
		else if ( HDailyActivity.GetDayOfWeek () == System.DayOfWeek.Friday )
		{
			itemArr.Add ( GameDefine.Barrier_Define.ITEM_SPEIAL_MAIL  );
		}

		return itemArr;

	}
}
