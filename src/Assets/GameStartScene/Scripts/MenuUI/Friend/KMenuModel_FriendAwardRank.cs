/*
 * Shows one friend row in the level-award list: name, icon, alternating background, and progress
 * toward the current one of four reward tiers. Init reads the friend's JSON, picks the tier from
 * last_level, and swaps the progress bar for the claim button once progress reaches 1. Claiming
 * sends the player's uid and the friend's uid to the server. On result_code 1 the callback credits
 * the tier's reward locally, moves to the next tier, saves, redraws all currency bars and redraws
 * the progress. The delete button opens a confirm menu as an overlay, carrying this row's JSON.
 */
using UnityEngine;
public class KMenuModel_FriendAwardRank : MonoBehaviour {
    public UISprite charIcon;
    public UISprite bg;
    public UILabel lab_name;
    public UILabel lab_pro;
    public GameObject proObj;
    public UIProgressBar probar;
    public GameObject award0;
    public GameObject award1;
    public GameObject award2;
    public GameObject award3;

    public UIButton btn_lead;
    public UIButton btn_del;

     
    /// <summary>
    /// Friend record used by the claim request.
    /// </summary>
    LitJson.JsonData data;
    int last_level;
    int level;
    int last_match;
    int match;
    int awardlevel;
    /// <summary>
    /// Even rows use the first colour and odd rows the second.
    /// </summary>
    Color bgcolor1 = CommTools.ConvertColor(178, 203, 221, 0.8f);
    Color bgcolor2 = CommTools.ConvertColor(212, 227, 238, 0.8f);



    public void Init(LitJson.JsonData data,int index) {

        // Starts in the in-progress state; the progress check below may switch it.
        btn_lead.gameObject.SetActive(false);
        proObj.SetActive(true);

        this.data = data;
        //设置颜色
        if (index % 2 == 0)
        {
            bg.color = bgcolor1;
        }
        else  bg.color = bgcolor2;


        lab_name.text = data["name"].GetString();
        //设置头像
        charIcon.spriteName = GameCore.GetCharIconStringByID(data["char_id"].toInt());


        // The handlers are set again on every Init; the delete handler keeps the data passed to
        // this call.
        UIEventListener.Get(btn_lead.gameObject).onClick = GetLevelAward;
        UIEventListener.Get(btn_del.gameObject).onClick = delegate(GameObject go)
        {
            KMenuMgr.Instance.OpenMenu(GameMenu.HConfirmDel, true, 0.5f, data);
        };

        //领取第几阶段的奖励
        if (data.Contains("last_level"))
            last_level = data["last_level"].toInt();
        // A missing key leaves that field unchanged (0 on a new component).
        if (data.Contains("level"))
            level = data["level"].toInt();

        if (data.Contains("last_match"))
            last_match = data["last_match"].toInt();
        if (data.Contains("match"))
            match = data["match"].toInt();
        //显示进度

        if (last_level < 4)
        {
            // Tier from last_level: below 4 is tier 0, 4 to 8 is tier 1, 9 to 13 is tier 2, and 14
            // or more is tier 3. For example, last_level 6 gives tier 1.
            awardlevel = 0;
        }
        else if (last_level < 9)
        {
            awardlevel = 1;
        }
        else if (last_level < 14)
            awardlevel = 2;
        else awardlevel = 3;

        float probarvalue = ShowProgress(awardlevel);
        probar.value = probarvalue;
        // A full bar replaces the progress view with the claim button.
        if (probarvalue >= 1f)
        {
            btn_lead.gameObject.SetActive(true);
            proObj.SetActive(false);

        }
    }

