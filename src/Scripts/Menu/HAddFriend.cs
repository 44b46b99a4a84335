/*
 * Drives a find-a-friend dialog. Open shows the player's own prefixed ID and hides both result
 * panels. SearchFriend checks the typed ID and asks the server for that player's info, and the
 * response fills either the found panel or the not-found panel. The response is kept in resultJson
 * and handed to HConfirmAdd when invite is pressed, and the digits after the prefix stay in uid
 * for HConfirmAdd to read back.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;

public class HAddFriend : KMenuBase {
	public UIInput friendid;
	public UILabel myid;
	public UILabel friendname;
	public UISprite friendchar;
	
	public GameObject getinfo;
	public GameObject notgetinfo;
	public GameObject btn_invite;
	public GameObject btn_close;
	public GameObject btn_search;
	
	public TweenScale openfx;

	private JsonData resultJson;

	[HideInInspector]
	public string uid=string.Empty;
	static CommCallbackWithSysObj dh;
	
	public override void Init()
	{
		base.Init();
	
		UIEventListener.Get(btn_invite).onClick = delegate(GameObject go){
			KMenuMgr.Instance.OpenMenu(GameMenu.HConfirmAdd, true, 0.5f, resultJson);
		};
		
		UIEventListener.Get(btn_close).onClick = delegate(GameObject go){
			this.Close();
		};

		UIEventListener.Get(btn_search).onClick = delegate(GameObject go){
			SearchFriend();
		};
		
		int rf = Random.Range(0,4);
		Debug.Log(rf+1);

	}
	
	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		openfx.enabled = true;
		openfx.ResetToBeginning();
		
		myid.text = GetUserID();
		getinfo.SetActive(false);
		notgetinfo.SetActive(false);
		
	}

	/// <summary>
	/// get UID string
	/// </summary>
	/// <returns>
	/// the UID with the "10000" prefix
	/// </returns>
	string GetUserID()
	{
	    // The displayed ID is "10000" followed by the numeric UID, so UID 42 gives "1000042";
	    // SearchFriend strips the same prefix.
	    return "10000"+KNetMgr.Instance.GetUID();
	}
	
	/// <summary>
	/// on search method
	/// </summary>
	public void SearchFriend()
	{
		getinfo.SetActive(false);
		notgetinfo.SetActive(false);
		// Invite is shown again on every search, because an earlier search for the player's own ID
		// may have hidden it.
		btn_invite.SetActive(true);

		int f_uid;
		// Accepts only the prefix plus a rest that parses as an int: "1000042" yields 42, while
		// "10000", "9000042" or "10000abc" go to the not-found panel.
		if(friendid.value.StartsWith("10000")&&friendid.value.Length>5&&int.TryParse(friendid.value.Substring(5), out f_uid)){
		    uid=friendid.value.Substring(5,friendid.value.Length-5);
		    GetFriendInfo(f_uid);
		    // Searching one's own ID still fetches and shows the info, but without the invite
		    // button.
		    if(f_uid==KNetMgr.Instance.GetUID()){
		    	btn_invite.SetActive(false);
		    }
		    Debug.Log(uid);
		}else{
			notgetinfo.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Gets the friend info. 
	/// </summary>
	/// <param name='f_uid'>
	/// the friend's UID
	/// </param>
	private void GetFriendInfo(int f_uid)
	{
		JSONClass param = new JSONClass();
		param["uid"].AsInt = f_uid;
		CommCallbackWithSysObj callback = new CommCallbackWithSysObj((object sysObj)=>{
			resultJson = (LitJson.JsonData)sysObj;
						
			string name = resultJson["friend_name"].GetString();
			int charid = resultJson["char_id"].toInt();
			
			// An empty friend_name in the response marks an unknown UID.
			if(name == string.Empty)
			{
				notgetinfo.SetActive(true);		    
			}
			else
			{
			    friendname.text = name;
			    friendchar.spriteName = GameCore.GetCharIconStringByID(charid);
			    getinfo.SetActive(true);
			}
		});

        CommCallbackWithSysObj failedCallback = new CommCallbackWithSysObj((object sysObj) => 
        {
            
        });
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.GetFriendInfo, param.ToString(), callback, failedCallback);
	}
}
