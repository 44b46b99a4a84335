/*
 * Registration dialog that lets the player type or randomise a nickname, checks it, and sends it
 * to the server with the selected character id and the local high score. Init wires the two
 * buttons, and Open replays the open tween and pre-fills a random name. ConnectToRegister blocks
 * double submission with inConnect, which both callbacks reset while also closing the connecting
 * indicator. Success with a positive uid stores the user info and registration records; a network
 * failure still saves the name locally; both paths close the menu.
 */
using System;
using UnityEngine;

public class KRegisterMenu : KMenuBase
{
    /// <summary>
    /// Accepts 1 to 4 characters, each a CJK ideograph from 一 to 龥, a digit or an ASCII letter; for
    /// example "ab12" matches, while "abcde" and "" do not.
    /// </summary>
    public const string REGEX_NICK_NAME = "^([一-龥]|[0-9]|[a-zA-Z]){1,4}$";
    public UIInput input;
    public UIButton confirmButton;
    public UIButton randomNameButton;
    /// <summary>
    /// True while a registration request is pending; ConnectToRegister returns at once while it is
    /// set.
    /// </summary>
    bool inConnect;
    public TweenScale openfx;

    public override void Init()
    {
        base.Init();
        InitCloseButton();
        //确认按钮
        UIEventListener.Get(confirmButton.gameObject).onClick = ConnectToRegister;
        //随机昵称按钮
        UIEventListener.Get(randomNameButton.gameObject).onClick = delegate(GameObject go)
        {
            input.value = KPlayerNameMgr.Instance.GetRandomName();
        };
    }
    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);
        openfx.enabled = true;
        // ResetToBeginning restarts the scale tween, so the open effect plays on every open and
        // not only the first.
        openfx.ResetToBeginning();
        input.defaultText = "点此输入名字";

        input.value = KPlayerNameMgr.Instance.GetRandomName();
    }
    private void ConnectToRegister(GameObject go)
    {
        if (inConnect)
        {
            return;
        }
        String name = input.value;
        bool match = System.Text.RegularExpressions.Regex.IsMatch(name, REGEX_NICK_NAME);
        // The single string "0" passes the pattern but is rejected here explicitly.
        if (!match || name.Equals("0"))
        {
            KHintMenu.HintData hintdata = new KHintMenu.HintData();
            hintdata.buttonText = "知道了";
            hintdata.hintText = "请输入有效的名字(1~4个文字)";
            KMenuMgr.Instance.OpenMenu(GameMenu.HintMenu, true, 0.5f, hintdata);
            return;
        }

        // The connecting indicator opens before the request and is closed by whichever callback
        // runs.
        GameCore.Instance.connectingModel.Open();
        if (!string.IsNullOrEmpty(name))
        {
            inConnect = true;
            SimpleJSON.JSONClass reqJSONClass = new SimpleJSON.JSONClass();
            reqJSONClass["name"] = name;
            reqJSONClass["char_id"].AsInt = KPlayerCharMgr.Instance.GetNowSelectCharID();
            reqJSONClass["high_score"].AsInt = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.SelfHistoryHighScore);


			CommCallbackWithSysObj successCommcallback = new CommCallbackWithSysObj(delegate(System.Object sysObj)
            {
                
                LitJson.JsonData registerResultJsonData = (LitJson.JsonData)sysObj;
                // A uid of 0 or below means no account was created, and the "account already
                // exists" hint is shown instead.
                int uid = registerResultJsonData["create_uid"].toInt();
                if (uid > 0)
                {

                    string nameStr = registerResultJsonData["name"].GetString();

                    int usernumber = 0;
                    KNetMgr.Instance.InitUserInfo(uid, nameStr, usernumber);
                    GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.RegisterSuccess, 1);
                    GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.RegisterName, nameStr);
                    GameAttrDataMgr.Instance.LazyForceSaveData();
                    Close();
                    if (registerResultJsonData.Contains("temp_self_rank_player_list"))
                    {
                        KNetMgr.Instance.LoadTempRankData(registerResultJsonData);
                    }
                    // If the result screen is showing, it is asked to fetch its high-score data
                    // again.
                    KMenuRunningResult resultMenu = (KMenuRunningResult)KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
                    if (resultMenu != null && resultMenu.gameObject.activeSelf)
                    {
                        resultMenu.GetHighScoreNetData();
                    }
                }
                else
                {
                    KHintMenu.HintData hintdata = new KHintMenu.HintData();
                    hintdata.buttonText = "知道了";
                    hintdata.hintText = "您的帐号已经有了，请关闭游戏重新进入！";
                    KMenuMgr.Instance.OpenMenu(GameMenu.HintMenu, true, 0.5f, hintdata);
                }
                inConnect = false;
                GameCore.Instance.connectingModel.Close();

            });
            CommCallbackWithSysObj failCommcallback = new CommCallbackWithSysObj(delegate(System.Object sysObj)
            {
                
                // On failure the name is still recorded, capped at 4 characters.
                if (name.Length > 4)
                {
                    name = name.Substring(0, 4);
                }
                GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.RegisterName, name);
                GameAttrDataMgr.Instance.LazyForceSaveData();
                Close();
                Debug.LogWarning("cannot connect server, save name!");
                inConnect = false;
                GameCore.Instance.connectingModel.Close();
            });
            Debug.Log("Submit Name to Register");
            // The request body is the JSON object as text, with the fields name, char_id and
            // high_score.
            KBackgroundConnectManager.Instance.Connect(KNet.NetAction.RegisterInfo, reqJSONClass.ToString(), successCommcallback, failCommcallback);

        }
        else
        {
            KHintMenu.HintData hintdata = new KHintMenu.HintData();
            hintdata.buttonText = "知道了";
            hintdata.hintText = "请输入有效的名字(1~4个文字)";
            KMenuMgr.Instance.OpenMenu(GameMenu.HintMenu, true, 0.5f, hintdata);
        }
    }

    /// <summary>
    /// Trims the input to its first 4 characters, so "abcdef" becomes "abcd"; it does not apply the
    /// pattern check.
    /// </summary>
    public void OnSubmitCallback(object sysObj)
    {
        //不同种类的字符不同个数，超过总数需要截取
        string values = input.value;
        if (values.Length > 4)
        {
            values = values.Substring(0, 4);
        }
        input.value = values;
    }
}