    void GetLevelAward(GameObject go)
    {


        // Request body: the player's uid, plus the friend's uid as f_uid.
        SimpleJSON.JSONClass jsonCls = new SimpleJSON.JSONClass();
        jsonCls["uid"].AsInt = KNetMgr.Instance.GetUID();
        jsonCls["f_uid"].AsInt = data["uid"].toInt();

        CommCallbackWithSysObj callback = new CommCallbackWithSysObj(delegate(object sysObj)
        {
            LitJson.JsonData jsonData = (LitJson.JsonData)sysObj;
            int getCodeResult = jsonData["result_code"].toInt();

            int ownGold = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
            int ownGoldnew;
            int ownCoin = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
            int ownCoinnew;
            
            float progress=0;
            // Only result_code 1 changes anything; any other code leaves the row as it was.
            if (getCodeResult == 1)
            {
                // Tiers 0 to 2 add 3, 5 and 8 gold and each moves on to the next tier. Tier 3 adds
                // 500 coins, stays at tier 3 and is redrawn with its count forced to zero.
                switch (awardlevel)
                {
                    case 0:
                        ownGoldnew = ownGold + 3;
                        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, ownGoldnew);
                        awardlevel++;
                        progress = ShowProgress(awardlevel);
                        break;
                    case 1:
                        ownGoldnew = ownGold + 5;
                        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, ownGoldnew);
                        awardlevel++;
                        progress = ShowProgress(awardlevel);
                        break;
                    case 2:
                        ownGoldnew = ownGold + 8;
                        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, ownGoldnew);
                        awardlevel++;
                        progress = ShowProgress(awardlevel);
                        break;
                    case 3:
                        ownCoinnew = ownCoin + 500;
                        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin, ownCoinnew);
                        progress = ShowProgress(awardlevel,1);
                        break;
                }

                // Saves, then every registered currency bar redraws from the new balances.
                GameAttrDataMgr.Instance.LazyForceSaveData();
                KMenuModel_CurrencyBar.UpdateAllCurrencyBar();

                btn_lead.gameObject.SetActive(false);
                proObj.SetActive(true);
                probar.value = progress;
                if (progress >= 1f)
                {
                    btn_lead.gameObject.SetActive(true);
                    proObj.SetActive(false);

                }
            }
        });

        KBackgroundConnectManager.Instance.Connect(KNet.NetAction.GetLevelAward, jsonCls.ToString(), callback, null);
    }


    /// <summary>
    /// Lights the tier's reward icon, sets the label and returns a fill from 0 to 1. Tiers 0 to 2
    /// measure level+1 against 5, 10 or 15; for example, level 6 in tier 1 gives 7/10 = 0.7. Tier 3
    /// counts matches since last_match, capped at 50, or zero when state is above 0.
    /// </summary>
    float ShowProgress(int awardlevel,int state=0)
    {

        switch (awardlevel)
        {
            case 0:
                ShowAward(0);
                lab_pro.text = (level+1)+"/5 等级";
                return (level+1) / 5f;
            case 1:
                ShowAward(1);
                lab_pro.text = (level+1) + "/10 等级";
                return (level+1) / 10f;
            case 2:
                ShowAward(2);
                lab_pro.text = (level+1) + "/15 等级";
                return (level+1) / 15f;
            case 3:
                ShowAward(3);
                int matchCount = match - last_match;
                if (matchCount > 50)
                {
                    matchCount = 50;
                }
                if (state > 0)
                {
                    matchCount = 0;
                }
                lab_pro.text = matchCount + "/50局";
                return matchCount / 50f;
            // Any other tier returns 0.5 and leaves the icons and label untouched.
            default:
                return 0.5f;
        }
    }


    /// <summary>
    /// Hides all four icons, then shows the one for id; an id outside 0 to 3 leaves all four
    /// hidden.
    /// </summary>
    void ShowAward(int id)
    {
        award0.SetActive(false);
        award1.SetActive(false);
        award2.SetActive(false);
        award3.SetActive(false);
        switch (id)
        {
            case 0:
                award0.SetActive(true);
                break;
            case 1:
                award1.SetActive(true);
                break;
            case 2:
                award2.SetActive(true);
                break;
            case 3:
                award3.SetActive(true);
                break;
        }

    }
}
