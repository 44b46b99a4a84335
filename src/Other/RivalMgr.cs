/*
 * Keeps the rivals to pass in a run, sorted by high score from low to high. InitLoad clears the
 * list and loads a JSON array, PlusRival merges another array in, and DefeatRival drops a rival
 * who has been passed.
 */
using System.Collections.Generic;
using LitJson;

//跑酷中要超越的对手，按分数从低到高，rivalList[0] 为下一个
public class RivalMgr
{
	public class RivalData
	{
		public int uid;
		public int highScore;
		public int char_id;
		//0: 荣誉榜(周榜)，1: 高分榜
		public int list;
		public string name;
	}

	private static RivalMgr _this;
	public List<RivalData> rivalList = new List<RivalData>();

	private RivalMgr() { }
	public static RivalMgr Instance
	{
		get
		{
			if (_this == null)
			{
				_this = new RivalMgr();
			}
			return _this;
		}
	}

	public void InitLoad(JsonData rivalJson)
	{
		rivalList.Clear();
		PlusRival(rivalJson);
	}

	//rival_data: [{uid, highscore, char_id, list, name}]
	public void PlusRival(JsonData rivalJson)
	{
		for (int i = 0; i < rivalJson.Count; i++)
		{
			int uid = rivalJson[i]["uid"].toInt();
			// A uid already held is skipped, including a repeat inside the same array, so the
			// first entry stays.
			if (rivalList.Exists(r => r.uid == uid))
			{
				continue;
			}
			RivalData rival = new RivalData();
			rival.uid = uid;
			rival.highScore = rivalJson[i]["highscore"].toInt();
			rival.char_id = rivalJson[i]["char_id"].toInt();
			rival.list = rivalJson[i]["list"].toInt();
			rival.name = GameCore.FormatPlayerName(rivalJson[i]["name"].GetString());
			rivalList.Add(rival);
		}
		// Sorted again after each merge; List.Sort is not stable, so rivals with equal scores may
		// change places.
		rivalList.Sort((a, b) => a.highScore.CompareTo(b.highScore));
	}

	public void DefeatRival(RivalData rival)
	{
		rivalList.Remove(rival);
		// Only week-board rivals count toward the mission event.
		if (rival.list == 0)
		{
			KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_DefeatWeekScoreboardRival, 1);
		}
	}
}
