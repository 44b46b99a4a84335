/*
 * Keeps every persistent player value as a string in one in-memory dictionary keyed by RecordType
 * member names, and also tracks the counters of the current run. StartupLoadAndInit fills the
 * dictionary from PlayerPrefs, where a missing key reads as "0". The getters and setters then work
 * only on memory, and nothing reaches PlayerPrefs until LazyForceSaveData writes every entry and
 * saves. The run counters are cleared by StartGameReset and grown by the Add and Plus methods
 * while playing. They are scaled by a score rate drawn from the running menu, character, skin and
 * records, and BalanceRunningResult finally folds them into the stored records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/**
 *  管理所有的数据保存   玩家状态改变就保存
 */
public class GameAttrDataMgr {

    // 所有可以记录的数据
    public enum RecordType {
        // 在此处添加需要记录的数据
        OwnGold,
        OwnCoin,
        SoundSwitch,
        // 上次单局历史最高
        SelfHistoryHighScore,
        SelfWeekHighScore,
        ServerWeek,

        // 道具等级
        ItemLevel_Fly,
        ItemLevel_DoubleJump,
        ItemLevel_Magnet,
        ItemLevel_DoubleScore,

        // 是否购买过双倍金币的标志位
        DoubleCoin_BuyFlag,
        // 新手礼包购买标记
        NewbieGift_BuyFlag,


        // 4种可消耗物品数
        UseItem_ProtectItem,
        UseItem_RocketStart,
        UseItem_DeathRun,
        UseItem_ScoreBooster,

        /// <summary>
        /// Used by KDailyQuestMgr: the refresh timestamp, the completion streak (0 to 4), a 0/1
        /// success flag, the day's word and how many of its letters were taken.
        /// </summary>
        DailyQuest_RecordTimestamp,
        DailyQuest_ContinuousFinish,
        DailyQuest_TodayIsSuccess,
        DailyQuest_TodayWord,
        DailyQuest_TodayEatCharCount,


        WeekMission_RecordWeekOfDay,
        WeekMission_PassWeek,
        //各周的收集道具进度
        WeekMission_Week_1_CollectItemNum,
        WeekMission_Week_2_CollectItemNum,
        WeekMission_Week_3_CollectItemNum,
        WeekMission_Award_Part_Index,


        MissionPart,

        Now_Mission_1_Count,
        Now_Mission_2_Count,
        Now_Mission_3_Count,

        RegisterSuccess,    // 是否注册成功的标记
        RegisterName,


        TempSelfRankData,   // 临时自己的排名记录        

        // 当前游戏使用的人物ID
        Char_Select_ID,
             //使用皮肤的ID , 如果为0是默认皮肤
        Char_Select_Skin_ID,
            // 可选择的角色标记
        Char_Available_Flag_Data,
            //皮肤1（可解锁解锁）的状态标记
        Char_Skin_1_Flag_Data,
            //解锁过的皮肤1的角色记录标记
        Char_Skin_1_Unlock_Flag_Data,
        Char_Skin_2_Flag_Data,
        Char_Default_Skin_Data,


