/*
 * Confirmation dialog for sending a friend request. Open labels it with the friend_name from the
 * lookup response that HAddFriend passes in, and the yes button sends AddFriend with the UID read
 * from HAddFriend's uid field.
 */
using LitJson;
using SimpleJSON;
using UnityEngine;

public class HConfirmAdd : KMenuBase
{
    public UIButton btn_yes;
    public UIButton btn_no;
    public UILabel lab;
    public TweenScale openfx;

    private JsonData data;

    public override void Init()
    {
        base.Init();

        UIEventListener.Get(btn_yes.gameObject).onClick = AddFriend;
        UIEventListener.Get(btn_no.gameObject).onClick = delegate(GameObject go)
        {
            this.Close();
        };
    }

    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);

        openfx.enabled = true;
        openfx.ResetToBeginning();
        
        // A null argument keeps the data from the previous opening.
        if (sysObj != null)
            data = (JsonData)sysObj;

        lab.text = "确认添加好友" + data["friend_name"].GetString();
    }
	
	
	/// <summary>
	/// Sends the add friend request
	/// </summary>
	public void AddFriend(GameObject go)
	{
		HFriend menu = (HFriend)KMenuMgr.Instance.GetMenu(GameMenu.HFriend);
		
		HAddFriend menuadd = (HAddFriend)KMenuMgr.Instance.GetMenu(GameMenu.HAddFriend);
		
		JSONClass param = new JSONClass();
        // uid holds only the digits after the prefix, as set by SearchFriend.
        param["f_uid"].AsInt = int.Parse(menuadd.uid);

        param["uid"].AsInt = KNetMgr.Instance.GetUID();

        CommCallbackWithSysObj callback = new CommCallbackWithSysObj((object sysObj)=>{
				JsonData resultJson = (JsonData)sysObj;
				int state = resultJson["result_code"].toInt();
				//和刷新列表
				if(state == 1 && menu != null)
			    {
				    menu.GetFriendList();
			    }
				// This dialog and the search menu both close whatever result_code comes back; only
				// code 1 refreshes the friend list.
				this.Close();
				if(menuadd != null)
				    menuadd.Close();
            });

        KBackgroundConnectManager.Instance.Connect(KNet.NetAction.AddFriend, param.ToString(), callback,null);
		
	}
}
