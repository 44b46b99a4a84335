/*
 * Mission menu. Init instantiates the shared current-mission list prefab under nowMissionTrans and
 * sets the start button to close the menu and begin an endless run. Each Open refreshes that list
 * and reveals it 0.3 s later through ShowMission. It then compares the MissionPart record with the
 * mission_data entries and shows either the all-finished parts or the mission level, score rate
 * and progress bar.
 */
using System.Collections.Generic;
using UnityEngine;

public class KMenuMission : KMenuBase
{
	public GameObject missionStateCompsParent;

	public GameObject allFinishCompsParent;

	public Transform nowMissionTrans;

	public UILabel labelMissionLevel;

	public UILabel labelMissionRate;

	public UILabel labelMissionProgress;

	public UISprite progressBarFillSpr;

	public UIButton startGame;

	private KMenuModel_NowMissionList missionList;

	public override void Init()
	{
		base.Init();
		InitCloseButton();
		string path = "Prefab/MenuModel/MenuModel_NowMissionList";
		GameObject missionListObj = CommTools.CreatePrefabFromResources(path);
		CommTools.SetToChild(missionListObj.transform, nowMissionTrans);
		CommTools.ResetTransformZ(missionListObj.transform, -50f);
		missionList = missionListObj.GetComponent<KMenuModel_NowMissionList>();
		UIEventListener.Get(startGame.gameObject).onClick = delegate
		{
			Close();
			GameCore.Instance.StartEndlessRunning();
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		// The list is hidden here, and the Invoke below shows it again after 0.3 s of scaled game
		// time.
		nowMissionTrans.gameObject.SetActive(false);
		Invoke("ShowMission", 0.3f);
		missionList.InitByData();
		int missionPart = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
		int missionPartCount = GameDataMgr.Instance.missionJsonData["mission_data"].Count;
		bool allFinished = false;
		// All finished means MissionPart is at or past the number of mission_data entries; for
		// example, 5 entries and a record of 5 show the all-finished parts.
		if (missionPart >= missionPartCount)
		{
			allFinished = true;
		}
		if (!allFinished)
		{
			allFinishCompsParent.gameObject.SetActive(false);
			missionStateCompsParent.gameObject.SetActive(true);
			// The level shown is missionPart + 1 and the rate is missionLevel + 1, so a record of
			// 0 gives level 1 and rate x2.
			int missionLevel = 1 + missionPart;
			labelMissionLevel.text = "任务等级 " + (missionPart + 1);
			labelMissionRate.text = "x" + (missionLevel + 1);
			List<KMissionMgr.MissionData> nowMissionList = KMissionMgr.Instance.nowMissionList;
			int finishedCount = 0;
			for (int i = 0; i < nowMissionList.Count; i++)
			{
				if (nowMissionList[i].IsFinished())
				{
					finishedCount++;
				}
			}
			// Progress always divides by 3, whatever the list length: 2 finished gives 66.67,
			// shown as 66% with a fill of about 0.667.
			float finishedPercent = 100f * finishedCount / 3f;
			labelMissionProgress.text = (int)finishedPercent + "%已完成";
			// With nothing finished, the fill sprite is hidden rather than drawn at zero.
			if (finishedCount > 0)
			{
				progressBarFillSpr.gameObject.SetActive(true);
				progressBarFillSpr.fillAmount = finishedPercent / 100f;
			}
			else
			{
				progressBarFillSpr.gameObject.SetActive(false);
			}
		}
		else
		{
			allFinishCompsParent.gameObject.SetActive(true);
			missionStateCompsParent.gameObject.SetActive(false);
		}
	}

	private void ShowMission()
	{
		nowMissionTrans.gameObject.SetActive(true);
	}
}
