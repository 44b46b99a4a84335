/*
 * Streams the road as a window of three pooled clip objects, each AreaClipLength long along Z.
 * PreLoad instantiates every clip prefab once into areaClipSavedData and parks them under an
 * inactive handle object. Init and SpawnAreaStart then place the first three clips. Each frame,
 * UpdateFrame compares the player's Z with curCheckSpawnPos; once the player passes it,
 * SpawnAreaNext recycles the oldest clip, picks a new one and shifts PatternManager items to suit
 * the area. When curPos reaches curChangePos, GenNextAreaType advances the area type through its
 * start, continue and end stages and sets the ranges that IsInTunnel reports.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class AreaManager : MonoBehaviour {
	/// <summary>
	/// Length along Z of one road clip; clip placement, spawn checks and tunnel bounds all step in
	/// multiples of it.
	/// </summary>
	public const int AreaClipLength = 50;
	/// <summary>
	/// Singleton set in Initialize and read by other managers through AreaManager.instance.
	/// </summary>
	public	static AreaManager instance;
	/// <summary>
	/// Z at which the next clip will be placed; it grows by AreaClipLength after each clip is
	/// shown.
	/// </summary>
	public float curPos = 0;
	/// <summary>
	/// Player Z that triggers the next spawn; Init sets it to 75 (50 + 25) and each spawn moves it
	/// on by AreaClipLength.
	/// </summary>
	public float curCheckSpawnPos;
	/// <summary>
	/// Z of curPos at which the area type next changes; Init and GenNextAreaType push it forward by
	/// random amounts taken from GameSetting.
	/// </summary>
	public float curChangePos;
	/// <summary>
	/// Clip-aligned range used by IsInTunnel(start, end), set only through SetTunnelStart and
	/// SetTunnelEnd.
	/// </summary>
	public float tunnelStart;
    public float tunnelEnd;
    /// <summary>
    /// Unaligned range used by IsInTunnel(posZ); it is set from curPos when a start or continue
    /// stage begins and ends, and Init zeroes it.
    /// </summary>
    float realTunnelStart;
    float realTunnelEnd;

	public GameDefine.Area_Define curAreaType;
	/// <summary>
	/// Type that was current when the area last left ground level; GenNextAreaType bumps a new
	/// ground pick that equals it.
	/// </summary>
	public GameDefine.Area_Define lastAreaType = GameDefine.Area_Define.Area_SuiDao_Continue1;
    /// <summary>
    /// Clips left in the landmark countdown: 4 for Area_XuJiaHui and Area_LuJiaZui, otherwise 0;
    /// GetRandomSpawnGlobalId counts it down and forces local id 5 on the last step.
    /// </summary>
    int landMarkCount = 0;

	/// <summary>
	/// Clips currently on the road, oldest first; index 0 is the one recycled on each spawn.
	/// </summary>
	public List<GameObject> curAreaList;
	/// <summary>
	/// Global ids of curAreaList in the same order, checked so that one pooled clip is not shown
	/// twice at once.
	/// </summary>
	public List<int> curAreaGlobalIdList;

	/// <summary>
	/// Number of clips on the road at once, and also the number of extra copies PreLoad makes for
	/// types 10 and up.
	/// </summary>
	public const int AreaClipListCount = 3;
	[HideInInspector]
	public static int[] areaClipMaxNum = new int[]{ 5, 6, 5, 6,1,1,1,1,1,1,1,1,1,1,1,1,1 };
	/// <summary>
	/// Upper bound on the local ids that GetRandomSpawnGlobalId picks from at random.
	/// </summary>
	public static int areaClipRandomCount = 5;
	public Dictionary<GameDefine.Area_Define, List<GameObject>> areaClipSavedData;

	/// <summary>
	/// Parent for hidden clips; its GameObject is inactive, so any clip under it is not rendered.
	/// </summary>
	public Transform handleTransform;
	public Transform selfTransform;


    /// <summary>
    /// Creates the inactive _handle child that hides clips; it must run before PreLoad, because
    /// HideAreaGObj parents clips to it.
    /// </summary>
    public void Initialize()
    {
        instance = this;
        GameObject _handleObject = new GameObject("_handle");
        handleTransform = _handleObject.transform;
		handleTransform.parent = transform;
        _handleObject.SetActive(false);

        selfTransform = transform;
    }
    /// <summary>
    /// Loads the prefabs Area/Area_{type}_{index} for every type and keeps the instances hidden.
    /// The null check turns repeated calls into no-ops, which also stops the count bump below from
    /// being applied twice.
    /// </summary>
    public void PreLoad()
	{
		if(areaClipSavedData != null)
			return;
		areaClipSavedData = new Dictionary<GameDefine.Area_Define, List<GameObject>>();

		for(int t = 0; t < areaClipMaxNum.Length; ++t)
		{
			List<GameObject> oneTypeList = new List<GameObject>();
			for(int i = 0, count = areaClipMaxNum[t]; i < count; i++)
			{
                UnityEngine.Object p_ObjPrefab = Resources.Load("Area/Area_" + t + "_" + i);
                GameObject gObj = (GameObject)Instantiate(p_ObjPrefab);
				oneTypeList.Add(gObj);
				HideAreaGObj(gObj);

				// Types 10 and up get AreaClipListCount extra copies of their first prefab, so a
				// type with one prefab can still fill the three-clip window; for example, type 10
				// with count 1 ends with 4 objects. The loop bound was captured in count, so the
				// bump does not extend this loop.
				if(i == 0 && t >= 10)
				{
					for(int j = 0; j < AreaClipListCount; j++)
					{
						GameObject gObj_New = (GameObject)Instantiate(p_ObjPrefab);
						oneTypeList.Add(gObj_New);
						HideAreaGObj(gObj_New);
					}
					areaClipMaxNum[t] = count + AreaClipListCount;
				}
			}

            GameDefine.Area_Define type = (GameDefine.Area_Define)t;
            areaClipSavedData[type] = oneTypeList;
		}
	}
	/// <summary>
	/// Rolls the first change position and a random starting type from 0 to 3, and makes that
	/// starting type the last type as well.
	/// </summary>
	public void Init()
	{
		curPos = 0;
        curCheckSpawnPos = 50 + AreaClipLength/2;
		curChangePos = SKUtils.random.Next(GameSetting.randomAreaChange[0], GameSetting.randomAreaChange[1]);
        realTunnelStart = 0;
        realTunnelEnd = 0;
        // Sets the clip-aligned tunnel range just past the first change position, before any
        // tunnel type is chosen.
        SetTunnelStart(curChangePos);
		SetCurAreaType((GameDefine.Area_Define)(0 + SKUtils.random.Next(4)));
		lastAreaType = curAreaType;
	}

	/// <summary>
	/// Besides storing the type, it moves flying items aside when entering Area_GaoJiaQiao_Start or
	/// Area_SuiDaoUnder_Start, arms or clears the landmark countdown, and switches the sky
	/// background.
	/// </summary>
	public void SetCurAreaType(GameDefine.Area_Define type)
	{
		curAreaType = type;
		if(type == GameDefine.Area_Define.Area_GaoJiaQiao_Start || type == GameDefine.Area_Define.Area_SuiDaoUnder_Start)
		{
			MoveAwayFlyItems(PatternManager.instance.itemActivedList);
		}
		if(type == GameDefine.Area_Define.Area_XuJiaHui || type == GameDefine.Area_Define.Area_LuJiaZui)
		{
			landMarkCount = 4;
		}
		else
		{
			landMarkCount = 0;
		}
        
		SkyBoxFollow.instance.ShowBG(type);
	}
	/// <summary>
	/// Hides every shown clip and drops both lists, then rerolls state with Init; SpawnAreaStart
	/// recreates the lists and places the first three clips again.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < curAreaList.Count; i++)
		{
			HideAreaGObj(curAreaList[i]);
		}
		curAreaList = null;
		curAreaGlobalIdList.Clear();
		curAreaGlobalIdList = null;
		Init();

		SpawnAreaStart();
	}

	/// <summary>
	/// Packs a type and a local id as type * 10 + id, so type 2 with id 3 gives 23; the packing
	/// stays unique only while local ids are below 10.
	/// </summary>
	public int ConvertToGlobalId(GameDefine.Area_Define type, int id)
	{
		return (int)type * 10 + id;
	}

	/// <summary>
	/// Inverse of ConvertToGlobalId for the same type: 23 with type 2 gives 3.
	/// </summary>
	public int ConvertToLocalId(GameDefine.Area_Define type, int id)
	{
		return id - (int)type * 10;
	}

	/// <summary>
	/// 生成道路块
	/// </summary>
	public int GetRandomSpawnGlobalId()
	{		
		int count = areaClipSavedData[ curAreaType ].Count;
		count = Math.Min(count, areaClipRandomCount);
		int id = SKUtils.random.Next(count);
		if (landMarkCount > 0)
		{
			if (landMarkCount == 1)
			{
				id = 5;
			}
			landMarkCount--;
		}
		
		int curId = ConvertToGlobalId(curAreaType, id);
		while (curAreaGlobalIdList.Contains(curId))
		{
			curId = ConvertToGlobalId(curAreaType, (ConvertToLocalId(curAreaType, curId) + 1) % count);
		}
		return curId;
	}

	/// <summary>
	/// 生成默认的3个地块
	/// </summary>
	public void SpawnAreaStart()
	{
		curAreaList = new List<GameObject>();
		curAreaGlobalIdList = new List<int>();
		for(int i = 0; i < AreaClipListCount; i++)
		{
            int globalId = ConvertToGlobalId(curAreaType, i);
            curAreaGlobalIdList.Add(globalId);
            GameObject gObj = areaClipSavedData[curAreaType][ConvertToLocalId(curAreaType, globalId)];
            curAreaList.Add(gObj);
			ShowAreaGObj(gObj);
			
            curPos += AreaClipLength;
		}
	}

	/// <summary>
	/// Starts a spawn once the player's Z reaches curCheckSpawnPos. After Init, with the trigger at
	/// 75 and curPos at 150, the first spawn happens when the player reaches Z 75 and places a clip
	/// at 150.
	/// </summary>
	public void CheckSpawnAreaNext()
	{
		if (PlayerController.instance.GetPosZ() < curCheckSpawnPos)
		{
			return;
		}
		StartCoroutine(SpawnAreaNext());
	}
	/// <summary>
	/// Recomputed on each spawn: true if any shown clip's object name contains "6", "9" or "16".
	/// </summary>
	public bool isOnGaoJiaQiao = false;
    /// <summary>
    /// All the work runs before the single yield, so StartCoroutine finishes it inside the calling
    /// frame and curCheckSpawnPos has already moved on before the next check.
    /// </summary>
    IEnumerator SpawnAreaNext()
    {
		isOnGaoJiaQiao = false;
        // The area type changes before the new clip is picked, so that clip comes from the new
        // type's pool.
        if(curPos >= curChangePos)
        {
            GenNextAreaType();
        }
		// The oldest clip is hidden and dropped from the id list before the pick, so its id can be
		// chosen again.
		GameObject old = curAreaList[0];
		HideAreaGObj(old);
		curAreaList.RemoveAt(0);
		curAreaGlobalIdList.RemoveAt(0);
		
		int globalId = GetRandomSpawnGlobalId();
		curAreaGlobalIdList.Add(globalId);
		GameObject gObj = areaClipSavedData[curAreaType][ConvertToLocalId(curAreaType, globalId)];
		curAreaList.Add(gObj);
		ShowAreaGObj(gObj);
		foreach(var r in curAreaList){
			if(r.name.Contains("6")){
				isOnGaoJiaQiao = true;
			}
			if(r.name.Contains("9")){
				isOnGaoJiaQiao = true;
			}
			if(r.name.Contains("16")){
				isOnGaoJiaQiao = true;
			}
		}
		//地下铁的处理
		if(curAreaType == GameDefine.Area_Define.Area_SuiDaoUnder_Start || curAreaType == GameDefine.Area_Define.Area_SuiDaoUnder_End)
		{
			// At underground start and end clips, items from 8 behind to 68 ahead of curPos and
			// trains from 30 behind to 90 ahead are moved sideways, along with moving obstacles in
			// the clip after next.
			List<ItemObject> moveOutList = PatternManager.instance.GetChangeItem((int)curPos - 8,(int)curPos + 68);
			PatternManager.instance.ChangeItemsPosX(moveOutList);

			List<ItemObject> moveOutTrains = PatternManager.instance.GetChangeTrain((int)curPos - 30,(int)curPos + 90);
			PatternManager.instance.ChangeItemsPosX(moveOutTrains);

			MoveAwayMoveBus();
		}
		else if(curAreaType >= GameDefine.Area_Define.Area_SuiDaoUnder_Continue1 &&
		        curAreaType <= GameDefine.Area_Define.Area_SuiDaoUnder_Continue3)
		{
			// Inside the underground stretch, items on the new clip (curPos to curPos + 50) go to
			// ChangeItemsPosY with true, and the flying items among them are also moved sideways.
			List<ItemObject> moveDownList = PatternManager.instance.GetChangeItem((int)curPos,(int)curPos + AreaClipLength);
			PatternManager.instance.ChangeItemsPosY(moveDownList, true); 
			MoveAwayFlyItems(moveDownList);

		}
		else
		if(curAreaType == GameDefine.Area_Define.Area_GaoJiaQiao_Start ||
			curAreaType == GameDefine.Area_Define.Area_GaoJiaQiao_End)
		{
			// The GaoJiaQiao start and end clips clear the same ranges as the underground start
			// and end.
			List<ItemObject> moveOutList = PatternManager.instance.GetChangeItem((int)curPos - 8,(int)curPos + 68);
			PatternManager.instance.ChangeItemsPosX(moveOutList);
			
			List<ItemObject> moveOutTrains = PatternManager.instance.GetChangeTrain((int)curPos - 30,(int)curPos + 90);
			PatternManager.instance.ChangeItemsPosX(moveOutTrains);
			
			MoveAwayMoveBus();
		}//高架桥的处理
		else if(curAreaType == GameDefine.Area_Define.Area_GaoJiaQiao_0)
		{
			// On Area_GaoJiaQiao_0, items on the new clip go to ChangeItemsPosY with false, and
			// the flying ones are moved sideways.
			List<ItemObject> moveUpList = PatternManager.instance.GetChangeItem((int)curPos,(int)curPos + AreaClipLength);
			PatternManager.instance.ChangeItemsPosY(moveUpList, false); 
			MoveAwayFlyItems(moveUpList);
		}
		// Both positions advance together, which keeps the spawn trigger 75 units behind where the
		// next clip will be placed.
		curPos += AreaClipLength;
		curCheckSpawnPos += AreaClipLength;
        yield return 0;
    }

	//有些道具还是需要外移的，通过接口调用
	private static void MoveAwayFlyItems( List<ItemObject> moveDownList ){
		List<ItemObject> moveAwayList_FlyItem  = moveDownList.OfType<ItemFly>().Cast<ItemObject>().ToList() ;
		if(moveAwayList_FlyItem.Count > 0)
		{
			PatternManager.instance.ChangeItemsPosX(moveAwayList_FlyItem);
		}
	}
    /// <summary>
    /// Moves ItemObstacleMove items lying between curPos + 50 and curPos + 100 sideways;
    /// SpawnAreaNext calls this before it advances curPos.
    /// </summary>
    private void MoveAwayMoveBus()
    {
        List<ItemObject> allObstacle = PatternManager.instance.GetChangeItem((int)curPos + AreaClipLength, (int)curPos + AreaClipLength * 2);
        List<ItemObject> moveLeftRightList = allObstacle.OfType<ItemObstacleMove>().Cast<ItemObject>().ToList();
        if (moveLeftRightList.Count > 0)
        {
            PatternManager.instance.ChangeItemsPosX(moveLeftRightList);
        }
    }
    /// <summary>
    /// Hides a clip by reparenting it under the inactive handle rather than deactivating the clip
    /// itself.
    /// </summary>
    public void HideAreaGObj(GameObject gObj)
    {
        gObj.transform.parent = handleTransform;
    }
    public void ShowAreaGObj(GameObject gObj)
    {
        gObj.transform.parent = selfTransform;
        // Places the clip at the current curPos, so callers advance curPos only after showing it.
        gObj.transform.position = new Vector3(0, -0.1f, curPos);
    }

    public void UpdateFrame(float deltaTime)
    {
        CheckSpawnAreaNext();
    }

    //生成新的地区种类
    public GameDefine.Area_Define GenNextAreaType()
    {
        if (curAreaType < GameDefine.Area_Define.Area_SuiDao_Start)
        {
            SettingMaterial.instance.SetDirection(SettingMaterial.Direction.Up, 0);
            lastAreaType = curAreaType;
            if (PlayerController.instance.buffFly)
            {
                SetCurAreaType(GameDefine.Area_Define.Area_SuiDao_Start);
            }
            else
            {
                SetCurAreaType(GameDefine.Area_Define.Area_SuiDao_Start + SKUtils.random.Next(3));
            }
        }
        else if (curAreaType == GameDefine.Area_Define.Area_SuiDao_Start)
        {
            // realTunnelEnd provisionally gets the longest tunnel length; curPos replaces it when
            // the continue stage ends.
            realTunnelStart = curPos;
            realTunnelEnd = realTunnelStart + GameSetting.randomTunnelChange[1];
            SetCurAreaType(GameDefine.Area_Define.Area_SuiDao_Continue1 + SKUtils.random.Next(3));
            curChangePos += SKUtils.random.Next(GameSetting.randomTunnelChange[0], GameSetting.randomTunnelChange[1]);
            SetTunnelEnd(curChangePos);
        }
        else if (curAreaType >= GameDefine.Area_Define.Area_SuiDao_Continue1 && curAreaType <= GameDefine.Area_Define.Area_SuiDao_Continue3)
        {
            realTunnelEnd = curPos;
            SetCurAreaType(GameDefine.Area_Define.Area_SuiDao_End);
        }
        else if (curAreaType == GameDefine.Area_Define.Area_SuiDao_End
                || curAreaType == GameDefine.Area_Define.Area_SuiDaoUnder_End
                || curAreaType == GameDefine.Area_Define.Area_GaoJiaQiao_End)
        {
            //下一种地上地形
            GameDefine.Area_Define type = (GameDefine.Area_Define)SKUtils.random.Next(0, 4);
            if (lastAreaType == type)
            {
                type = (GameDefine.Area_Define)(((int)type + 1) % 4);
            }
            lastAreaType = curAreaType;
            SetCurAreaType(type);
            
            // The next change follows a ground stretch of random length, and the clip-aligned
            // tunnel range is derived from it.
            curChangePos += SKUtils.random.Next(GameSetting.randomAreaChange[0], GameSetting.randomAreaChange[1]);
            SetTunnelStart(curChangePos);
        }
        else if (curAreaType == GameDefine.Area_Define.Area_SuiDaoUnder_Start)
        {
            realTunnelStart = curPos;
            realTunnelEnd = realTunnelStart + GameSetting.randomTunnelChange[1];
            SetCurAreaType(GameDefine.Area_Define.Area_SuiDaoUnder_Continue1 + SKUtils.random.Next(3));
            curChangePos += SKUtils.random.Next(GameSetting.randomTunnelChange[0], GameSetting.randomTunnelChange[1]);
            SetTunnelEnd(curChangePos);
        }
        else if (curAreaType >= GameDefine.Area_Define.Area_SuiDaoUnder_Continue1 && curAreaType <= GameDefine.Area_Define.Area_SuiDaoUnder_Continue3)
        {
            SetCurAreaType(GameDefine.Area_Define.Area_SuiDaoUnder_End);
            realTunnelEnd = curPos;
        }
			else if (curAreaType == GameDefine.Area_Define.Area_GaoJiaQiao_Start)
			{
				realTunnelStart = curPos;
				realTunnelEnd = realTunnelStart + GameSetting.randomTunnelChange[1];
				SetCurAreaType(GameDefine.Area_Define.Area_GaoJiaQiao_0);
				curChangePos += SKUtils.random.Next(GameSetting.randomTunnelChange[0], GameSetting.randomTunnelChange[1]);
				SetTunnelEnd(curChangePos);
			}
			else if (curAreaType == GameDefine.Area_Define.Area_GaoJiaQiao_0)
			{
				realTunnelEnd = curPos;
				SetCurAreaType(GameDefine.Area_Define.Area_GaoJiaQiao_End);
			}
		Debug.Log("cur = "+curAreaType + "------last = "+lastAreaType);
        return curAreaType;
    }

    /// <summary>
    /// Rounds startPos up to the next clip boundary, so 120 gives 50 * (1 + 2) = 150, and
    /// provisionally ends the range at the longest tunnel length past startPos.
    /// </summary>
    void SetTunnelStart(float startPos)
    {
        tunnelStart = AreaClipLength * (1 + Mathf.Floor(startPos / AreaClipLength));
        SetTunnelEnd(startPos + GameSetting.randomTunnelChange[1]);
    }
    void SetTunnelEnd(float end)
    {
        // Goes one clip past the boundary after end, so 320 gives 50 * (2 + 6) = 400.
        tunnelEnd = AreaClipLength * (2 + Mathf.Floor(end / AreaClipLength));
    }

    public bool IsInTunnel(float start, float end)
    {
        // Both comparisons are inclusive, and either endpoint falling inside the range is enough
        // to return true.
        if((start >= tunnelStart && start <= tunnelEnd) || (end >= tunnelStart && end <= tunnelEnd))
        {
            return true;
        }
        return false;
    }

    public bool IsInTunnel(float posZ)
    {
        // Uses strict bounds on the real range; while both bounds are 0 after Init, no position
        // counts as inside a tunnel.
        if (posZ > realTunnelStart && posZ < realTunnelEnd)
        {
            return true;
        }
        return false;
    }

}
