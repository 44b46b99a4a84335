/*
 * Pause menu shown during a run. Init instantiates the daily-challenge hint and current-mission
 * list prefabs under their anchors and wires three buttons. Home goes to the running result, the
 * setting button opens the Shop menu over this one, and resume starts the countdown back into
 * running. Open refreshes both prefabs and switches between the mission-state and all-finished
 * parts. It does this by comparing the MissionPart record with the mission_data entry count, then
 * prints the score rate.
 */
using UnityEngine;

public class KMenuPause : KMenuBase
{
	public UILabel scoreRateLabel;

	public GameObject missionStateCompsParent;

	public GameObject allFinishCompsParent;

	public Transform dailyChallengeHintModelPos;

	private KMenuModel_DailyChallengeHint dailyChallengeHint;

	public Transform nowMissionTrans;

	private KMenuModel_NowMissionList missionList;

	public UIButton homeButton;

	public UIButton settingButton;

	public UIButton resumeButton;

	public override void Init()
	{
		base.Init();
		string path = "Prefab/MenuModel/MenuModel_DailyChallengeHint";
		GameObject modelObj = CommTools.CreatePrefabFromResources(path);
		CommTools.SetToChild(modelObj.transform, dailyChallengeHintModelPos);
		CommTools.ResetTransformZ(modelObj.transform, -50f);
		dailyChallengeHint = modelObj.GetComponent<KMenuModel_DailyChallengeHint>();
		path = "Prefab/MenuModel/MenuModel_NowMissionList";
		modelObj = CommTools.CreatePrefabFromResources(path);
		CommTools.SetToChild(modelObj.transform, nowMissionTrans);
		CommTools.ResetTransformZ(modelObj.transform, -50f);
		// This copy of the list is also moved to y -55 within the pause layout, on top of the z
		// -50 shared with the other prefab.
		CommTools.ResetTransformY(modelObj.transform, -55f);
		missionList = modelObj.GetComponent<KMenuModel_NowMissionList>();
		UIEventListener.Get(homeButton.gameObject).onClick = delegate
		{
			GameCore.Instance.EnterRunningResult();
		};
		UIEventListener.Get(settingButton.gameObject).onClick = delegate
		{
			// This menu's own GameObject is passed as the sysObj argument of OpenMenu.
			KMenuMgr.Instance.OpenMenu(GameMenu.Shop, true, 0.5f, base.gameObject);
		};
		UIEventListener.Get(resumeButton.gameObject).onClick = delegate
		{
			GameCore.Instance.Wait321ToRunning();
		};
		resumeButton.normalSprite = "btn_lv";
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		// Both prefabs are refreshed on every Open, so they show the records as they stand at
		// pause time.
		missionList.InitByData();
		dailyChallengeHint.Init();
		int missionPart = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
		int missionPartCount = GameDataMgr.Instance.missionJsonData["mission_data"].Count;
		bool allFinished = false;
		if (missionPart >= missionPartCount)
		{
			allFinished = true;
		}
		if (!allFinished)
		{
			allFinishCompsParent.gameObject.SetActive(false);
			missionStateCompsParent.gameObject.SetActive(true);
		}
		else
		{
			allFinishCompsParent.gameObject.SetActive(true);
			missionStateCompsParent.gameObject.SetActive(false);
		}
		// The rate is missionPart + 1, so a record of 0 gives x1; it is set in both branches,
		// including when all parts are finished.
		scoreRateLabel.text = "x" + (missionPart + 1);
	}
}
