/*
 * Shows a leaderboard of up to ten rows and switches between the player's own ranking list and the
 * top list. Init builds ten reusable row objects under the table once. Open hides the rows, resets
 * to the self list and, unless a request is pending or sysObj is given, asks the server for ranks.
 * Both network callbacks clear inConnect and call UpdateComponent, which picks a list, fills the
 * rows and scrolls toward the player's row. The static tempSelfRankData is shared by all instances
 * and can replace the server's self list.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class KHighScoreMenu : KMenuBase {
    public bool innerChangeListButton;

	/// <summary>
	/// Because this is static, a self-rank list set elsewhere outlives any one menu.
	/// UpdateComponent prefers it over the server list when it ranks the player higher.
	/// </summary>
	public static JsonData tempSelfRankData=null;
	public UIButton closeButton;
	public BoxCollider boxCollider;
	public UIButton changeListButton;
	public UIScrollView scrollView;
	public UITable scrollViewTable;
	public GameObject netfail;
	
	
	[HideInInspector]
	public JsonData top10JsonData;
	[HideInInspector]
	public JsonData selfJsonData;

	/// <summary>
	/// Set true just before the request is sent and back to false in either callback, so reopening
	/// while a request is pending sends no second request.
	/// </summary>
	bool inConnect=false;
	List<KMenuModel_HighScoreRank> highScoreModelList = new List<KMenuModel_HighScoreRank>();
	/// <summary>
	/// 0 shows the self list and 1 shows the top list. The change-list button flips it, and Open
	/// resets it to 0.
	/// </summary>
	int listState=0;
	
	public override void Init() {
		base.Init();
		InitCloseButton();	
		
		string rankPrefabPath = "Prefab/MenuModel/MenuModel_HighScoreRank";
		Object prefabObj = Resources.Load(rankPrefabPath);
		
		if(innerChangeListButton)
		{
			CommTools.SetToChild(changeListButton.transform, scrollViewTable.transform);
		}
		// Exactly ten rows are made, so UpdateComponent shows at most the first ten entries of
		// whichever list it picks.
		for (int i = 0 ; i < 10 ; i ++ ) {
			GameObject instanceGO = Instantiate(prefabObj) as GameObject;
			highScoreModelList.Add(instanceGO.GetComponent<KMenuModel_HighScoreRank>());
			
			CommTools.SetToChild(instanceGO.transform, scrollViewTable.transform);
			CommTools.ResetTransformZ(instanceGO.transform, -10);
		}

		UIEventListener.Get(changeListButton.gameObject).onClick = (GameObject go) =>
		{
			if (listState == 0)
			{
				listState = 1; 
				changeListButton.GetComponentInChildren<UILabel>().text = "切换自己排名";
			}
			else
			{
				listState = 0; 
				changeListButton.GetComponentInChildren<UILabel>().text = "切换前10名大神";
			}
			UpdateComponent();
		};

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
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		
		HideAll();
		listState=0;
		changeListButton.GetComponentInChildren<UILabel>(true).text = "切换前10名大神";

		if(inConnect == false&& sysObj==null)
		{
			
			ConnectGetData();
		}
		AsNormalMenu();
	}
	
	public void ConnectGetData()
	{
		SimpleJSON.JSONClass data = new SimpleJSON.JSONClass();
		data["uid"].AsInt       = KNetMgr.Instance.GetUID();
		
		CommCallbackWithSysObj normalCallback = 
			new CommCallbackWithSysObj( (object sysObj)=>
			                        {
				LitJson.JsonData jsonData = sysObj as LitJson.JsonData;
				
				inConnect=false;
								
				netfail.SetActive(false);
				scrollView.gameObject.SetActive(true);
				
				top10JsonData = jsonData["top_player_list"];
				
				selfJsonData = jsonData["self_rank_player_list"];
				UpdateComponent();
				
			});
		CommCallbackWithSysObj failCallback  = 
			new CommCallbackWithSysObj( (object sysObj)=>
			                        {inConnect=false;
				
				               // On failure the previously received lists are kept, but the scroll
				               // view is hidden and the fail notice is shown.
				               netfail.SetActive(true);
				scrollView.gameObject.SetActive(false);
				
				UpdateComponent();
			});
		inConnect=true;
		KBackgroundConnectManager.Instance.Connect(
			KNet.NetAction.GetHighScoreRank, 
			data.ToString(), 
			normalCallback,failCallback);
	}
	
	void UpdateComponent() {
		
		HideAll();
		
		Transform shouldShowTransform = null;
		// Until both lists have arrived, every row stays hidden and only the table layout and
		// scroll position are reset.
		if (selfJsonData != null && top10JsonData!= null) {
			
			JsonData showData = selfJsonData;
			
			if(listState==0)
			{
				showData = selfJsonData;
				if(tempSelfRankData!=null)
				{
					int selfuidRank = -1;
					
					for (int i = 0 ; i < selfJsonData.Count ; i ++ ) {
						if (KNetMgr.Instance.GetUID() == selfJsonData[i]["uid"].toInt()) {
							selfuidRank = selfJsonData[i]["rank"].toInt();
							break;
						}
					}
					
					int tempselfuidRank = -1;
					
					for (int i = 0 ; i < tempSelfRankData.Count ; i ++ ) {
						if (KNetMgr.Instance.GetUID() == tempSelfRankData[i]["uid"].toInt()) {
							tempselfuidRank = tempSelfRankData[i]["rank"].toInt();
							break;
						}
					}
					
					// The cached list wins only when it contains the player and the server list
					// either lacks them or ranks them lower. For example, server rank 15 with
					// cached rank 12 shows the cached list, while server rank 10 with cached rank
					// 12 keeps the server list.
					if(tempselfuidRank!=-1)
					{
					if(tempselfuidRank<selfuidRank||selfuidRank==-1)
					{
						showData=tempSelfRankData;
					}
					}


				}
			
			
			
			}
			else
				showData = top10JsonData;
			
			for (int i = 0 ; i < showData.Count ; i ++ ) {
				if (i < highScoreModelList.Count) {
					highScoreModelList[i].Init(showData[i], i);
					highScoreModelList[i].gameObject.SetActive(true);
					
					if (showData[i]["uid"].toInt() == KNetMgr.Instance.GetUID()) {
						shouldShowTransform = highScoreModelList[i].gameObject.transform;
					}
				}
			}
		}
		scrollViewTable.Reposition();
		scrollView.ResetPosition();
		
		if (shouldShowTransform != null) {
			// The view is shifted by minus half of the player's row local y. RestrictWithinBounds
			// then clamps it so the content stays inside the scroll view's bounds.
			Vector3 dragAmount = new Vector3(0,-(shouldShowTransform.localPosition.y / 2),0);
			scrollView.MoveRelative(dragAmount);
			scrollView.RestrictWithinBounds(true);
		}
	}
	
	void HideAll() {
		for (int i = 0 ; i < highScoreModelList.Count ; i ++ ) {
			highScoreModelList[i].gameObject.SetActive(false);
		}
	}
	
}