        // 各种数据统计
        // 周末限时挑战
        MissionData_A_CompleteWeekendChallenge_1,
        MissionData_A_CompleteWeekendChallenge_FinishCount,
        MissionData_A_CompleteWeekendChallenge_TakeCount,
        // 单局不翻滚不跳跃获得积分
        MissionData_A_SingleRunNoRollNoJumpGetScore_1,
        MissionData_A_SingleRunNoRollNoJumpGetScore_FinishCount,
        MissionData_A_SingleRunNoRollNoJumpGetScore_TakeCount,
        // 统计：当周排行榜击败竞争对手
        MissionData_A_DefeatWeekScoreBoardRival_1,
        MissionData_A_DefeatWeekScoreBoardRival_FinishCount,
        MissionData_A_DefeatWeekScoreBoardRival_TakeCount,
        // 数据统计，开启了几个豪华宝箱？
        MissionData_A_OpenMysterBox_1,
        MissionData_A_OpenMysterBox_FinishCount,
        MissionData_A_OpenMysterBox_TakeCount,
        // 数据统计：单局内获得金币
        MissionData_A_RunningGetGold_1,
        MissionData_A_RunningGetGold_FinishCount,
        MissionData_A_RunningGetGold_TakeCount,
        MissionData_A_SingleRunSlip_1,
        MissionData_A_SingleRunSlip_FinishCount,
        MissionData_A_SingleRunSlip_TakeCount,
        // 数据统计：本局是否同时获得过超级斗篷，二段跳、双倍积分效果
        MissionData_A_HaveEnchantPowerForSecond_1,
        MissionData_A_HaveEnchantPowerForSecond_FinishCount,
        MissionData_A_HaveEnchantPowerForSecond_TakeCount,
        MissionData_A_WeekScoreBoardAtDiamond_1, // 数据统计，周排行榜是否排在钻石组别
        MissionData_A_WeekScoreBoardAtDiamond_FinishCount,
        MissionData_A_WeekScoreBoardAtDiamond_TakeCount,
        MissionData_A_SingleRunFinishMission_1,  // 统计：本局完成任务
        MissionData_A_SingleRunFinishMission_FinishCount,
        MissionData_A_SingleRunFinishMission_TakeCount,
        MissionData_A_SingleRunNoCollectCoinGetScore_1, // 数据统计：单局中没有获得金币
        MissionData_A_SingleRunNoCollectCoinGetScore_FinishCount,
        MissionData_A_SingleRunNoCollectCoinGetScore_TakeCount,
        MissionData_A_EatEnchantItem_1,// 数据统计，食用效果道具
        MissionData_A_EatEnchantItem_FinishCount,
        MissionData_A_EatEnchantItem_TakeCount,
        // 数据统计：周排行榜前四
        MissionData_A_WeekboardFirstFour_1,
        MissionData_A_WeekboardFirstFour_FinishCount,
        MissionData_A_WeekboardFirstFour_TakeCount,
        // 数据统计：连续N天完成每日任务
        MissionData_A_ContinuousFinishDailyMission_1,
        MissionData_A_ContinuousFinishDailyMission_FinishCount,
        MissionData_A_ContinuousFinishDailyMission_TakeCount,
        // 统计：拥有 N 个不同角色
        MissionData_A_HaveMoreCharacter_1,
        MissionData_A_HaveMoreCharacter_FinishCount,
        MissionData_A_HaveMoreCharacter_TakeCount,
        MissionData_A_FinishMission_1, //统计：完成了第一期成就挑战
        MissionData_A_FinishMission_FinishCount,
        MissionData_A_FinishMission_TakeCount,

        DailyActivityCharid,
        DailyActivityYear,
        DailyActivityMonth,
        DailyActivityDay,

        WeekEndCharListID, //3个角色的list ID 存储方式是ID+ID+ID
        WeekEndFinishNum,//存储方式是 0（进度0）,1(进度50%),2(完成)
        WeekEndState,  // 0 (未选择任何角色);1(现在正在进行的角色);2(已经完成);3(全部完成)
        WeekEndLastCharState,//存储方式是ID+1（0：表示上周没有使用人物）ID从0开始
        WeekEndIDList,
        WeekEndCollWord,//收集的文字列表记录方式 1,2,3（0表示无这个文字，1表示有，2表示已使用）。

        HDiscountCharid,  // 当前打折的ID
        HDiscountSkinid,  // 当前打折的皮肤ID
        HDiscountState,   // 打折状态
        HDiscountYear,
        HDiscountMonth,
        HDiscountDay,

        FriendCount,
        Char_Skin_1_Show_Flag_Data,   //新皮肤显示状态

        TutorialFlag,  // 新手教程是否完成

        CharUnlock_Count_BlackMan,
        CharUnlock_Count_CatWoman,
        CharUnlock_Count_Girl,



        // 幸运小礼包购买标记
        LuckyGift_BuyFlag,
        //价值大礼包购买标记
        ValuableGift_BuyFlag,

