/*
 * Shows every achievement as a row in a scrolling table, with the rows built once in Init and
 * rebound to data on each Open. UpdateComponent reorders the manager's shared achievement list in
 * place so that entries passing isFinish come first, then binds row i to entry i. Open always
 * switches to the embedded look, which hides the frame, the close button and the blocking
 * collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class KAchievementMenu : KMenuBase
{

	public BoxCollider		boxCollider;
	public UIButton			closeButtn;
	public Transform		frameParent;
	public UIScrollView 	scrollView;
	public UITable			scrollViewTable;
	

	[HideInInspector]
	public List<KMenuModel_Achievement> menuModelList = new List<KMenuModel_Achievement>();

	public override void Init()
	{
		base.Init ();

		InitCloseButton();

		this.scrollViewTable.padding = new Vector2(0, 4);	//元素排列的间距

		//加载Prefab并复制成本身的子对象
		List<KAchievementMgr.AchievementData>	achList = KAchievementMgr.Instance.allAchievementList;
		
		//先从Resources中加载Prefab，避免重复加载
		string prefabFilePath = "Prefab/MenuModel/MenuModel_Achievement";
		Object modelPrefab = Resources.Load(prefabFilePath);

		// One row is created per achievement, so menuModelList and the achievement list have the
		// same length when UpdateComponent pairs them.
		for(int i = 0; i < achList.Count; i ++)
		{
			var modelObj = Instantiate(modelPrefab) as GameObject;
			var achievementModel = modelObj.GetComponent<KMenuModel_Achievement>();

			CommTools.SetToChild(modelObj.transform, this.scrollViewTable.transform);
			menuModelList.Add(achievementModel);
		}

		//更新数据
		UpdateComponent();
		scrollViewTable.Reposition();
		scrollView.ResetPosition();
	}

	public override void Open(float blackmask, object sysObj)
	{
		base.Open(blackmask, sysObj);

		UpdateComponent();

		AsInnerMenu();
	}

	public void UpdateComponent()
	{
		List<KAchievementMgr.AchievementData>	achList = KAchievementMgr.Instance.allAchievementList;
		// A stable partition: each entry passing isFinish is swapped left past entries that fail
		// it, and entries within each group keep their order. For example, U F U F becomes F F U
		// U. The manager's list itself is reordered.
		for(int i = 1; i < achList.Count; i ++)
		{
			for(int n = 0; n < i; n ++)
			{
				if(isFinish (achList[i - n]) && !isFinish(achList[i - 1 - n]))
				{
					var temp = achList[i - n];
                    achList[i - n] = achList[i - 1 - n];
                    achList[i - 1 - n] = temp;
				}
			}
		}
		for (int i = 0; i < menuModelList.Count; i ++) 
		{

			menuModelList[i].Init(achList[i]);
		}

		scrollViewTable.Reposition();
		scrollView.ResetPosition();
	}

	public bool isFinish(KAchievementMgr.AchievementData data)
	{

		KMissionMgr.MissionData missionData = data.GetNowMission();
		// An entry passes only when its current mission is finished and finishCount is below 4.
		return missionData.IsFinished () && data.finishCount < 4;
	}

	/// <summary>
	/// 做为嵌入菜单（比如：SystemMenu里面有个AchievementMenu）
	/// </summary>
	public void AsInnerMenu()
	{
		this.frameParent.gameObject.SetActive(false);
		this.closeButtn.gameObject.SetActive(false);
		this.boxCollider.enabled = false;
	}
	
	public void AsNormalMenu()
	{
		this.frameParent.gameObject.SetActive(true);
		this.closeButtn.gameObject.SetActive(true);
		this.boxCollider.enabled = true;
	}
}
