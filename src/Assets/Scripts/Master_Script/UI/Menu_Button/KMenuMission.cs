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
		GameObject gameObject = CommTools.CreatePrefabFromResources(path);
		CommTools.SetToChild(gameObject.transform, nowMissionTrans);
		CommTools.ResetTransformZ(gameObject.transform, -50f);
		missionList = gameObject.GetComponent<KMenuModel_NowMissionList>();
		UIEventListener.Get(startGame.gameObject).onClick = delegate
		{
			Close();
			GameCore.Instance.StartEndlessRunning();
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		nowMissionTrans.gameObject.SetActive(false);
		Invoke("ShowMission", 0.3f);
		missionList.InitByData();
		int recordAttrInt = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
		int count = GameDataMgr.Instance.missionJsonData["mission_data"].Count;
		bool flag = false;
		if (recordAttrInt >= count)
		{
			flag = true;
		}
		if (!flag)
		{
			allFinishCompsParent.gameObject.SetActive(false);
			missionStateCompsParent.gameObject.SetActive(true);
			int num = 1 + recordAttrInt;
			labelMissionLevel.text = "任务等级 " + (recordAttrInt + 1);
			labelMissionRate.text = "x" + (num + 1);
			List<KMissionMgr.MissionData> nowMissionList = KMissionMgr.Instance.nowMissionList;
			int num2 = 0;
			for (int i = 0; i < nowMissionList.Count; i++)
			{
				if (nowMissionList[i].IsFinished())
				{
					num2++;
				}
			}
			float num3 = 100f * (float)num2 / 3f;
			labelMissionProgress.text = (int)num3 + "%已完成";
			if (num2 > 0)
			{
				progressBarFillSpr.gameObject.SetActive(true);
				float fillAmount = num3 / 100f;
				progressBarFillSpr.fillAmount = fillAmount;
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
