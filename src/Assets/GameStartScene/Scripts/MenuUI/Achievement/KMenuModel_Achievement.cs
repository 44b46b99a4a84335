/*
 * Fills one achievement row from an AchievementData. Init reads the current mission and picks a
 * trophy sprite from the finish count. It shows the take button only when that mission is finished
 * and finishCount is below 4, then writes the title, description, three completion markers, a
 * percent label, the bar fill and the gold reward. The click handler checks again at click time
 * and passes the claim to KAchievementMgr.
 */
using UnityEngine;

public class KMenuModel_Achievement : MonoBehaviour
{
   


    public UISprite bigIconSpr;

    ///以下的变量都是public为了让AchievementModel自动生成子物体
    /// <summary>
    /// 任务名
    /// </summary>
	public UILabel titleLabel;
    /// <summary>
    /// 任务描述
    /// </summary>
    public UILabel detailLabel;

    public GameObject completeLevel_0;
    public GameObject completeLevel_1;
    public GameObject completeLevel_2;

    public UISprite progressBarFillSpr;
    public UILabel progressLabel;
    //获取金币和任务奖励相关
    public UILabel getGoldLabel;
    public UIButton takeButton;

    public void Init(KAchievementMgr.AchievementData achievementData) {
        KMissionMgr.MissionData nowMission = achievementData.GetNowMission();
        //绑定任务领取按钮点击事件
        UIEventListener.Get(takeButton.gameObject).onClick = delegate(GameObject go){
            // The mission is read again here rather than reusing nowMission, so the check uses the
            // data as it is when clicked, which may have moved on since Init ran.
            KMissionMgr.MissionData temp = achievementData.GetNowMission();
            if (temp.IsFinished() && achievementData.finishCount <4)
                KAchievementMgr.Instance.NotifyTakeAward(achievementData);
            else Debug.Log("cant take");
        };

        // finishCount 0 gives jiangbei_02 and 1 gives jiangbei_03; any other value, including 2, 3
        // or a negative one, falls to jiangbei_01.
        switch (achievementData.finishCount)
        {
            case 0:
                bigIconSpr.spriteName = "jiangbei_02";
                break;
            case 1:
                bigIconSpr.spriteName = "jiangbei_03";
                break;
            default:
                bigIconSpr.spriteName = "jiangbei_01";
                break;
        }

        if (nowMission.IsFinished() && achievementData.finishCount < 4)
        {
            takeButton.gameObject.SetActive(true);
        }
        else
        {
            takeButton.gameObject.SetActive(false);
        }

        titleLabel.text = nowMission.title;
        detailLabel.text = nowMission.GetMissionDescription();

        //设置任务完成指示标志
        GameObject[] allLevelIndicationObjs = new GameObject[] {completeLevel_0,completeLevel_1,completeLevel_2 };
        // Marker i is shown when finishCount > i. For example, finishCount 2 shows markers 0 and 1
        // and hides 2, and any count of 3 or more shows all three.
        for (int i = 0; i < allLevelIndicationObjs.Length; i++) {
            if (achievementData.finishCount > i)
            {
                allLevelIndicationObjs[i].gameObject.SetActive(true);
            }
            else {
                allLevelIndicationObjs[i].gameObject.SetActive(false);
            }

        }

		// Example: doCount 3 of a max of 4 gives 75, shown as "75%"; F0 rounds to a whole number.
		// This is float division, so a max of 0 yields Infinity or NaN text rather than an
		// exception.
		float pro = 100 * ((float)nowMission.doCount/ (float)nowMission.GetMaxCount());
		progressLabel.text = string.Empty + pro.ToString ("F0") + "%";
        //每次显示都会破坏sliceSetting了！
        float finish = (float)nowMission.doCount / (float)nowMission.GetMaxCount();
        progressBarFillSpr.fillAmount = finish;
        progressBarFillSpr.height = 34;
        getGoldLabel.text = string.Empty + nowMission.getValue;
    }
}
