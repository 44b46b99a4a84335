/*
 * Runs a once-a-day word quest whose whole state lives in GameAttrDataMgr records, not in this
 * singleton's fields. InitAndLoad takes the word list from the shared JSON data and then calls
 * CheckTryToRefreshDailyQuest. On a new day, that method settles the completion streak, picks a
 * new word, clears progress and saves. During play, GetNextChar tells which letter is wanted next,
 * and EatedChar advances the count and pays the reward when the last letter is taken.
 * GameAttrDataMgr must already be loaded, and the word list must be set before any refresh,
 * because a refresh draws a new word.
 */
using UnityEngine;

/**
 *  把自己程序中的那种功能实现的 Manager
 */ 
public class KDailyQuestMgr {

    private static KDailyQuestMgr _this = null;

    private LitJson.JsonData dailyQuestWordLibraryJson;

    private int continuousDailyQuest;
    private int recordTimestamp;
    private bool todayIsFinish;

    private KDailyQuestMgr() { }

    public static KDailyQuestMgr Instance {
        get {
            if ( _this == null) {
                _this = new KDailyQuestMgr();
            }
            return _this;
        }
    }


    public void InitAndLoad() {
        dailyQuestWordLibraryJson = GameDataMgr.Instance.commJsonData["daily_quest_char_arr"];
        CheckTryToRefreshDailyQuest();
     }

    /// <summary>
    /// Does nothing when the interval reported for the stored timestamp is 0 days. Otherwise the
    /// streak grows by one, capped at 4, only if the previous quest was completed and exactly one
    /// day passed; any gap or unfinished day resets it to 0. Example: streak 2, success flag 1 and
    /// days 1 give 3, while the same streak with days 2 gives 0.
    /// </summary>
    public void CheckTryToRefreshDailyQuest() {
        int lastTimestamp = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_RecordTimestamp);
        int days = KDateUtil.sGetIntervalDay(lastTimestamp);
        if (days != 0) {
            bool todayIsSuccess = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayIsSuccess) == 1;
            int continuousSuccessCount = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_ContinuousFinish);
            if (todayIsSuccess && days == 1) {
                continuousSuccessCount ++;
                if (continuousSuccessCount >= 4) {
                    continuousSuccessCount = 4;
                }
            }else {
                continuousSuccessCount = 0;
            }
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_ContinuousFinish, continuousSuccessCount);

            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayIsSuccess, 0);
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayEatCharCount, 0);
            string newWord = GenerateRandomWord();
            GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.DailyQuest_TodayWord, newWord);
            // Storing the current timestamp makes later calls on the same day see an interval of 0
            // and skip the refresh.
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_RecordTimestamp, KDateUtil.sGetNowTimestamp() );
            GameAttrDataMgr.Instance.LazyForceSaveData();
        }
    }

    /// <summary>
    /// Returns the letter at the index equal to the eaten count, or '$' once the whole word is
    /// taken. For a five-letter word, counts 0 to 4 give its letters and count 5 gives '$'.
    /// </summary>
    public char GetNextChar() {
        int count = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayEatCharCount);
        string todayWord = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.DailyQuest_TodayWord);
        if (count >= todayWord.Length) {
            return '$';
        }else {
            return todayWord[count];
        }
    }

    public void EatedChar() {
        int count = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayEatCharCount);
        string todayWord = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.DailyQuest_TodayWord);
        

        // Returns early once the word is complete, so later calls cannot pay the completion reward
        // a second time for the same word.
        if (count >= todayWord.Length) {
            return;
        }
        count ++;
        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayEatCharCount, count);
        KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.EatDailyQuestLetter, 1);


        int currIndex = 0 ;
        TopHintMenuMgr.Instance.AddToQueue(
            TopHintMenuDefine.HintTopMenuType.DailyMissionWordGet, currIndex);

        // Reached only by the call that takes the final letter. The streak read here is the value
        // settled at the last refresh, so today's completion is not yet counted in it.
        if (count >= todayWord.Length ) {
            count = todayWord.Length;
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_TodayIsSuccess, 1);
            int continuousSuccessCount = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyQuest_ContinuousFinish);
            
            TopHintMenuDefine.ItemIconMenuData itemData = new TopHintMenuDefine.ItemIconMenuData();


            // Streaks 0 to 3 index DailyQuestCoinAward, add that many coins and save at once. A
            // streak of 4, the cap, queues a gold chest award instead. Example: finishing on the
            // fifth straight day means a streak of 4, so the chest is given.
            if ( continuousSuccessCount < 4 ) {
                int addCoin = GameDataMgr.DailyQuestCoinAward[continuousSuccessCount];
                int ownSelfCoin = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
                int newCoin = ownSelfCoin + addCoin;
                GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin, newCoin);
                GameAttrDataMgr.Instance.LazyForceSaveData();

                itemData.type = TopHintMenuDefine.ItemIconMenuType.DailyMissionFinishGetCoin;
                itemData.sysObj = addCoin;

            } else {
                SPHintMenuMgr.SPMenuData newItemOkMenu = new SPHintMenuMgr.SPMenuData();
                newItemOkMenu.menuType = GameMenu.SPHintMenu_AwardChest;
                GameDefine.AwardChestData withData = new GameDefine.AwardChestData();
                withData.type = GameDefine.AwardChestType.GoldBox;
                newItemOkMenu.sysObj = withData;
                SPHintMenuMgr.Instance.AddToQueue(newItemOkMenu);
                itemData.type = TopHintMenuDefine.ItemIconMenuType.DailyMissionFinishGetMysterBox;
            }

            KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.CompleteDailyMission, 1);
            KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_CompleteDailyQuest, 1);

            TopHintMenuMgr.Instance.AddToQueue(
                TopHintMenuDefine.HintTopMenuType.ItemIconLabelWithText, itemData
                );
            
        }
    }

    public string GenerateRandomWord() {
        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Count-1
        // can be picked.
        int index = Random.Range(0, dailyQuestWordLibraryJson.Count);
        return dailyQuestWordLibraryJson[index].GetString();
    }

    public string GetToDayLeftTime() {
        string toFinalString = string.Empty;
        System.DateTime nowToday = System.DateTime.Now;
        System.DateTime nextToday = System.DateTime.Today.AddDays(1);
        // ToFileTimeUtc values count 100-nanosecond intervals, the same unit as DateTime ticks.
        // The difference therefore builds a DateTime whose time of day is the span left until the
        // next local midnight, which the format prints as hours, minutes and seconds.
        System.DateTime leftTime = new System.DateTime(nextToday.ToFileTimeUtc() - nowToday.ToFileTimeUtc());
        return string.Format("{0:HH:mm:ss}", leftTime);
    }
}
