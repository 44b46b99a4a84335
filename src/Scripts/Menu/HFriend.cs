/*
 * Shows the player's friends in two switchable tables: a score ranking that includes the player,
 * and a per-friend award list. Init builds the rows up front from the saved FriendCount, with one
 * extra score row for the player, so the tables have their size before the server answers. Open
 * resets the view to its no-friend state and calls GetFriendList. When the reply arrives, a
 * changed count is saved and ResetList rebuilds both tables before DataToScoreList and
 * DataToAwardList fill the rows from friend_list in order. The change-list and delete buttons
 * toggle state held in friliststate and showdel, which Open and ResetDelButton set back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using SimpleJSON;
 
public class HFriend : KMenuBase {
	public GameObject nofriendobj;
	public GameObject hasfriendobj;
	public GameObject netfail;
	
	public UIButton btn_addfri1;
	public UIButton btn_addfri2;
	public UIButton btn_delfri; //删除好友
	public UIButton btn_changelist;
	
	public UILabel changelistlab;
	private const string FRI_1 = "好友收集";
	private const string FRI_2 = "好友排行";
	public UILabel delbtnlab;
	private const string DEL_1 = "删除好友";
	private const string DEL_2 = "返回列表";
	
	private List<KMenuModel_FriendAwardRank> friendawardlist = new List<KMenuModel_FriendAwardRank>();
	private List<KMenuModel_FriendScoreRank> friendscorelist = new List<KMenuModel_FriendScoreRank>();
	
	public UIScrollView scrollView;
	public UIScrollView scrollView2;
	public UITable scoreTable;
	public UITable awardTable;
	
	private int friliststate = 0; //0-排行，1-收集
	/// <summary>
	/// When true, the next delete press shows the delete buttons; when false, it hides them.
	/// </summary>
	private bool showdel = true;
	
	public Transform currencyModelTrans;
	private KMenuModel_CurrencyBar currencyBar;
	public UIButton closeButton;
	public BoxCollider boxCollider;
	
	/// <summary>
	/// The last friend_list array from the server; the Data-to-list methods index it by row.
	/// </summary>
	private JsonData friendlistdata;
	/// <summary>
	/// The number of friends the rows are built for; there is always one more score row than this.
	/// </summary>
	private int friendcount;
	
	public override void Init() {
		base.Init();
		UIEventListener.Get(btn_addfri1.gameObject).onClick = go => {
			KMenuMgr.Instance.OpenMenu(GameMenu.HAddFriend, true, 0.5f, null);
		};
		UIEventListener.Get(btn_addfri2.gameObject).onClick = go => {
			KMenuMgr.Instance.OpenMenu(GameMenu.HAddFriend, true, 0.5f, null);
		};
		// Swaps which table is visible, and the button label names the table the next press will
		// show.
		UIEventListener.Get(btn_changelist.gameObject).onClick = go => {
			if(friliststate == 0) {
				scoreTable.gameObject.SetActive(false);
				awardTable.gameObject.SetActive(true);
				changelistlab.text = FRI_2;
				friliststate = 1;
			} else {
				scoreTable.gameObject.SetActive(true);
				awardTable.gameObject.SetActive(false);
				changelistlab.text = FRI_1;
				friliststate = 0;
			}
		};
		UIEventListener.Get(btn_delfri.gameObject).onClick = go => {
			// While showing, the player's own score row (isme) keeps its delete button hidden;
			// while hiding, the condition holds for every row, so all of them are hidden.
			for(int i = 0; i < friendscorelist.Count; i++) {
				if(!showdel || !friendscorelist[i].isme) {
					friendscorelist[i].delfri.gameObject.SetActive(showdel);
				}
			}
			for(int i = 0; i < friendawardlist.Count; i++) {
				friendawardlist[i].btn_del.gameObject.SetActive(showdel);
			}
			if(showdel) {
				showdel = false;
				delbtnlab.text = DEL_2;
			} else {
				showdel = true;
				delbtnlab.text = DEL_1;
			}
		};
		
		// Instantiates the currency bar under currencyModelTrans at z -550 and keeps its component
		// so Open can refresh it.
		string modelPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
		GameObject modelPrefab = CommTools.CreatePrefabFromResources(modelPath);
		CommTools.SetToChild(modelPrefab.transform, currencyModelTrans);
		CommTools.ResetTransformZ(modelPrefab.transform, -550);
		currencyBar = modelPrefab.GetComponent<KMenuModel_CurrencyBar>();
		
		friendcount = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.FriendCount);
		modelPath = "Prefab/MenuModel/MenuModel_FriendScoreRank";
		UnityEngine.Object modelFriScorePref = Resources.Load(modelPath);
		// friendcount + 1 score rows: one per friend plus one for the player.
		for(int i = 0; i < friendcount + 1; i++) {
			GameObject friScore = (GameObject)GameObject.Instantiate(modelFriScorePref);
			friendscorelist.Add(friScore.GetComponent<KMenuModel_FriendScoreRank>());
			CommTools.SetToChild(friScore.transform, scoreTable.transform);
			CommTools.ResetTransformZ(friScore.transform, -10);
		}
		modelPath = "Prefab/MenuModel/MenuModel_FriendAwardRank";
		UnityEngine.Object modelFriAwardPref = Resources.Load(modelPath);
		for(int i = 0; i < friendcount; i++) {
			GameObject friAward = (GameObject)GameObject.Instantiate(modelFriAwardPref);
			friendawardlist.Add(friAward.GetComponent<KMenuModel_FriendAwardRank>());
			CommTools.SetToChild(friAward.transform, awardTable.transform);
			CommTools.ResetTransformZ(friAward.transform, -10);
		}
	}
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		currencyBar.InitByData();
		
		// Show the no-friend panel and hide every delete button until commCallback or commError
		// replaces this view.
		nofriendobj.SetActive(true);
		hasfriendobj.SetActive(false);
		netfail.SetActive(false);
		scoreTable.gameObject.SetActive(true);
		awardTable.gameObject.SetActive(false);
		for(int i = 0; i < friendscorelist.Count; i++) {
			friendscorelist[i].delfri.gameObject.SetActive(false);
		}
		for(int i = 0; i < friendawardlist.Count; i++) {
			friendawardlist[i].btn_del.gameObject.SetActive(false);
		}
		GetFriendList();
		changelistlab.text = FRI_1;
		friliststate = 0;
		delbtnlab.text = DEL_1;
		showdel = true;
	}
	
	public void AsInnerMenu() { //当做内嵌菜单时，隐藏返回按钮
		closeButton.gameObject.SetActive(false);
		boxCollider.enabled = false;
	}
	
	public void GetFriendList() {
		JSONClass body = new JSONClass();
		// The request body is a JSON object that holds only the player's uid.
		body["uid"].AsInt = KNetMgr.Instance.GetUID();
		CommCallbackWithSysObj commCallback = delegate(object sysObj) {
			netfail.SetActive(false);
			friendlistdata = ((JsonData)sysObj)["friend_list"];
			if(friendlistdata.Count > 0) {
				nofriendobj.SetActive(false);
				hasfriendobj.SetActive(true);
			} else {
				nofriendobj.SetActive(true);
				hasfriendobj.SetActive(false);
			}
			
			// Rows are rebuilt only when the count changed; ResetList must run before the fills
			// below, because they index the row lists up to friendcount.
			if(friendlistdata.Count != friendcount) {
				friendcount = friendlistdata.Count;
				GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.FriendCount, friendlistdata.Count);
				GameAttrDataMgr.Instance.LazyForceSaveData();
				ResetList(); //有改变再重置
			}
			
			DataToScoreList();
			DataToAwardList();
		};
		// On failure only the network-failure panel is shown; friendlistdata and the rows keep
		// their earlier content.
		CommCallbackWithSysObj commError = delegate(object obj) {
		   	nofriendobj.SetActive(false);
			hasfriendobj.SetActive(false);
			netfail.SetActive(true);
		};
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.GetFriendList, body.ToString(), commCallback, commError);
		
	}
	
	/// <summary>
	/// Appends count extra score rows to the score table, built the same way Init builds them.
	/// </summary>
	private void AddScoreList(int count) {
		string modelPath = "Prefab/MenuModel/MenuModel_FriendScoreRank";
		UnityEngine.Object modelFriScorePref = Resources.Load(modelPath);
		for(int i = 0; i < count; i++) {
			GameObject friScore = (GameObject)GameObject.Instantiate(modelFriScorePref);
			friendscorelist.Add(friScore.GetComponent<KMenuModel_FriendScoreRank>());
			CommTools.SetToChild(friScore.transform, scoreTable.transform);
			CommTools.ResetTransformZ(friScore.transform, -10);
		}
	}
	
	private void AddAwardList(int count) {
		string modelPath = "Prefab/MenuModel/MenuModel_FriendAwardRank";
		UnityEngine.Object modelFriAwardPref = Resources.Load(modelPath);
		for(int i = 0; i < count; i++) {
			GameObject friAward = (GameObject)GameObject.Instantiate(modelFriAwardPref);
			friendawardlist.Add(friAward.GetComponent<KMenuModel_FriendAwardRank>());
			CommTools.SetToChild(friAward.transform, awardTable.transform);
			CommTools.ResetTransformZ(friAward.transform, -10);
		}
	}
	
	/// <summary>
	/// Merges the player into the friends by highscore. Walking the rows, the player takes the
	/// first row whose friend has a strictly lower highscore, and every later row takes friend i-1.
	/// Friends at 500 and 300 with a player score of 400 give rows 500, player, 300. A score of 600
	/// puts the player first. A score of 100 reaches i == friendcount and puts the player last. The
	/// order is right only when friend_list arrives in descending order, and with no friends
	/// nothing is filled.
	/// </summary>
	private void DataToScoreList() {
		bool replaced = false;
		int myHighScore = KNetMgr.Instance.GetServerHighScore();
		if(friendcount > 0) {
			for(int i = 0; i < friendcount + 1; i++) {
				if(!replaced) {
					if(i == friendcount) {
						friendscorelist[i].Init(i);
						replaced = true;
						break;
					} else if(myHighScore > friendlistdata[i]["highscore"].toInt()) {
						friendscorelist[i].Init(i);
						replaced = true;
					} else {
						friendscorelist[i].Init(friendlistdata[i], i);
					}
				} else {
					friendscorelist[i].Init(friendlistdata[i -1], i);
				}
			}
		}
	}
	private void DataToAwardList() {
		// Award rows map one to one onto friend_list entries.
		for(int i = 0; i < friendcount; i++) {
			friendawardlist[i].Init(friendlistdata[i], i);
		}
	}
	
	private void ResetList() {
		for(int i = 0; i < friendscorelist.Count; i++) {
			// Detach before Destroy, which takes effect only at the end of the frame, so that when
			// the tables reposition they lay out only the new rows.
			friendscorelist[i].transform.parent = null;
			GameObject.Destroy(friendscorelist[i].gameObject);
		}
		for(int i = 0; i < friendawardlist.Count; i++) {
			friendawardlist[i].transform.parent = null;
			GameObject.Destroy(friendawardlist[i].gameObject);
		}
		friendscorelist.Clear();
		friendawardlist.Clear();
		
		string modelPath = "Prefab/MenuModel/MenuModel_FriendScoreRank";
		UnityEngine.Object modelFriScorePref = Resources.Load(modelPath);
		for(int i = 0; i < friendcount + 1; i++) {
			GameObject friScore = (GameObject)GameObject.Instantiate(modelFriScorePref);
			friendscorelist.Add(friScore.GetComponent<KMenuModel_FriendScoreRank>());
			CommTools.SetToChild(friScore.transform, scoreTable.transform);
			CommTools.ResetTransformZ(friScore.transform, -10);
		}
		modelPath = "Prefab/MenuModel/MenuModel_FriendAwardRank";
		UnityEngine.Object modelFriAwardPref = Resources.Load(modelPath);
		for(int i = 0; i < friendcount; i++) {
			GameObject friAward = (GameObject)GameObject.Instantiate(modelFriAwardPref);
			friendawardlist.Add(friAward.GetComponent<KMenuModel_FriendAwardRank>());
			CommTools.SetToChild(friAward.transform, awardTable.transform);
			CommTools.ResetTransformZ(friAward.transform, -10);
		}
		// Ask both tables to lay out the new rows, and scroll both views back to their start.
		awardTable.repositionNow = true;
		scoreTable.repositionNow = true;
		scrollView.ResetPosition();
		scrollView2.ResetPosition();
	}
	
	public void ResetDelButton() {
		// This resets only the toggle and its label, so the next delete press shows the buttons
		// again.
		showdel = true;
		delbtnlab.text = DEL_1;
	}
}
