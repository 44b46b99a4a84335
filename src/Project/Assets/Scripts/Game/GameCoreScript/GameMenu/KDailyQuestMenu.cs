/*
 * Builds the daily-quest menu's hint model once in Init, then on each Open refreshes quest state
 * and redraws four day slots from saved records. Init places the hint prefab under its anchor and
 * caches its component, which Open needs. Open reads the today-success flag and the
 * continuous-finish count, then sets each slot's coin label, finish mark, title and colors.
 */
using UnityEngine;


public class KDailyQuestMenu : KMenuBase
{
    public Transform dailyChallengeHintModelPos;

    private KMenuModel_DailyChallengeHint hintModel;

    public GameObject day1FinishSpr;
    public GameObject day2FinishSpr;
    public GameObject day3FinishSpr;
    public GameObject day4FinishSpr;

    public UISprite day1TodayBGSpr;
    public UISprite day2TodayBGSpr;
    public UISprite day3TodayBGSpr;
    public UISprite day4TodayBGSpr;

    public UILabel day1GetCoinLabel;
    public UILabel day2GetCoinLabel;
    public UILabel day3GetCoinLabel;
    public UILabel day4GetCoinLabel;


    public override void Init()
    {
        base.Init();

        InitCloseButton();

        string modelName = "Prefab/MenuModel/MenuModel_DailyChallengeHint";
        GameObject dailyChallengeHintModel = CommTools.CreatePrefabFromResources(modelName);
        CommTools.SetToChild(dailyChallengeHintModel.transform, dailyChallengeHintModelPos);

        CommTools.ResetTransformZ(dailyChallengeHintModel.transform, -50);


        // Open calls Init on this cached component, so Init must run before Open or Open fails
        // with a null reference.
        hintModel = dailyChallengeHintModel.GetComponent<KMenuModel_DailyChallengeHint>();
    }

    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);

        // The refresh runs before the records are read, so the flag and count below reflect the
        // current day.
        KDailyQuestMgr.Instance.CheckTryToRefreshDailyQuest();

        hintModel.Init();

        // The award table needs at least four entries, one per slot.
        day1GetCoinLabel.text = "" + GameDataMgr.DailyQuestCoinAward[0];
        day2GetCoinLabel.text = "" + GameDataMgr.DailyQuestCoinAward[1];
        day3GetCoinLabel.text = "" + GameDataMgr.DailyQuestCoinAward[2];
        day4GetCoinLabel.text = "" + GameDataMgr.DailyQuestCoinAward[3];

        int successFlag = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayIsSuccess);
        bool todayIsSuccess = (successFlag == 1);
        int continuousFinish = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_ContinuousFinish);

        // Both arrays share an index, so slot i in one matches slot i in the other.
        GameObject[] finishSprArr = new GameObject[] { day1FinishSpr
            , day2FinishSpr
            , day3FinishSpr
            , day4FinishSpr };

        UISprite[] todayBGSprArr = new UISprite[] { day1TodayBGSpr
            , day2TodayBGSpr
            , day3TodayBGSpr
            , day4TodayBGSpr };
        for (int i = 0; i < finishSprArr.Length; i++)
        {
            // The title label and the back sprite both live on the finish sprite's parent.
            UILabel dayTitle = finishSprArr[i].transform.parent.FindChild("Label_Title").GetComponent<UILabel>();
            dayTitle.text = "第" + (i + 1) + "天";

            UISprite propBackSpr = finishSprArr[i].transform.parent.GetComponent<UISprite>();
            UISprite bgSprite = todayBGSprArr[i];
            // Days before the count show as finished. With a count of 2, days 1 and 2 are marked
            // and day 3 is today.
            if (continuousFinish > i)
            {
                finishSprArr[i].gameObject.SetActive(true);
            }
            else
            {
                finishSprArr[i].gameObject.SetActive(false);
            }

            // With a count of 0 to 3, exactly one slot is highlighted as today. With a count of 4
            // or more, every slot is marked and none is today.
            if (continuousFinish == i)
            {
                dayTitle.text = "今天";

                propBackSpr.color = CommTools.ConvertColor(55, 206, 247, 1);
                bgSprite.color = CommTools.ConvertColor(55, 206, 247, 1);
                bgSprite.gameObject.SetActive(true);
                dayTitle.color = CommTools.ConvertColor(255, 255, 255, 1);

                // Today's mark appears only when the success flag is 1.
                if (todayIsSuccess)
                {
                    finishSprArr[i].gameObject.SetActive(true);
                }
            }
            else
            {
                propBackSpr.color = CommTools.ConvertColor(0, 115, 183, 1);
                bgSprite.color = CommTools.ConvertColor(0, 115, 183, 1);
                bgSprite.gameObject.SetActive(false);
                dayTitle.color = CommTools.ConvertColor(2, 74, 123, 1);
            }
        }
    }

    void Update()
    {

    }

}
