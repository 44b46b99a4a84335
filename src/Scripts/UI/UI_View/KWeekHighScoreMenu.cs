/*
 * Shows the weekly high-score ranking fetched from the server, split into gold, silver, bronze and
 * other groups. It also shows either a remaining-days panel or a panel to claim last week's
 * trophy. Init creates the four group prefabs under the scroll table, and Open hides everything
 * and calls ConnectGetData when no request is in flight and sysObj is null. The success callback
 * parses the response, fills the groups, scrolls toward the player's own entry and stores trophy
 * data that TakeTrophyAward later passes to a hint menu. innerWeekInfo selects the GameMenu entry,
 * the layout and the scroll offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class KWeekHighScoreMenu : KMenuBase
{
	public bool innerWeekInfo;
	public UIButton closeButton;
	public BoxCollider boxCollider;
	public UIButton powerMeButton;
	public Transform prevWeekCompontParent;
	public UILabel prevWeekLabel;
	public UIButton takePrevTrophyButton;
	public UISprite prevWeekGetTrophyIcon;
	public Transform weekRemainComponetParent;
	public UILabel weekLabel;
	public UILabel remaintDaysLabel;
	public UIScrollView scrollView;
	public UITable scrollViewTable;
	public GameObject netfail;
	private KMenuModel_WeekRankGroup goldWeekGroup;
	private KMenuModel_WeekRankGroup silverWeekGroup;
	private KMenuModel_WeekRankGroup bronzeWeekGroup;
	private KMenuModel_WeekRankGroup otherWeekGroup;
	/// <summary>
	/// True from sending the rank request until its success or failure callback runs, so Open does
	/// not send a duplicate.
	/// </summary>
	private bool inConnect;
	/// <summary>
	/// Filled by the rank response and shown by TakeTrophyAward's hint, so a claim uses the data of
	/// the last successful fetch.
	/// </summary>
	private KSPHintMenu_TakeWeekTrophy.Trophy_Data trophyData = new KSPHintMenu_TakeWeekTrophy.Trophy_Data();

	public override void Init()
	{
		base.Init();
		InitCloseButton();
		UIEventListener.Get(takePrevTrophyButton.gameObject).onClick = TakeTrophyAward;
		string fromPath = "Prefab/MenuModel/MenuModel_WeekRankGroup";
		GameObject groupObj = CommTools.CreatePrefabFromResources(fromPath);
		groupObj.name = "01_gold";
		goldWeekGroup = groupObj.GetComponent<KMenuModel_WeekRankGroup>();
		CommTools.SetToChild(groupObj.transform, scrollViewTable.transform);
		groupObj = CommTools.CreatePrefabFromResources(fromPath);
		groupObj.name = "02_silver";
		silverWeekGroup = groupObj.GetComponent<KMenuModel_WeekRankGroup>();
		CommTools.SetToChild(groupObj.transform, scrollViewTable.transform);
		groupObj = CommTools.CreatePrefabFromResources(fromPath);
		groupObj.name = "03_bronze";
		bronzeWeekGroup = groupObj.GetComponent<KMenuModel_WeekRankGroup>();
		CommTools.SetToChild(groupObj.transform, scrollViewTable.transform);
		groupObj = CommTools.CreatePrefabFromResources(fromPath);
		groupObj.name = "04_other";
		otherWeekGroup = groupObj.GetComponent<KMenuModel_WeekRankGroup>();
		CommTools.SetToChild(groupObj.transform, scrollViewTable.transform);
		UIEventListener.Get(powerMeButton.gameObject).onClick = delegate
		{
			// Passes this GameObject as sysObj, and KShopMenu.Open picks its tab from that
			// object's name. A name containing "WeekHighScore" opens the item-level-up tab.
			KMenuMgr.Instance.OpenMenu(GameMenu.Shop, true, 0.5f, base.gameObject);
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		HideAll();
		if (!inConnect && sysObj == null)
		{
			ConnectGetData();
		}
		AsNormalMenu();
	}

	public override void Close()
	{
		// The menu is removed from KMenuMgr under the entry matching innerWeekInfo. The rank
		// callback checks that same entry to tell whether the menu still exists.
		base.Close();
		if (innerWeekInfo)
		{
			KMenuMgr.Instance.Remove(GameMenu.WeekHighScoreResult);
		}
		else
		{
			KMenuMgr.Instance.Remove(GameMenu.WeekHighScore);
		}
	}

	public void ConnectGetData()
	{
		SimpleJSON.JSONClass request = new SimpleJSON.JSONClass();
		request["uid"].AsInt = KNetMgr.Instance.GetUID();
		// Groups are emptied before the request, so old rows are not shown while waiting.
		goldWeekGroup.Clear();
		silverWeekGroup.Clear();
		bronzeWeekGroup.Clear();
		otherWeekGroup.Clear();
		CommCallbackWithSysObj callback = delegate(object sysObj)
		{
			try
			{
				netfail.SetActive(false);
				scrollView.gameObject.SetActive(true);
				inConnect = false;
				bool menuExists = false;
				// The response can arrive after Close removed this menu, so the UI is touched only
				// if the menu is still registered.
				menuExists = ((!innerWeekInfo) ? (KMenuMgr.Instance.GetMenu(GameMenu.WeekHighScore) != null) : (KMenuMgr.Instance.GetMenu(GameMenu.WeekHighScoreResult) != null));
				if (menuExists)
				{
					LitJson.JsonData jsonData = (LitJson.JsonData)sysObj;
					int goldLow = jsonData["gold_low"].toInt();
					int silverLow = jsonData["silver_low"].toInt();
					int bronzeLow = jsonData["bronze_low"].toInt();
					int currentWeek = jsonData["week"].toInt();
					string selfTrophyData = jsonData["self_trophy_data"].GetString();
					if (innerWeekInfo)
					{
						weekRemainComponetParent.gameObject.SetActive(true);
						UpdateWeekInfo(currentWeek);
						CommTools.SetToChild(weekRemainComponetParent, scrollViewTable.transform);
					}
					else if (selfTrophyData.Equals("0"))
					{
						weekRemainComponetParent.gameObject.SetActive(true);
						UpdateWeekInfo(currentWeek);
					}
					else
					{
						string[] trophyParts = selfTrophyData.Split(';');
						if (trophyParts.Length >= 3)
						{
							int trophyWeek = int.Parse(trophyParts[0]);
							bool trophyTaken = int.Parse(trophyParts[1]) == 1;
							int trophyId = int.Parse(trophyParts[2]);
							trophyData.week = trophyWeek;
							trophyData.trophyID = trophyId;
							trophyData.prevScore = jsonData["prev_trophy_score"].toInt();
							if (trophyWeek == currentWeek - 1 && !trophyTaken && KNetMgr.Instance.HaveNetUserInfo())
							{
								prevWeekCompontParent.gameObject.SetActive(true);
								prevWeekLabel.text = "第" + (currentWeek - 1) + "周";
							}
							else
							{
								weekRemainComponetParent.gameObject.SetActive(true);
								UpdateWeekInfo(currentWeek);
							}
						}
					}
					LitJson.JsonData goldArray = jsonData["gold_array"];
					LitJson.JsonData silverArray = jsonData["silver_array"];
					LitJson.JsonData bronzeArray = jsonData["bronze_array"];
					LitJson.JsonData otherArray = jsonData["other_array"];
					scrollViewTable.gameObject.SetActive(true);
					// Each group receives the lower score bound of the group above it, and gold
					// gets 0.
					goldWeekGroup.Init(goldArray, KMenuModel_WeekRankGroup.WeekRankGroup.Gold, 0);
					silverWeekGroup.Init(silverArray, KMenuModel_WeekRankGroup.WeekRankGroup.Silver, goldLow);
					bronzeWeekGroup.Init(bronzeArray, KMenuModel_WeekRankGroup.WeekRankGroup.Bronze, silverLow);
					otherWeekGroup.Init(otherArray, KMenuModel_WeekRankGroup.WeekRankGroup.Other, bronzeLow);
					Transform selfItemTransform = null;
					Transform selfGroupTransform = null;
					int selfIndex = 0;
					int uid = KNetMgr.Instance.GetUID();
					// The four searches run in turn and a later match overwrites an earlier one,
					// so if the uid appears in several groups the last one searched wins.
					// selfIndex is the position within that group.
					for (int i = 0; i < goldWeekGroup.rankList.Count; i++)
					{
						if (goldWeekGroup.rankList[i].jsonData["uid"].toInt() == uid)
						{
							selfGroupTransform = goldWeekGroup.transform;
							selfItemTransform = goldWeekGroup.rankList[i].transform;
							selfIndex = i;
							break;
						}
					}
					for (int j = 0; j < silverWeekGroup.rankList.Count; j++)
					{
						if (silverWeekGroup.rankList[j].jsonData["uid"].toInt() == uid)
						{
							selfGroupTransform = silverWeekGroup.transform;
							selfItemTransform = silverWeekGroup.rankList[j].transform;
							selfIndex = j;
							break;
						}
					}
					for (int k = 0; k < bronzeWeekGroup.rankList.Count; k++)
					{
						if (bronzeWeekGroup.rankList[k].jsonData["uid"].toInt() == uid)
						{
							selfGroupTransform = bronzeWeekGroup.transform;
							selfItemTransform = bronzeWeekGroup.rankList[k].transform;
							selfIndex = k;
							break;
						}
					}
					for (int l = 0; l < otherWeekGroup.rankList.Count; l++)
					{
						if (otherWeekGroup.rankList[l].jsonData["uid"].toInt() == uid)
						{
							selfGroupTransform = otherWeekGroup.transform;
							selfItemTransform = otherWeekGroup.rankList[l].transform;
							selfIndex = l;
							break;
						}
					}
					scrollViewTable.Reposition();
					scrollView.ResetPosition();
					// The list is first moved by 26 or 36 units, depending on the layout.
					if (innerWeekInfo)
					{
						scrollView.MoveRelative(new Vector3(0f, 26f, 0f));
					}
					else
					{
						scrollView.MoveRelative(new Vector3(0f, 36f, 0f));
					}
					if (selfGroupTransform != null)
					{
						Vector2 viewSize = scrollView.panel.GetViewSize();
						// The scroll moves by the negative of the group's local y, adjusted by 70:
						// minus 70 for index 4 or more, plus 70 otherwise. For example, a group at
						// y = -300 with index 5 gives offsetY -370 and a move of +370, and
						// RestrictWithinBounds then clamps it to the content.
						float offsetY = selfGroupTransform.localPosition.y;
						if (selfIndex >= 4)
						{
							offsetY -= 70f;
						}
						else
						{
							offsetY += 70f;
						}
						Vector3 delta = new Vector3(0f, 0f - offsetY, 0f);
						scrollView.MoveRelative(delta);
						scrollView.RestrictWithinBounds(true);
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any exception during parsing or layout is caught and logged as a warning, so the
				// callback does not throw to the connect manager.
				Debug.LogWarning("menu has destory");
				Debug.LogWarning(ex.ToString());
			}
		};
		CommCallbackWithSysObj callbackFail = delegate
		{
			// On failure the net-fail indicator shows and the list hides. inConnect is cleared so
			// the next Open can retry.
			if (netfail != null)
			{
				netfail.SetActive(true);
			}
			scrollView.gameObject.SetActive(false);
			inConnect = false;
		};
		// Set before Connect so that Open will not send a second request in the meantime.
		inConnect = true;
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.GetWeekHighScoreRank, request.ToString(), callback, callbackFail);
	}

	public void ResetWeekInfo(int week)
	{
		// Swaps the claim panel for the remaining-days panel.
		weekRemainComponetParent.gameObject.SetActive(true);
		prevWeekCompontParent.gameObject.SetActive(false);
		UpdateWeekInfo(week);
	}

	private void UpdateWeekInfo(int week)
	{
		weekLabel.text = "第" + week + "周";
		// DayOfWeek counts Sunday as 0, which is mapped to 7 so that Monday to Sunday run 1 to 7.
		// remainDays = 8 - day then gives 7 on Monday and 1 on Sunday.
		int dayOfWeek = (int)System.DateTime.Now.DayOfWeek;
		if (dayOfWeek == 0)
		{
			dayOfWeek = 7;
		}
		int remainDays = 8 - dayOfWeek;
		remaintDaysLabel.text = "还剩" + remainDays + "天";
	}

	private void HideAll()
	{
		prevWeekCompontParent.gameObject.SetActive(false);
		weekRemainComponetParent.gameObject.SetActive(false);
		scrollViewTable.gameObject.SetActive(false);
	}

	public void AsInnerMenu()
	{
		closeButton.gameObject.SetActive(false);
		boxCollider.enabled = false;
	}

	public void AsNormalMenu()
	{
		closeButton.gameObject.SetActive(true);
		boxCollider.enabled = true;
	}

	private void TakeTrophyAward(GameObject go)
	{
		// The connecting overlay stays open until either callback closes it.
		GameCore.Instance.connectingModel.Open();
		SimpleJSON.JSONClass request = new SimpleJSON.JSONClass();
		request["uid"].AsInt = KNetMgr.Instance.GetUID();
		request["name"] = KNetMgr.Instance.serverName;
		CommCallbackWithSysObj callbackSucc = delegate
		{
			SPHintMenuMgr.SPMenuData menuData = new SPHintMenuMgr.SPMenuData();
			menuData.menuType = GameMenu.SPHintMenu_TakeWeekTrophy;
			menuData.sysObj = trophyData;
			SPHintMenuMgr.Instance.AddToQueue(menuData);
			SPHintMenuMgr.Instance.Show();
			GameCore.Instance.connectingModel.Close();
			// Each successful claim increments the stored count, and from the third claim on
			// UnlockSkin1(1) is called every time.
			int unlockCount = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.CharUnlock_Count_BlackMan);
			unlockCount++;
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.CharUnlock_Count_BlackMan, unlockCount);
			if (unlockCount >= 3)
			{
				KPlayerCharMgr.Instance.UnlockSkin1(1);
			}
		};
		CommCallbackWithSysObj callbackFail = delegate
		{
			GameCore.Instance.connectingModel.Close();
		};
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.TakePrevWeekWeekTrophy, request.ToString(), callbackSucc, callbackFail);
	}
}
