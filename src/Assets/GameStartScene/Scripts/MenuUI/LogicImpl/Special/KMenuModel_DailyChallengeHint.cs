/*
 * Shows the daily-challenge panel from saved quest state: which day's reward marker is lit, the
 * coin reward on offer, and either today's word with the letters eaten so far or a hint for
 * tomorrow once today is done. Init reads all of this once, and Update only refreshes the
 * remaining-time label each frame.
 */
using UnityEngine;

public class KMenuModel_DailyChallengeHint : MonoBehaviour {

    public GameObject getCoinCompsParent;
    //用于指示已经获取的奖励
    public GameObject day1_AwardSpr;
    public GameObject day2_AwardSpr;
    public GameObject day3_AwardSpr;
    public GameObject day4_AwardSpr;
    public GameObject day5_AwardSpr;


    //今日完成后显示
    public GameObject todayHint;
    public GameObject tomorrowHint;

    public UILabel todayGetWordLabel;
    public UILabel todayGetWord_Fill_Label;


    public UILabel getCoinLabel;

    public UILabel todayLeftTimeLabel;


    /// <summary>
    /// Set in Init from the saved success flag, where 1 means done.
    /// </summary>
    bool todayFinish;




    public void Init() {
        todayFinish = (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayIsSuccess) == 1);

        int continuousCount = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_ContinuousFinish);

        // Markers for days 1 to 5; the day index is capped at 4 below.
        GameObject[] day = new GameObject[] { day1_AwardSpr, day2_AwardSpr, day3_AwardSpr, day4_AwardSpr, day5_AwardSpr };
        //首先全部隐藏
        for (int i = 0; i < 5; i++)
        {
            day[i].SetActive(false);
        }



        //如果今日完成
        if (todayFinish)
        {
            todayHint.SetActive(false);
            tomorrowHint.SetActive(true);

            ////文字往上移动
            todayLeftTimeLabel.transform.localPosition = new Vector3(-175,202) ;



            //继续计算明日的
            int tomorrowCount = continuousCount + 1;
            // Once today is done the panel previews the next day. For example, a streak of 2 shows
            // the reward at index 3, and from index 4 on the coin row is hidden.
            if (tomorrowCount < 4)
            {
                getCoinCompsParent.SetActive(true);
                getCoinLabel.text = string.Empty+GameDataMgr.DailyQuestCoinAward[tomorrowCount];
            }
            else getCoinCompsParent.SetActive(false);


            //设置显示物
            int showIndex = tomorrowCount;
            // Streaks beyond the fifth day keep the last marker lit.
            if(showIndex>4)
                showIndex=4;
            day[showIndex].SetActive(true);
        }
        //否则表示今日未完成，将进度和已完成状态显示
        else
        {
            todayHint.SetActive(true);
            tomorrowHint.SetActive(false);

            ////文字往下移动
            todayLeftTimeLabel.transform.localPosition = new Vector3(-132,142);

            // While today is unfinished, the reward shown is the one at the current streak count.
            if (continuousCount < 4)
            {
                getCoinCompsParent.SetActive(true);
                getCoinLabel.text = string.Empty + GameDataMgr.DailyQuestCoinAward[continuousCount];
                Debug.Log("GameDataMgr.DailyQuestCoinAward [continuousCount]:" + GameDataMgr.DailyQuestCoinAward[continuousCount]);
            }
            else getCoinCompsParent.SetActive(false);

            //从属性获取
            string todayString = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.DailyQuest_TodayWord);
            string todayStringWithColor = GameCore.Instance.GetFormattedTodayWord(todayString);
            
            todayGetWordLabel.text = todayStringWithColor;
      
			int todayEated =GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayEatCharCount);

			// The fill label shows the first todayEated characters of the formatted word; at zero
			// or below it is empty.
			if (todayEated > 0) {
						todayGetWord_Fill_Label.text = todayStringWithColor.Substring(0, todayEated);
				} else {
						todayGetWord_Fill_Label.text = string.Empty;
				}

            int showIndex = continuousCount;
            if (showIndex > 4)
                showIndex = 4;
            day[showIndex].SetActive(true);
        }
    }

    void Update()
    {
        // Refreshed every frame so the countdown stays current.
        todayLeftTimeLabel.text = "时间:"+KDailyQuestMgr.Instance.GetToDayLeftTime();
    }
}
