/*
 * Confirmation dialog for removing a friend. Open takes a friend entry that carries "name" and
 * "uid", and the yes button sends a RemoveFriend request for that uid.
 */
using LitJson;
using SimpleJSON;
using UnityEngine;

public class HConfirmDel : KMenuBase
{
    public UIButton btn_yes;
    public UIButton btn_no;
    public UILabel lab;
    public TweenScale openfx;

    private JsonData data;

    public override void Init()
    {
        base.Init();

        UIEventListener.Get(btn_yes.gameObject).onClick = DeleteFriend;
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

        if (sysObj != null)
            data = (JsonData)sysObj;

        lab.text ="确认删除好友" + data["name"].GetString();
    }
	
	static CommCallbackWithSysObj dp;
	private void DeleteFriend(GameObject go)
	{
		JSONClass param = new JSONClass();
        param["uid"].AsInt = KNetMgr.Instance.GetUID();
        param["f_uid"].AsInt = data["uid"].toInt();

		CommCallbackWithSysObj callback = new CommCallbackWithSysObj((object sysObj)=>{

        JsonData resultJson = (JsonData)sysObj;
		
		int state = resultJson["result_code"].toInt();
		
		// Any positive result_code counts as success and makes the friend menu reload its list and
		// reset its delete button.
		if(state > 0)
		{
		    HFriend menu = (HFriend)KMenuMgr.Instance.GetMenu(GameMenu.HFriend);

            if(menu!=null){
			    menu.GetFriendList();
			    menu.ResetDelButton();
            }

		}
		});
        KBackgroundConnectManager.Instance.Connect(KNet.NetAction.RemoveFriend, param.ToString(), callback, null);
        // The dialog closes right after sending, without waiting for the response; the callback
        // does the refresh later.
        this.Close();
	}
}
