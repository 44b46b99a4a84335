/*
 * Schedules power-up spawns along the run. CanSpawn turns true once the distance passes spawnPos,
 * and GetSpawnItem fetches an item from PatternManager and sets spawnPos one interval past the
 * given distance. The item is the one asked for, or a weighted random pick when NONE is passed.
 */
using UnityEngine;

public class ItemRandomSpawn {

	//随机生成道具
	public GameDefine.Barrier_Define[] itemArr;
	public int[] itemWeight;
	public int weightMax;

	public Type type = Type.Normal;

	//待生成道具位置
	public float spawnPos;
	public float spawnPosInterval;
	public ItemRandomSpawn( float interval)
	{
		type = Type.Normal;
		spawnPosInterval = interval;
		InitRandomItem();
		Reset ();
	}

	public virtual void InitRandomItem()
	{
		itemArr = new GameDefine.Barrier_Define[]{ GameDefine.Barrier_Define.ITEM_MAIL ,
				GameDefine.Barrier_Define.ITEM_DOUBLE_SCORE,
				GameDefine.Barrier_Define.ITEM_GOLD,
				GameDefine.Barrier_Define.ITEM_DOUBLE_JUMP,
				GameDefine.Barrier_Define.ITEM_FLY,
				GameDefine.Barrier_Define.ITEM_MAGNET
		};
		itemWeight = new int[]{ 5 , 50 , 5 , 50 , 30 , 50};
		weightMax = 0;
		for ( int i = 0 ; i < itemWeight.Length ; i ++ )
		{
			weightMax += itemWeight[i];
		}
	}

	public GameDefine.Barrier_Define GetRandomItemType()
	{
		// The weights sum to 190, and subtracting them in order picks the first bucket that drives
		// num negative. For example, 60 goes 55, 5, 0, -50 and returns ITEM_DOUBLE_JUMP.
		int num = SKUtils.random.Next ( weightMax );
		int index = 0;
		for ( index = 0 ; index < itemWeight.Length ; index ++ )
		{
			num -= itemWeight[ index ];
			if ( num < 0 ) break;
		}

		return itemArr [index];
	}

	public enum Type
	{
		Normal,
		Word,
		WeekTask,
	}

	public void Reset()
	{
		// The first spawn comes one interval from the start.
		spawnPos = spawnPosInterval;
	}

	public bool CanSpawn( float pos )
	{
		return pos > spawnPos;
	}

	public virtual ItemObject GetSpawnItem( float pos , GameDefine.Barrier_Define type = GameDefine.Barrier_Define.NONE)
	{
		GameDefine.Barrier_Define itemType = type;

		if ( type == GameDefine.Barrier_Define.NONE  )
		{
			itemType = GetRandomItemType ();
		}

		spawnPos = pos + spawnPosInterval;
		return PatternManager.instance.GetItemObject ( itemType );
	}

}