        Relive_Skill,//免费复活技能

        RewardPackage_BuyFlag,//奖励礼包购买标记

        DeluxPackage_BuyFlag,//至尊豪华礼包购买标记

        MisteryCharacter_BuyFlag,//神秘角色礼包购买标记

        CharacterPackage_BuyFlag, //角色大礼包购买标记
    }

    private static GameAttrDataMgr _this = null;

    public static GameAttrDataMgr Instance {
        get {
            if (_this == null)
                _this = new GameAttrDataMgr();
            return _this;
        }
    }

    private bool loadedData = false;
    /// <summary>
    /// Keys are RecordType names and are also the PlayerPrefs keys. Renaming a member loses its
    /// saved value, while reordering members changes nothing, and a newly added member starts at
    /// "0".
    /// </summary>
    private Dictionary<string, string> recordAttrMap = new Dictionary<string, string>();


    private GameAttrDataMgr() { }

    /// <summary>
    /// Clearing first lets this run again without Add throwing on keys that already exist. It must
    /// run before any getter, setter or save, since those index the dictionary directly and an
    /// absent key throws KeyNotFoundException.
    /// </summary>
    public void StartupLoadAndInit() {
        recordAttrMap.Clear();
        string[] allRecordTypeName = Enum.GetNames(typeof(RecordType));
        foreach (string enumColumn in allRecordTypeName) {
            string data = LoadData(enumColumn);
            recordAttrMap.Add(enumColumn, data);
        }
        loadedData = true;

        GameDebug.InitDo();
    }

    public bool IsLoaded() {
        return loadedData;
    }

    /// <summary>
    /// Only for records holding numbers: int.Parse throws FormatException on text such as a stored
    /// name.
    /// </summary>
    public int GetRecordAttrInt(RecordType data) {
        return int.Parse(recordAttrMap[data.ToString()]);
    }

    public string GetRecordAttrString(RecordType data) {
        return recordAttrMap[data.ToString()];
    }

    /// <summary>
    /// Changes memory only; the value is kept across sessions only after LazyForceSaveData runs.
    /// </summary>
    public void SetRecordAttrInt(RecordType data, int v) {
        recordAttrMap[data.ToString()] = string.Empty + v;
    }

    public void SetRecordAttrString(RecordType data, string v) {
        recordAttrMap[data.ToString()] = v;
    }

    /// <summary>
    /// Writes every entry, not only changed ones, and then flushes PlayerPrefs.
    /// </summary>
    public void LazyForceSaveData() {
        string[] allRecordTypeName = Enum.GetNames(typeof(RecordType));
        foreach (string enumColumn in allRecordTypeName) {
            string data = recordAttrMap[enumColumn];
            SaveData(enumColumn, data);
        }
        PlayerPrefs.Save();
    }

    /*  ---  下面是私有实现方法  ---   */

    private void SaveData(string key, object v) {
        PlayerPrefs.SetString(key, (string)v);
    }

    private string LoadData(string key) {
        return PlayerPrefs.GetString(key, "0");
    }



