/*
 * Runs a weekly collection mission of three stages, reading each week's stage targets and rewards
 * from a JSON resource and keeping progress in GameAttrDataMgr records. InitAndLoad must run
 * first, because CheckNewWeek reads the loaded data's Count. Every read of this week's data first
 * calls CheckNewWeek, so a new week clears progress before anything is read or counted.
 * EatWeekItem adds one item to the current stage; when the stage's target is reached, it moves to
 * the next stage and gives that stage's reward.
 */
using System;
using LitJson;
using UnityEngine;

//周任务：每周三个阶段，收集周道具推进阶段，完成一个阶段发奖励
public class WeekMissionMgr
{
	public const int WEEK_STAGE_NUM = 3;

	private static WeekMissionMgr _this;
	JsonData weekMissionJsonData;
	/// <summary>
	/// One count record per stage, indexed by the PassWeek stage value (0 to 2).
	/// </summary>
	GameAttrDataMgr.RecordType[] weekCollectItemNumArr =
	{
		GameAttrDataMgr.RecordType.WeekMission_Week_1_CollectItemNum,
		GameAttrDataMgr.RecordType.WeekMission_Week_2_CollectItemNum,
		GameAttrDataMgr.RecordType.WeekMission_Week_3_CollectItemNum
	};

	private WeekMissionMgr() { }
	public static WeekMissionMgr Instance
	{
		get
		{
			if (_this == null)
			{
				_this = new WeekMissionMgr();
			}
			return _this;
		}
	}

	public void InitAndLoad()
	{
		weekMissionJsonData = JsonMapper.ToObject(((TextAsset)Resources.Load("Data/week_mission")).text);
		// Runs after the load, since the week check picks this week's entry by the loaded array's
		// Count.
		CheckNewWeek();
	}

	//新的一周（周一开始）：进度清零，换下一组阶段
	void CheckNewWeek()
	{
		// Whole weeks since a fixed reference day: days 0 to 6 give week 0 and day 7 gives week 1,
		// so the value changes every seventh day.
		int weekNum = (DateTime.Today - new DateTime(2000, 1, 3)).Days / 7;
		GameAttrDataMgr attr = GameAttrDataMgr.Instance;
		if (attr.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_RecordWeekOfDay) == weekNum)
		{
			return;
		}
		attr.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_RecordWeekOfDay, weekNum);
		// Cycles through the JSON entries; with 5 entries, week 12 uses entry 2.
		attr.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_Award_Part_Index, weekNum % weekMissionJsonData.Count);
		attr.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_PassWeek, 0);
		for (int i = 0; i < weekCollectItemNumArr.Length; i++)
		{
			attr.SetRecordAttrInt(weekCollectItemNumArr[i], 0);
		}
		attr.LazyForceSaveData();
	}

	public JsonData GetThisWeekJsonData()
	{
		CheckNewWeek();
		return weekMissionJsonData[GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_Award_Part_Index)];
	}

	public string GetWeekItemLabelString()
	{
		// Clamped to 2, so after all three stages are passed (PassWeek 3) the label shows the last
		// stage rather than indexing past the arrays.
		int stage = Math.Min(GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_PassWeek), WEEK_STAGE_NUM - 1);
		int maxItemNum = GetThisWeekJsonData()[stage]["week_item_num"].toInt();
		return GameAttrDataMgr.Instance.GetRecordAttrInt(weekCollectItemNumArr[stage]) + "/" + maxItemNum;
	}

	public int GetThisWeekLeftItemNum()
	{
		JsonData weekData = GetThisWeekJsonData();
		int stage = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_PassWeek);
		if (stage >= WEEK_STAGE_NUM)
		{
			return 0;
		}
		return weekData[stage]["week_item_num"].toInt() - GameAttrDataMgr.Instance.GetRecordAttrInt(weekCollectItemNumArr[stage]);
	}

	public void EatWeekItem()
	{
		JsonData weekData = GetThisWeekJsonData();
		GameAttrDataMgr attr = GameAttrDataMgr.Instance;
		int stage = attr.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_PassWeek);
		if (stage >= WEEK_STAGE_NUM)
		{
			return;
		}
		int itemNum = attr.GetRecordAttrInt(weekCollectItemNumArr[stage]) + 1;
		attr.SetRecordAttrInt(weekCollectItemNumArr[stage], itemNum);
		if (itemNum >= weekData[stage]["week_item_num"].toInt())
		{
			attr.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekMission_PassWeek, stage + 1);
			GameDefine.AwardItemData award = new GameDefine.AwardItemData();
			// Enum.Parse throws unless item_name is exactly an AwardItemType member name.
			award.type = (GameDefine.AwardItemType)Enum.Parse(typeof(GameDefine.AwardItemType), weekData[stage]["item_name"].GetString());
			award.num = weekData[stage]["award_item_num"].toInt();
			GameCore.Instance.GiveAwardToPlayer(award);
		}
		else
		{
			attr.LazyForceSaveData();
		}
	}
}
