/*
 * Keeps three track patterns laid out ahead of the player and pools the item objects they place.
 * PreLoad builds a weighted pattern list per level once, and Init creates the pattern slots.
 * Initialize must run before both, because Init parents the slots under selfTransform and pooled
 * items are parked under handleTransform. Reset returns every active item and lays the slots out
 * again from START_POS. Each UpdateFrame recycles the front slot to the far end once the player
 * passes curSpawnPos, picking the level from the player's speed, then ticks the active items and
 * resets those that are done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static GameDefine;

public class PatternManager : MonoBehaviour
{
	/// <summary>
	/// Z where the first pattern begins; Init, Reset and SpawnPatternStart all put curPos back
	/// here.
	/// </summary>
	public const float START_POS = 50f;
	/// <summary>
	/// How far past the front pattern's end the player must get before that pattern is recycled.
	/// </summary>
	public const float SPAWN_POS_INTERVAL = 10f;
	public const int SPAWN_EMPTY_INTERVAL = 5;
	public const int PATTERN_MAX_NUM = 3;
	
	public static PatternManager instance = null;
	
	
	/// <summary>
	/// Z where the next pattern will start. Each placed pattern moves it forward by its length plus
	/// a random gap of 0 to 4.
	/// </summary>
	public float curPos = 0f;
	public List<Pattern> curPatternList;
	
	public Dictionary<Barrier_Define, Object> itemObjectRes;
	/// <summary>
	/// Pools keyed by the resolved concrete type. Objects are added but never removed, and any
	/// entry whose IsActive is false is handed out again.
	/// </summary>
	public Dictionary<Barrier_Define, List<ItemObject>> itemSaveData;
	public List<ItemObject> itemActivedList;
	/// <summary>
	/// One weighted pattern list per level, indexed by level. PreLoad also treats a non-null value
	/// here as already loaded.
	/// </summary>
	public PatternDataList[] patternDataArr;
	public List<ItemRandomSpawn> itemRandomSpawnList;
	
	public Transform handleTransform;
	public float curSpawnPos = 20f;
	public Transform selfTransform;
	
	public int trainId;
	public List<ItemBasket> basketList;
	private List<ItemObject> movedList = new List<ItemObject>();
	
	public void Initialize()
	{
		instance = this;
		var handle = new GameObject("_handle");
		handleTransform = handle.transform;
		handleTransform.parent = this.transform;
		// The handle stays inactive, so items parked under it are inactive in the hierarchy and
		// not drawn.
		handle.SetActive(false);
		selfTransform = transform;
	}
	

	public void PreLoad()
	{
		// Returns early once loaded, so a repeated call does not add every pattern to the lists a
		// second time.
		if (patternDataArr != null)
			return;
		
		itemRandomSpawnList = new List<ItemRandomSpawn>();
		itemRandomSpawnList.Add(new ItemRandomSpawn(200));
		itemRandomSpawnList.Add(new ItemRandomSpawnWord(200));
		itemRandomSpawnList.Add(new ItemRandomSpawnWeek(250));
		
		patternDataArr = new PatternDataList[GameSetting.patternPriorityMax];
		for (int i = 0; i < patternDataArr.Length; i++)
			patternDataArr[i] = new PatternDataList(i);
		
		int count = GameDataMgr.Instance.barrierPatternJsonArray.Count;
		for (int i = 0; i < count; i++)
		{
			PatternData data = new PatternData(GameDataMgr.Instance.barrierPatternJsonArray[i]);
			int priority = data.priority;
			// A pattern joins its own priority level and every higher one, so higher levels hold a
			// superset. With three levels, a priority 1 pattern goes into levels 1 and 2. The same
			// PatternData object is shared, so weight changes made through one level's list show
			// in the others.
			for (int j = priority; j < patternDataArr.Length; j++)
				patternDataArr[j].Add(data);
		}
		
		itemObjectRes = new Dictionary<Barrier_Define, Object>();
		itemSaveData = new Dictionary<Barrier_Define, List<ItemObject>>();
		itemActivedList = new List<ItemObject>();
		basketList = new List<ItemBasket>();
	}
	
	
	/// <summary>
	/// Instantiates num copies named type[0], type[1] and so on, and parks each under the handle.
	/// They go into neither itemSaveData nor itemActivedList, so the caller owns them.
	/// </summary>
	public List<ItemObject> LoadItemObjectList(Barrier_Define type, int num)
	{
		Object resItem = null;
		if (!itemObjectRes.ContainsKey(type))
		{
			resItem = Resources.Load("Item/" + type.ToString());
			itemObjectRes[type] = resItem;
		}
		else
		{
			resItem = itemObjectRes[type];
		}
		
		List<ItemObject> list = new List<ItemObject>();
		for (int i = 0; i < num; i++)
		{
			GameObject obj = (GameObject)Instantiate(resItem);
			obj.name = type + "[" + i + "]";
			ItemObject itemObj = obj.GetComponent<ItemObject>();
			HandleItemObject(itemObj, false);
			list.Add(itemObj);
		}
		
		return list;
	}
	
	
	/// <summary>
	/// Instantiates one object of the exact type, sharing the prefab cache with LoadItemObjectList.
	/// Unlike that method, the object is neither named nor parked; GetItemObject adds it to the
	/// pool.
	/// </summary>
	public ItemObject LoadItemObject(Barrier_Define type)
	{
		Object resItem = null;
		if (!itemObjectRes.ContainsKey(type))
		{
			resItem = Resources.Load("Item/" + type.ToString());
			itemObjectRes[type] = resItem;
		}
		else
		{
			resItem = itemObjectRes[type];
		}
		if (resItem == null)
			Debug.LogError("Error Type:" + type);
		
		GameObject obj = (GameObject)Instantiate(resItem);
		ItemObject itemObj = obj.GetComponent<ItemObject>();
		
		return itemObj;
	}
	
	public ItemObject GetItemObject(Barrier_Define type)
	{
		// The requested type is kept because type is replaced by a concrete variant below, and the
		// _FAST check needs the original name.
		Barrier_Define originalType = type;
		
		// 從圍牆隨機挑 三種不同種類的iiten
		if(type == Barrier_Define.FENCE_RANDOM)
		{
			type = GetFenceRandom();
		}
		else if(type == Barrier_Define.BUS || type == Barrier_Define.RUNNING_BUS || type == Barrier_Define.RUNNING_BUS_FAST )
		{
			// Families such as BUS, RUNNING_BUS and RUNNING_BUS_FAST each go to an ItemObject
			// helper that returns the concrete type to spawn. Types outside all these families are
			// used as given.
			type = ItemObject.GetRandomBus(type);
		}
		else if(type == Barrier_Define.SMALL_CAR || type == Barrier_Define.RUNNING_CAR || type == Barrier_Define.RUNNING_CAR_FAST )
		{
			type = ItemObject.GetRandomCar(type);
		}
		else if(type == Barrier_Define.TRAIN || type == Barrier_Define.RUNNING_TRAIN || type == Barrier_Define.RUNNING_TRAIN_FAST )
		{
			type = ItemObject.GetRandomTrain(type);
		}
		else if (type == Barrier_Define.RUNNING_MID_BUS || type == Barrier_Define.MID_BUS || type == Barrier_Define.RUNNING_MID_BUS_FAST)
		{
			type = ItemObject.GetRandomMidBus(type);
		}
		else if (type == Barrier_Define.BIG_TRUCK || type == Barrier_Define.RUNNING_BIG_TRUCK || type == Barrier_Define.RUNNING_BIG_TRUCK_FAST)
		{
			type = ItemObject.GetRandomTruck(type);
		}
		else if (type == Barrier_Define.BIG_BUS || type == Barrier_Define.RUNNING_BIG_BUS || type == Barrier_Define.RUNNING_BIG_BUS_FAST)
		{
			type = ItemObject.GetRandomBigBus(type);
		}
		else if (type == Barrier_Define.LOCOMOTIVE || type == Barrier_Define.RUNNING_LOCOMOTIVE || type == Barrier_Define.RUNNING_LOCOMOTIVE_FAST)
		{
			type = ItemObject.GetRandomLocomotive(type);
		}
		else if (type == Barrier_Define.CABOOSE || type == Barrier_Define.RUNNING_CABOOSE|| type == Barrier_Define.RUNNING_CABOOSE_FAST)
		{
			type = ItemObject.GetRandomCaboose(type);
		}
		else if (type == Barrier_Define.NORMAL_CAR || type == Barrier_Define.RUNNING_NORMAL_CAR || type == Barrier_Define.RUNNING_NORMAL_CAR_FAST)
		{
			type = ItemObject.GetRandomNormalCar(type);
		}
		else if (type == Barrier_Define.RACING_CAR || type == Barrier_Define.RUNNING_RACING_CAR || type == Barrier_Define.RUNNING_RACING_CAR_FAST)
		{
			type = ItemObject.GetRandomRacingCar(type);
		}
		else if (type == Barrier_Define.SHORT_TRAIN || type == Barrier_Define.RUNNING_SHORT_TRAIN|| type == Barrier_Define.RUNNING_SHORT_TRAIN_FAST)
		{
			type = ItemObject.GetRandomShortTrain(type);
		}
		else if (type == Barrier_Define.MID_TRAIN || type == Barrier_Define.RUNNING_MID_TRAIN || type == Barrier_Define.RUNNING_MID_TRAIN_FAST)
		{
			type = ItemObject.GetRandomMidTrain(type);
		}
		else if (type == Barrier_Define.LONG_TRAIN || type == Barrier_Define.RUNNING_LONG_TRAIN || type == Barrier_Define.RUNNING_LONG_TRAIN_FAST)
		{
			type = ItemObject.GetRandomLongTrain(type);
		}

		if (!itemSaveData.ContainsKey(type))
			itemSaveData[type] = new List<ItemObject>();
		
		List<ItemObject> saveList = itemSaveData[type];
		ItemObject itemObj = null;
		for (int i = 0; i < saveList.Count; i++)
		{
			if (!saveList[i].IsActive())
			{
				itemObj = saveList[i];
				break;
			}
		}
		
		if (itemObj == null) {
			itemObj = LoadItemObject(type);
			itemObj.gameObject.name = type + "[" + saveList.Count + "]";
			saveList.Add(itemObj);
		}
		
			
		if (itemObj is ItemObstacleMove) 
		{
			// Speed is set on every handout, so a reused mover does not keep the setting from its
			// last request. RUNNING_CAR_FAST gives true and RUNNING_CAR gives false.
			if (originalType.ToString().EndsWith("_FAST"))
				((ItemObstacleMove)itemObj).SetSpeedDistance(true);
			else 
				((ItemObstacleMove)itemObj).SetSpeedDistance(false);
		}

		itemActivedList.Add(itemObj);
		if(itemObj is ItemBasket) 
		{
			basketList.Add((ItemBasket)itemObj);	
		}
		
		return itemObj;
	}

	public Barrier_Define GetFenceRandom()
	{
		int rnd = SKUtils.random.Next(3);
		if (rnd == 0)
			return Barrier_Define.FENCE_JUMP_ROLL;
		else if (rnd == 1)
			return Barrier_Define.FENCE_ONLY_JUMP;
		return Barrier_Define.FENCE_ONLY_ROLL;
	}
	
	/// <summary>
	/// Builds the slot objects under this transform; Reset and the spawn methods reuse these slots
	/// rather than creating more.
	/// </summary>
	public void Init()
	{
		curPos = START_POS;
		curPatternList = new List<Pattern>();
		for (int i = 0; i < PATTERN_MAX_NUM; i++)
		{
			GameObject obj = new GameObject("Pattern[" + i + "]");
			curPatternList.Add(obj.AddComponent<Pattern>());
			obj.transform.parent = selfTransform;
			obj.transform.localScale = Vector3.one;
		}
	}
	
	public void Reset()
	{
		// Order matters: patterns and random spawners are cleared and every active item is
		// returned before SpawnPatternStart lays out fresh patterns.
		for (int i = 0; i < curPatternList.Count; i++)
			curPatternList[i].Reset();
		
		for (int i = 0; i < itemRandomSpawnList.Count; i++)
			itemRandomSpawnList[i].Reset();
		
		ResetItemObjectList(itemActivedList);			
		
		curPos = START_POS;
		
		SpawnPatternStart();
	}
	
	
	public void SpawnPatternStart()
	{
		curPos = START_POS;
		for (int i = 0; i < PATTERN_MAX_NUM; i++)
		{
			PatternData data = null;
			// In tutorial mode the first slot gets the guide pattern. Every other pick comes from
			// level 0, which holds only priority 0 patterns.
			if (i == 0 && GameCore.Instance.GetTutorialFlag()) {
				data = new PatternData(GameDataMgr.Instance.barrierPatternGuide);
			} else {
				data = patternDataArr[0].GetRandomPattern();
			}
			
			curPatternList[i].Init(data, curPos);
			
			// Example: starting at 50, a pattern of length 30 and a random gap of 2 put the next
			// pattern at 82.
			curPos += data.length + SKUtils.random.Next(5);
		}
		// If the first pattern ends at 80, the player must reach z 90 before it is recycled.
		curSpawnPos = curPatternList[0].endPos + SPAWN_POS_INTERVAL;
	}
	
	
	public void CheckSpawnPatternNext()
	{
		if (PlayerController.instance.GetPosZ() < curSpawnPos)
			return;
		
		// The coroutine body runs up to its yield inside StartCoroutine, so curSpawnPos has
		// already moved forward when this returns. The next frame therefore does not recycle again
		// for the same trigger.
		StartCoroutine(SpawnPatternNext());
	}
		
	/// <summary>
	/// Moves the front slot to the back and reinitialises it at curPos with a pattern from the
	/// level matching the player's speed. The runner spawns at curPos before curPos advances, which
	/// is the new pattern's start.
	/// </summary>
	IEnumerator SpawnPatternNext()
	{
		// remove first pattern and respawn
		Pattern first = curPatternList[0];
		curPatternList.RemoveAt(0);
		
		RunnerManager.instance.SpawnRunner(curPos);
		
		PatternData data = GetCurPatternDataList().GetRandomPattern();
		first.Init(data, curPos);
		curPatternList.Add(first);
		
		curPos += data.length + SKUtils.random.Next(5);
		
		curSpawnPos = curPatternList[0].endPos + SPAWN_POS_INTERVAL;
		
		yield return 0;
	}
	
	public void UpdateActivedItem(float deltaTime)
	{
		// Items to reset are gathered first and reset after the loop, so the active list is not
		// changed while it is being walked.
		List<ItemObject> resetList = new List<ItemObject>();
		
		int count = itemActivedList.Count;

		for (int i = 0; i < count; i++)
		{
			itemActivedList[i].UpdateFrame(deltaTime);
			if (itemActivedList[i].CheckToReset())
				resetList.Add(itemActivedList[i]);
		}
		
		ResetItemObjectList(resetList);
	}
	
	private void ResetItemObjectList(List<ItemObject> list)
	{
		if (list != null)
		{
			int count = list.Count;
			// Walking from the end means an entry that leaves the list during its own Reset does
			// not shift the entries still to visit. The given list is cleared afterwards.
			for (int i = count-1; i >= 0; i--)
			{
				list[i].Reset();
			}
			list.Clear();
		}
	}
	
	private void ResetBasketList(List<ItemBasket> list)
	{
		if (list != null)
		{
			int count = list.Count;
			for (int i = count-1; i >= 0; i--)
			{
				list[i].Reset();
			}
			list.Clear();
		}
	}
	
	/// <summary>
	/// Parks the item at the hidden handle's origin. By default it is also dropped from
	/// itemActivedList.
	/// </summary>
	public void HandleItemObject(ItemObject itemObj, bool remove = true)
	{
		if (remove)
			itemActivedList.Remove(itemObj);
		
		itemObj.SetPosition(handleTransform, Vector3.zero, false);
	}
	
	
	/// <summary>
	/// Resets every active item whose CheckReliveClear is true, then plays the clear effect, sound
	/// and camera shake. Combo markers return false and stay.
	/// </summary>
	public void PlayerReliveClear()
	{
		List<ItemObject> resetList = new List<ItemObject>();
		
		int count = itemActivedList.Count;
		for (int i = 0; i < count; i++)
		{
			if (itemActivedList[i].CheckReliveClear())
				resetList.Add(itemActivedList[i]);
		}
		ResetItemObjectList(resetList);
		
		CameraFollow.instance.PlayFX("Clear");
		SoundManager.instance.PlaySE("UseProtect");
		CameraFollow.instance.ActiveShake();
	}

	
	public void UpdateFrame(float deltaTime)
	{
		CheckSpawnPatternNext();
		UpdateActivedItem(deltaTime);
	}
	
	public PatternDataList GetCurPatternDataList()
	{
		int max = patternDataArr.Length - 1;
		// The speed level scales the highest index and is truncated. With three lists, 0.75 gives
		// (int)1.5 = 1, and any result of 3 or more is clamped to 2.
		int level = (int)(max * PlayerController.instance.GetCurSpeedLevel());
		if (level > max)
			level = max;
		return patternDataArr[level];
	}
	
	
	/// <summary>
	/// Asks each random spawner in list order and returns the first item any of them yields, or
	/// null. Basket and basketball requests skip the CanSpawn check.
	/// </summary>
	public ItemObject GetRandomItem(float pos, Barrier_Define type = Barrier_Define.NONE)
	{
		for (int i = 0; i < itemRandomSpawnList.Count; i++)
		{
			// 籃球需要特別處理
			if ((type == Barrier_Define.ITEM_BASKET || type == Barrier_Define.ITEM_BASKETBALL)){
				ItemObject item = itemRandomSpawnList[i].GetSpawnItem(pos, type);
				if (item != null)
					return item;
				
			}
			else if (itemRandomSpawnList[i].CanSpawn(pos))
			{
				ItemObject item = itemRandomSpawnList[i].GetSpawnItem(pos, type);
				if (item != null)
					return item;
			}
		}
		return null;
	}
	
	public void Test()
	{
		patternDataArr[2].Test();
	}
	// ======================================================================================
	
	public List<ItemObject> GetChangeItem(int start, int end)
	{
		
		// Returns active items strictly between start and end in world z, leaving out those whose
		// parent's name contains KeepCoin.
		return itemActivedList.Where(t => t.transform.position.z > start && t.transform.position.z < end && !t.transform.parent.name.Contains("KeepCoin")).ToList();
	}

	public List<ItemObject> GetChangeTrain(int start, int end)
	{
		// Same z range, limited to items whose object name contains TRAIN. Pooled objects are
		// named after their resolved type, as in GetItemObject.
		return itemActivedList.Where(p => p.transform.position.z > start && p.transform.position.z < end && p.gameObject.name.Contains("TRAIN")).ToList();
	}
	
	public void ChangeItemsPosY(List<ItemObject> items, bool isUnderground = true)
	{
		int offset = isUnderground ? -10 : 10;
		foreach (ItemObject item in items)
		{
			Vector3 pos = item.transform.localPosition;
			pos.y += offset;
			item.transform.localPosition = pos;
		}
	}

	public void ChangeItemsPosX(List<ItemObject> items)
	{
		foreach (ItemObject item in items)
		{
			Vector3 pos = item.transform.localPosition;
			pos.x -= 200;
			item.transform.localPosition = pos;
		}
	}
	
	
	// ======================================================================================		
	public class PatternDataList
	{
		public int level;
		/// <summary>
		/// Sum of the weights as each pattern was added. It does not follow later weight changes
		/// and serves as the baseline for CheckReset.
		/// </summary>
		public int savedMaxWeight;
		public List<PatternData> patternDataList;
		
		public PatternDataList(int level)
		{
			this.level = level;
			savedMaxWeight = 0;
			patternDataList = new List<PatternData>();
		}
		
		
		public void Add(PatternData pattern)
		{
			savedMaxWeight += pattern.weight;
			patternDataList.Add(pattern);
		}
		
		public int GetMaxWeight()
		{
			int max = 0;
			int count = patternDataList.Count;
			for (int i = 0; i < count; i++)
				max += patternDataList[i].weight;
			return max;
		}
		
		public PatternData GetRandomPattern()
		{
			int maxWeight = GetMaxWeight();
			// Roulette pick. With weights 10, 20, 30 and a roll of 25: 25 - 10 = 15, then 15 - 20
			// = -5, so the second pattern is taken if its CanSpawn is true. A roll of 0 takes the
			// first.
			int rndWeight = SKUtils.random.Next(maxWeight);
			int count = patternDataList.Count;
			
			PatternData foundPattern = patternDataList[0];
			for (int i = 0; i < count; i++)
			{
				rndWeight -= patternDataList[i].weight;
				
				// If the pattern whose turn has come cannot spawn, rndWeight stays at or below
				// zero and the next pattern that can spawn is taken. If none can, the first
				// pattern is returned.
				if (rndWeight <= 0 && patternDataList[i].CanSpawn())
				{
					foundPattern = patternDataList[i];
					break;
				}
			}
			
			// Integer halving keeps the larger half: 20 becomes 10, 3 becomes 2, and 1 stays 1.
			// The running total drops by the same amount, so CheckReset sees the new sum.
			maxWeight -= foundPattern.weight / 2;
			foundPattern.weight -= foundPattern.weight / 2;
			
			CheckReset(maxWeight);
			
			return foundPattern;
		}		
		
		public void Reset()
		{
			int count = patternDataList.Count;
			for (int i = 0; i < count; i++)
				patternDataList[i].Reset();
		}
		
		private void CheckReset(int maxWeight)
		{
			// With savedMaxWeight 60 the threshold is 60 * 7 / 10 = 42, so a total of 41 or less
			// triggers Reset.
			if (maxWeight < (savedMaxWeight * 7 / 10))
				Reset();
		}
		
		public void Test()
		{
			for (int count = 0; count < 1000; count++)
			{
				int maxWeight = GetMaxWeight();
				int rndWeight = SKUtils.random.Next(maxWeight);
				int origin = rndWeight;
				int c = patternDataList.Count;
				PatternData foundPattern = patternDataList[0];
				for (int i = 0; i < c; i++)
				{
					rndWeight -= patternDataList[i].weight;
					if (rndWeight <= 0)
					{
						Debug.LogError(origin + ">>" + i);
						foundPattern = patternDataList[i];
						break;
					}
				}
				maxWeight -= foundPattern.weight / 2;
				foundPattern.weight -= foundPattern.weight / 2;
				CheckReset(maxWeight);
			}
		}

		
	}
}
