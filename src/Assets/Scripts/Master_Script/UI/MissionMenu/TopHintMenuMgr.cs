/*
 * Shows queued top-of-screen hints one at a time. AddToQueue pushes a hint type and its data onto
 * two queues kept in step. UpdateFrame, called every frame, times the hint on show and closes it
 * after KMenuMissionFinish.SHOW_MAX_TIME; once no hint is active, it dequeues the next one and
 * loads each type's prefab only the first time. Init must run first, because the prefabs are
 * parented under the root it makes.
 */
using System.Collections.Generic;
using UnityEngine;

//顶部提示：排队，一次显示一个，显示几秒后换下一个
public class TopHintMenuMgr
{
	public const int TOP_HINT_DEPTH = 10000;

	private static TopHintMenuMgr _this;
	GameObject hintRoot;
	Queue<TopHintMenuDefine.HintTopMenuType> typeQueue = new Queue<TopHintMenuDefine.HintTopMenuType>();
	/// <summary>
	/// Parallel to typeQueue: every enqueue and dequeue touches both queues, so the n-th type goes
	/// with the n-th data.
	/// </summary>
	Queue<object> sysObjQueue = new Queue<object>();
	Dictionary<TopHintMenuDefine.HintTopMenuType, KMenuBase> hintMap = new Dictionary<TopHintMenuDefine.HintTopMenuType, KMenuBase>();
	KMenuBase nowHint;
	float showTime;

	private TopHintMenuMgr() { }
	public static TopHintMenuMgr Instance
	{
		get
		{
			if (_this == null)
			{
				_this = new TopHintMenuMgr();
			}
			return _this;
		}
	}

	public void Init(GameObject uiRoot)
	{
		hintRoot = new GameObject();
		hintRoot.name = "Top Hint Root";
		hintRoot.layer = LayerMask.NameToLayer("UI");
		CommTools.SetToChild(hintRoot.transform, uiRoot.transform);
	}

	public void AddToQueue(TopHintMenuDefine.HintTopMenuType type, object sysObj)
	{
		//捡字的进度在入队时记下
		if (type == TopHintMenuDefine.HintTopMenuType.DailyMissionWordGet)
		{
			// For this type sysObj must be a boxed int, 0 or 1. It is replaced by the finished
			// text, which UpdateFrame later casts to string.
			sysObj = GetWordGetText((int)sysObj);
		}
		typeQueue.Enqueue(type);
		sysObjQueue.Enqueue(sysObj);
	}

	public void UpdateFrame()
	{
		// The next hint starts only once the shown hint's object is no longer active; until then,
		// Close is called again on each frame past the limit.
		if (nowHint != null && nowHint.gameObject.activeSelf)
		{
			showTime += Time.deltaTime;
			if (showTime >= KMenuMissionFinish.SHOW_MAX_TIME)
			{
				nowHint.Close();
			}
			return;
		}
		if (typeQueue.Count == 0)
		{
			return;
		}
		TopHintMenuDefine.HintTopMenuType type = typeQueue.Dequeue();
		object sysObj = sysObjQueue.Dequeue();
		if (!hintMap.ContainsKey(type))
		{
			// The prefab path ends in the enum name, e.g.
			// Prefab/TopHint/TopHint-DailyMissionWordGet.
			GameObject hintObj = CommTools.CreatePrefabFromResources("Prefab/TopHint/TopHint-" + type);
			CommTools.SetToChild(hintObj.transform, hintRoot.transform);
			KMenuBase hint = hintObj.GetComponent<KMenuBase>();
			hint.Init();
			hintMap.Add(type, hint);
		}
		nowHint = hintMap[type];
		nowHint.gameObject.SetActive(true);
		nowHint.SetPanelDepth(TOP_HINT_DEPTH);
		nowHint.Open(0f, sysObj);
		showTime = 0f;
		// Only these two types get their text filled here; other types show whatever Open does
		// with sysObj.
		switch (type)
		{
			case TopHintMenuDefine.HintTopMenuType.ItemIconLabelWithText:
				ShowItemIcon((TopHintMenuDefine.ItemIconMenuData)sysObj);
				break;
			case TopHintMenuDefine.HintTopMenuType.DailyMissionWordGet:
				FindHintComp<UILabel>("Label").text = (string)sysObj;
				break;
		}
	}

	T FindHintComp<T>(string name) where T : Component
	{
		// Every hint prefab needs this Banner path with the named child; otherwise FindChild
		// returns null and GetComponent throws.
		return nowHint.transform.FindChild("Anchor_Center/Offset/Banner/" + name).GetComponent<T>();
	}

	void ShowItemIcon(TopHintMenuDefine.ItemIconMenuData data)
	{
		string iconName;
		string text;
		switch (data.type)
		{
			case TopHintMenuDefine.ItemIconMenuType.MissionPartFinish:
				iconName = GameCore.GetIconSprByShopType(GameDefine.ShopItemType.SkipMission);
				text = "任务等级提升到 " + (int)data.sysObj + " 级";
				break;
			case TopHintMenuDefine.ItemIconMenuType.AchievementFinish:
				// Here sysObj is an object array holding the display name first and the icon name
				// second.
				object[] achievement = (object[])data.sysObj;
				iconName = (string)achievement[1];
				text = (string)achievement[0] + "\n成就达成";
				break;
			case TopHintMenuDefine.ItemIconMenuType.DailyMissionFinishGetCoin:
				iconName = GameCore.GetIconNameByAwardType(GameDefine.AwardItemType.Coin);
				text = "每日挑战完成\n获得金币" + (int)data.sysObj + "个";
				break;
			default:
				iconName = GameCore.GetIconSprByShopType(GameDefine.ShopItemType.MysteryBox);
				text = "每日挑战完成\n获得神秘宝箱";
				break;
		}
		FindHintComp<UISprite>("Icon").spriteName = iconName;
		FindHintComp<UILabel>("Label").text = text;
	}

	//0: 每日挑战的字，1: 周末活动的字
	string GetWordGetText(int wordSource)
	{
		string word;
		int count;
		if (wordSource == 0)
		{
			word = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.DailyQuest_TodayWord);
			count = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayEatCharCount);
		}
		else
		{
			word = HWeekEndActivity.GetWord();
			count = HWeekEndActivity.GetFinishNum();
		}
		word = GameCore.Instance.GetFormattedTodayWord(word);
		string title = wordSource == 0 ? "每日挑战" : "周末活动";
		// Needs a count from 1 up to the word's length. For example, word ABCDE with count 3 gives
		// the letter C and the line ABC  3/5.
		return title + " 获得字母 " + word[count - 1] + "\n" + word.Substring(0, count) + "  " + count + "/" + word.Length;
	}
}