    // 吃第一个金币初始化游戏数据
    private int _reviveCount;
    private int _runningGetCoin;
    private int _runningGetScore;
    private int _runningGetShots;
    private int _runningGetDunks;
    private int _runningGetBasketScore;
    /// <summary>
    /// Clears the per-run counters. They are never written to PlayerPrefs, so they last only for
    /// the current run.
    /// </summary>
    public void StartGameReset() {
        _runningGetCoin = 0;
        _runningGetScore = 0;
        _reviveCount = 0;

        _runningGetShots = 0;
        _runningGetDunks = 0;
        _runningGetBasketScore = 0;
    }
    /// <summary>
    /// A free revive comes from the Relive_Skill record being 1 or from character 0 with skin 2,
    /// and having both makes the first two revives free. After the free ones, the index passed to
    /// calculateGoldToRelive is lowered by their number. Example: with both sources and three
    /// earlier revives the index is 1, a cost of 2; with no source and three revives the index is
    /// 3, a cost of 4.
    /// </summary>
    public int GetRunnerReviveNeedGold() {
        int hasSkill = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Relive_Skill);
        int charId = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
        int skinId = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);
        if (hasSkill == 1 || checkReliveSkill(charId, skinId)) {
            bool special = hasSkill == 1 && checkReliveSkill(charId, skinId);
            if (_reviveCount == 0) {
                return 0;
            }
            if (_reviveCount == 1 && special) {
                return 0;
            }
            return calculateGoldToRelive(_reviveCount - (special ? 2 : 1));
        }

        return calculateGoldToRelive(_reviveCount);
    }

    private bool checkReliveSkill(int charId, int skinId) {
        return (charId == 0 && skinId == 2);
    }

    /// <summary>
    /// Cost rises 1, 2, then 4 for every later index.
    /// </summary>
    private int calculateGoldToRelive(int index) {
        if (index == 0) {
            return 1;
        }
        if (index == 1) {
            return 2;
        }
        return 4;
    }

    public void PlusRunningReviveCount() {
        _reviveCount++;
    }

    public void AddRunningGetCoin(int coin) {
        _runningGetCoin += coin;
    }
    public void AddRunningGetShots(int shot) {
        _runningGetShots += shot;
    }
    public void AddRunningGetDunks(int dunk) {
        _runningGetDunks += dunk;
    }
    public void AddRunningGetBasketScore(int basketScore){
        _runningGetBasketScore += basketScore;
    }
    public string GetRunningGameCoinString() {
        return string.Empty + _runningGetCoin;
    }
    /// <summary>
    /// The raw amount is multiplied by the current rate before being added, and the mission event
    /// receives the multiplied value.
    /// </summary>
    public void AddRunningGetScore(int score) {
        score *= GetRunningGameScoreRate();
        _runningGetScore += score;
        KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.GetScore, score);
    }

    /// <summary>
    /// This and the other menu helpers below do nothing when the Running menu is not found.
    /// </summary>
    public void StopCombo() {
        KRunningMenu runningMenu = (KRunningMenu) KMenuMgr.Instance.GetMenu(GameMenu.Running);
        if (runningMenu != null) {
            runningMenu.HideCombo();
            runningMenu.StopCombo();
        }
    }

    public void ShowCombo() {
        KRunningMenu runningMenu = (KRunningMenu) KMenuMgr.Instance.GetMenu(GameMenu.Running);
        if (runningMenu != null) {
            runningMenu.InitCombo();
        }       
    }

    public void ShowDouble(int coinnum) {
        KRunningMenu runningMenu = (KRunningMenu) KMenuMgr.Instance.GetMenu(GameMenu.Running);
        if (runningMenu != null) {
            runningMenu.InitDouble(coinnum);
        }       
    }
    /// <summary>
    /// Adds a fixed 100 before the rate is applied, while the popup shows the unmultiplied 100.
    /// </summary>
    public void AddCollideScore(Vector3 position) {
        AddRunningGetScore(100);
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        if (runningMenu != null) {
            runningMenu.ShowMiniScore(100, position);
        }
    }
    public void AddJumpScore(Vector3 position) {
        AddRunningGetScore(100);
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        if (runningMenu != null) {
            runningMenu.ShowMiniScore(100, position);
        }
    }
    /// <summary>
    /// A shot is worth three times BASKETBALL_BASE_SCORE and a dunk twice; any other style scores 0
    /// but still shows a popup. The run score and the basket total both receive score times the
    /// rate, while the popup shows the base amount.
    /// </summary>
    public void AddShootScore(Vector3 position, PlayerController.ShootStyle shootStyle) {
        int part = 0;
        if(shootStyle == PlayerController.ShootStyle.Shoot){
            part = 3;
            AddRunningGetShots(1);
        }else if(shootStyle == PlayerController.ShootStyle.Dunk){
            part = 2;
            AddRunningGetDunks(1);
        }
        int score = GameDefine.BASKETBALL_BASE_SCORE * part;
        Debug.Log("Score Shoot:" + score);
        AddRunningGetScore(score);
        AddRunningGetBasketScore(score * GetRunningGameScoreRate());
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        if (runningMenu != null) {
            runningMenu.ShowMiniScore(score, position);
        }
    }

    /// <summary>
    /// Starts at 1 and adds the score booster uses times the booster rate. It adds 5 on Thursday
    /// when the activity character is played, 5 for character 4 with skin 2, and the MissionPart
    /// record, then doubles if the double-score item was eaten. Example: no booster use,
    /// MissionPart 2 and the double item give (1+2)*2=6. It reads the Running menu without checking
    /// it, so that menu must exist when this is called.
    /// </summary>
    public int GetRunningGameScoreRate() {
        int ret = 1;

        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        ret = ret + (runningMenu.GetScoreBoosterUseCount() * GameDefine.RUNNING_START_ITEM_SCORE_BOOSTER_SCORE_RATE);
        if(HDailyActivity.GetDayOfWeek() == System.DayOfWeek.Thursday && GameManager.instance.IsActivityCharacter()){
            ret += 5;
        }

        int charId = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
        int skinId = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);
        if (charId == 4 && skinId == 2) {
            ret += 5;
        }
        ret = ret + GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);

        if (runningMenu.eatScoreDoubleItem) {
            ret *= 2;
        }
        return ret;
    }

    // 获得所有玩家结算的分数
    public int GetRunningGetScore() {
        // The skin bonus is a whole percentage applied with integer division, so fractions are
        // dropped: 1234 points at 10% become 1234+123=1357. With skin ID 0 the raw total is
        // returned.
        int getScore = this._runningGetScore;
        int skinId = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);
        if (skinId > 0) {
            int charId = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
            int skinScoreRate = KPlayerCharMgr.Instance.GetSkinAbility_BalanceScorePlusRate(charId, skinId);
            getScore += (getScore * skinScoreRate) / 100;
        }
        return getScore;
    }

    public int GetRunningGetCoin() {
        // Same percentage rule as the score, using the skin's coin rate instead.
        int getCoin = this._runningGetCoin;
        int skinId = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);
        if (skinId > 0) {
            int charId = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
            int skinCoinRate = KPlayerCharMgr.Instance.GetSkinAbility_BalanceCoinPlusRate(charId, skinId);
            Debug.Log("old coin :" + getCoin);
            getCoin += (getCoin * skinCoinRate) / 100;
            Debug.Log("new coin :" + getCoin);
        }
        return getCoin;
    }

    public int GetRunningShots() {
        return this._runningGetShots;
    }

    public int GetRunningDunks() {
        return this._runningGetDunks;
    }

    public int GetRunningBasketScore() {
        return this._runningGetBasketScore;
    }

    public string GetRunningGetScoreString() {
        // 格式化成 8位数字
        int totalStrNumber = 8;
        // Pads the raw run score, without the skin bonus, to 8 digits with leading zeros: 4521
        // becomes 00004521. A number longer than 8 digits makes padCount negative, so it is
        // returned unpadded.
        string numStr = _runningGetScore.ToString();
        StringBuilder sb = new StringBuilder();
        for (int padCount = totalStrNumber - numStr.Length, i = 0; i < padCount; i++) {
            sb.Append("0");
        }
        sb.Append(numStr);
        return sb.ToString();
    }

    // 判定游戏结果， 返回是否新纪录 true 新纪录
    public bool BalanceRunningResult() {
        // Uses the skin-adjusted totals, not the raw counters.
        int dataCoin = GetRunningGetCoin();
        int dataScore = GetRunningGetScore();

        if (dataCoin < 0 || dataScore < 0) {
            Debug.LogWarning("balance running error");
            return false;
        }

        RecordType type = RecordType.OwnCoin;

        // A purchased double-coin flag doubles the earned coins before they are added to OwnCoin.
        bool doubleFlag = GetRecordAttrInt(RecordType.DoubleCoin_BuyFlag) > 0;
        if (doubleFlag) {
            dataCoin *= 2;
        }

        int totalData = dataCoin + GetRecordAttrInt(type);
        SetRecordAttrInt(type, totalData);

        // Caps the score at 100000000 before it is compared or stored as a record.
        if (dataScore > 100000000) {
            dataScore = 100000000;
        }
        if (dataCoin > 100000000) {
            dataCoin = 100000000;
        }

        // A run of at least 200000 points calls UnlockSkin1 with 2.
        if (dataScore >= 200000) {
            KPlayerCharMgr.Instance.UnlockSkin1(2);
        }


        bool isNewRecord = false;
        type = RecordType.SelfHistoryHighScore;
        int hisHighScore = GetRecordAttrInt(type);
        // Beating the all-time best saves it, fires the mission event and queues the
        // new-high-score popup. When net user info exists, it also sends the score to the server.
        if (dataScore > hisHighScore) {
            SetRecordAttrInt(type, dataScore);// 自己历史的最高记录保存

            // 当前刷新了自己的历史记录
            KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.DefeatMySelfHighScore, 1);

            SPHintMenuMgr.SPMenuData newSPmenu = new SPHintMenuMgr.SPMenuData();
            newSPmenu.menuType = GameMenu.SPHintMenu_NewHighScore;
            newSPmenu.sysObj = dataScore;
            SPHintMenuMgr.Instance.AddToQueue(newSPmenu);


            if (KNetMgr.Instance.HaveNetUserInfo()) {
                KNetMgr.Instance.UpdateServerHighScore(dataScore);
                KNetMgr.Instance.SetServerHighScore(dataScore);
            }

            isNewRecord = true;
        }

        // Compares the previous local best, read before any update, with the server's value and
        // pushes it when the server's is lower.
        if ( hisHighScore > KNetMgr.Instance.GetServerHighScore()) {
            KNetMgr.Instance.UpdateServerHighScore(hisHighScore);
        }

        type = RecordType.SelfWeekHighScore;
        int weekHighScore = GetRecordAttrInt(type);
        if (dataScore > weekHighScore) {
            SetRecordAttrInt(type, dataScore);// 这个周的记录只记录

            // The weekly best is always saved locally. The server update and the true result
            // happen only when the all-time branch has not already fired and net user info exists,
            // so offline a weekly record alone returns false.
            if (!isNewRecord && KNetMgr.Instance.HaveNetUserInfo()) {
                KNetMgr.Instance.UpdateServerWeekHighScore(dataScore);
                isNewRecord = true;
            }

        }

        // 刷新自己和对手的显示数据
        if (!isNewRecord && KNetMgr.Instance.HaveNetUserInfo()) {
            // Rival data is fetched only when isNewRecord is still false after both record checks.
            KNetMgr.Instance.GetRivalData();
        }

        KMissionMgr.Instance.NotifySingleRunIsOver();

        // Persists the coin and record changes made above, together with every other entry.
        LazyForceSaveData();
        return isNewRecord;
    }

    /// <summary>
    /// Relies on each ShopItemType member name matching a RecordType name, and returns the number
    /// stored under that record.
    /// </summary>
    public int GetItemNumByShopItemType(GameDefine.ShopItemType shopType) {
        // 这两个条目内  enum 的名字是一样的
        object val = ConvertToRecordTypeByStr(shopType.ToString());
        if (val == null) {
            Debug.LogError("shop type 转换到 record type 出错");
            return 0;
        }
        RecordType type = (RecordType)val;
        return GetRecordAttrInt(type);
    }

    public int GetItemNumBySingleUseType(GameDefine.SingleUseItemType type) {
        object val = ConvertToRecordTypeByStr(type.ToString());
        if (val == null) {
            Debug.LogError("SingleUseItemType type 转换到 record type 出错");
            return 0;
        }
        RecordType rType = (RecordType)val;
        return GetRecordAttrInt(rType);
    }

    public object ConvertToRecordTypeByStr(string str) {
        // Parsing by name is case-sensitive, so both enums must spell matching members
        // identically.
        return Enum.Parse(typeof(RecordType), str);
    }
}
