/*
 * Tracks the player's current set of three missions and moves through the mission parts listed in
 * the mission JSON. Loading reads the current part index from the stored records, builds one
 * MissionData per entry through the CreateMissionData factory, and seeds each one's progress from
 * one of three per-slot count records. Game events enter through NotifyMissionEvent, which
 * forwards them to achievements, lets each unfinished mission update its doCount, and then calls
 * TryPassMissionPart. That method announces newly finished missions and, once all three are done,
 * clears the slot counters, advances the part index and reloads. NotifySingleRunIsOver clears
 * unfinished per-run progress, and SaveMissionProgressAll writes every doCount back to its record.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Singleton that owns the current mission list; subclasses reach it through Instance from
/// DirectBuyFinish.
/// </summary>
public class KMissionMgr
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static KMissionMgr _this;

    /// <summary>
    /// Missions of the current part in slot order: entry i saves to the Now_Mission_(i+1)_Count
    /// record and lines up with index i of the flag arrays passed to TryPassMissionPart. The list
    /// is empty once every part has been passed.
    /// </summary>
    public List<MissionData> nowMissionList = new List<MissionData>();

    /// <summary>
    /// Private so that the only way to get a manager is the Instance property.
    /// </summary>
    private KMissionMgr() { }

    public static KMissionMgr Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new KMissionMgr();
            }
            return _this;
        }
    }

    /// <summary>
    /// Rebuilds the list from stored records. Calling it again replaces the mission objects, and
    /// their doCount values are reloaded from the records, so any progress not yet saved is
    /// dropped.
    /// </summary>
    public void InitMissionData()
    {
        ReLoadNowMissionPartData();
    }

    private void ReLoadNowMissionPartData()
    {
        // The MissionPart record is a zero-based index into the mission_data array. For example, a
        // record of 2 with five parts loads mission_data[2], and a record of 5 means every part is
        // done.
        int missionPartNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
        int allMissionPartNum = GameDataMgr.Instance.missionJsonData["mission_data"].Count;
        // Past the last part the list stays empty, so NotifyMissionEvent only feeds achievements
        // and returns.
        if (missionPartNum >= allMissionPartNum)
        {
            nowMissionList.Clear();
            Debug.Log(" All Mission Comppleted!, all mission part num:" + allMissionPartNum);

        }
        else
        {
            nowMissionList.Clear();
            // Each part is an array of mission entries. Every entry needs a "name" that matches a
            // MissionType member and a "param" string, while "gold" and "title" are optional.
            JsonData missionPartJson = GameDataMgr.Instance.missionJsonData["mission_data"][missionPartNum];
            // Fixed at three to match the three slot records, so each part must hold at least
            // three entries; any entries after the third are never read.
            int missionNumOnePart = 3;
            // Slot i keeps its progress under record i, which is why the loop index picks the
            // record.
            GameAttrDataMgr.RecordType[] attrRecordArray =
                new GameAttrDataMgr.RecordType[]
                            {
                                GameAttrDataMgr.RecordType.Now_Mission_1_Count,
                                GameAttrDataMgr.RecordType.Now_Mission_2_Count,
                                GameAttrDataMgr.RecordType.Now_Mission_3_Count
                            };


            for (int i = 0; i < missionNumOnePart; i++)
            {
                JsonData curMissionData = missionPartJson[i];
                // Enum.Parse is case-sensitive and throws ArgumentException if the name is not a
                // MissionType member, which aborts the rest of the load.
                MissionDefine.MissionType type =
                    (MissionDefine.MissionType)Enum.Parse(typeof(MissionDefine.MissionType), curMissionData["name"].GetString());
                //  获取任务的金币数量的用意在于构造MissionData时设置任务奖励金币数量

                int getGold = 0;
                // A missing "gold" key leaves the reward at 0.
                if (curMissionData.Contains("gold"))
                {
                    getGold = curMissionData["gold"].toInt();
                }

                // Falls back to the literal "title" when the entry has none.
                string title = "title";
                if (curMissionData.Contains("title"))
                {
                    title = curMissionData["title"].GetString();
                }
                // The raw param string is stored as it is and parsed later by GetParamByIndex; the
                // record slot decides where doCount is loaded from and saved to.
                MissionData newData = CreateMissionData(type, curMissionData["param"].GetString(), attrRecordArray[i], getGold, title);
                nowMissionList.Add(newData);
            }
        }

    }

    /// <summary>
    /// Copies every doCount into its slot record and then calls LazyForceSaveData once, so this is
    /// the method that persists the whole list together.
    /// </summary>
    public void SaveMissionProgressAll()
    {
        for (int i = 0; i < nowMissionList.Count; i++)
        {
            nowMissionList[i].SaveProgress();
        }
        GameAttrDataMgr.Instance.LazyForceSaveData();
    }

    /// <summary>
    /// Called when a run ends. Single-run missions that are not finished go back to zero, both in
    /// the current list and in each achievement's current mission; finished ones keep their count.
    /// </summary>
    public void NotifySingleRunIsOver()
    {
        for (int i = 0; i < nowMissionList.Count; i++)
        {
            nowMissionList[i].SingleRunOverTryResetDoCount();
        }
        // Each achievement entry is reached through GetNowMission and reset by the same rule as
        // the missions above.
        for (int i = 0; i < KAchievementMgr.Instance.allAchievementList.Count; i++)
        {
            KAchievementMgr.Instance.allAchievementList[i].GetNowMission().SingleRunOverTryResetDoCount();
        }
    }


    /// <summary>
    /// Static factory that maps a MissionType to its subclass and runs Init on it. Types starting
    /// with A_ are built from classes nested in KAchievementMgr but are initialised in the same
    /// way. An unknown type logs an error and returns null without calling Init.
    /// </summary>
    public static MissionData CreateMissionData(MissionDefine.MissionType type, string param, GameAttrDataMgr.RecordType recordType, int getValue, string title)
    {
        MissionData newData = null;
        switch (type)
        {
            case MissionDefine.MissionType.ColletCoin:
                newData = new MissionData_CollectCoin();
                break;
            case MissionDefine.MissionType.CollectCoinInRightLane:
                newData = new MissionData_CollectCoinInRightLane();
                break;
            case MissionDefine.MissionType.InFlyCollectCoin:
                newData = new MissionData_InFlyCollectCoin();
                break;
            case MissionDefine.MissionType.SingleRunSlip:
                newData = new MissionData_SingleRunSlip();
                break;
            case MissionDefine.MissionType.SingleRunGetScore:
                newData = new MissionData_SingleRunGetScore();
                break;
            case MissionDefine.MissionType.DefeatMySelfHighScore:
                newData = new MissionData_DefeatMySelfHighScore();
                break;
            case MissionDefine.MissionType.NotRollGetScore:
                newData = new MissionData_NotRollGetScore();
                break;
            case MissionDefine.MissionType.SingleRunGetScoreWithoutColletCoin:
                newData = new MissionData_SingleRunGetScoreWithoutColletCoin();
                break;
            case MissionDefine.MissionType.SingleRunGetScoreWithoutColletEnchantItem:
                newData = new MissionData_SingleRunGetScoreWithoutColletEnchantItem();
                break;
            case MissionDefine.MissionType.RunningEatEnchantItem:
                newData = new MissionData_RunningEatEnchantItem();
                break;
            case MissionDefine.MissionType.RunningEatEnchantRandomItem:
                newData = new MissionData_RunningEatEnchantRandomItem();
                break;
            case MissionDefine.MissionType.SingleRunEatEnchantItem:
                newData = new MissionData_SingleRunEatEnchantItem();
                break;
            case MissionDefine.MissionType.SingleRunEatRandomEnchantItem:
                newData = new MissionData_SingleRunEatRandomEnchantItem();
                break;
            case MissionDefine.MissionType.SingleRunCollectCoin:
                newData = new MissionData_SingleRunCollectCoin();
                break;
            case MissionDefine.MissionType.Jump:
                newData = new MissionData_Jump();
                break;
            case MissionDefine.MissionType.GetDailyMissionLetter:
                newData = new MissionData_GetDailyMissionLetter();
                break;

            case MissionDefine.MissionType.Roll:
                newData = new MissionData_Roll();
                break;
            case MissionDefine.MissionType.SpendCoin:
                newData = new MissionData_SpendCoin();
                break;
            case MissionDefine.MissionType.SpendGold:
                newData = new MissionData_SpendGold();
                break;
            case MissionDefine.MissionType.CompleteDailyMission:
                newData = new MissionData_CompleteDailyMission();
                break;
            case MissionDefine.MissionType.SingleRunJump:
                newData = new MissionData_SingleRunJump();
                break;
            case MissionDefine.MissionType.BuyMysteryBox:
                newData = new MissionData_BuyMysteryBox();
                break;
            case MissionDefine.MissionType.UseSingleUseItem:
                newData = new MissionData_UseSingleUseItem();
                break;
            case MissionDefine.MissionType.CrashDead:
                newData = new MissionData_CrashDead();
                break;
            case MissionDefine.MissionType.GetCoinWithMagnet:
                newData = new MissionData_GetCoinWithMagnet();
                break;
            case MissionDefine.MissionType.UnderArrest:
                newData = new MissionData_UnderArrest();
                break;
            case MissionDefine.MissionType.UseProtectItemWithoutCrashing:
                newData = new MissionData_UseProtectItemWithoutCrashing();
                break;
            case MissionDefine.MissionType.SingleRunRoll:
                newData = new MissionData_SingleRunRoll();
                break;
            case MissionDefine.MissionType.RollInRightLane:
                newData = new MissionData_RollInRightLane();
                break;
            case MissionDefine.MissionType.OpenMysteryBox:
                newData = new MissionData_OpenMysteryBox();
                break;
            case MissionDefine.MissionType.HaveThreeEnchantItemInSameTime:
                newData = new MissionData_HaveThreeEnchantItemInSameTime();
                break;

            case MissionDefine.MissionType.A_CompleteWeekendChallenge:
                newData = new KAchievementMgr.MissionData_A_CompleteWeekendChallenge();
                break;
            case MissionDefine.MissionType.A_SingleRunNoRollNoJumpGetScore:
                newData = new KAchievementMgr.MissionData_A_SingleRunNoRollNoJumpGetScore();
                break;
            case MissionDefine.MissionType.A_DefeatWeekScoreBoardRival:
                newData = new KAchievementMgr.MissionData_A_DefeatWeekScoreBoardRival();
                break;
            case MissionDefine.MissionType.A_OpenMysterBox:
                newData = new KAchievementMgr.MissionData_A_OpenMysterBox();
                break;
            case MissionDefine.MissionType.A_RunningGetGold:
                newData = new KAchievementMgr.MissionData_A_RunningGetGold();
                break;
            case MissionDefine.MissionType.A_SingleRunSlip:
                newData = new KAchievementMgr.MissionData_A_SingleRunSlip();
                break;
            case MissionDefine.MissionType.A_WeekScoreBoardAtDiamond:
                newData = new KAchievementMgr.MissionData_A_WeekScoreBoardAtDiamond();
                break;
            case MissionDefine.MissionType.A_SingleRunFinishMission:
                newData = new KAchievementMgr.MissionData_A_SingleRunFinishMission();
                break;
            case MissionDefine.MissionType.A_SingleRunNoCollectCoinGetScore:
                newData = new KAchievementMgr.MissionData_A_SingleRunNoCollectCoinGetScore();
                break;
            case MissionDefine.MissionType.A_EatEnchantItem:
                newData = new KAchievementMgr.MissionData_A_EatEnchantItem();
                break;
            case MissionDefine.MissionType.A_ContinuousFinishDailyMission:
                newData = new KAchievementMgr.MissionData_A_ContinuousFinishDailyMission();
                break;
            case MissionDefine.MissionType.A_HaveMoreCharacter:
                newData = new KAchievementMgr.MissionData_A_HaveMoreCharacter();
                break;
            case MissionDefine.MissionType.A_FinishMission:
                newData = new KAchievementMgr.MissionData_A_FinishMission();
                break;
            // Any type with no case here lands in this branch, so every new MissionType member
            // also needs a case.
            default:
                Debug.LogError(" not implement Mission Type :" + type);

                break;
        }
        // Init reads the stored progress for recordType, so a returned object already carries its
        // saved doCount.
        if (newData != null)
        {
            newData.Init(type, param, recordType, getValue, title);
        }
        return newData;
    }


    /// <summary>
    /// Entry point for game events. num is the amount (1 by default, a score or coin amount for
    /// some events) and sysObj carries extra data that some subclasses cast, such as a coin place,
    /// lane or item type. Achievements are notified first, even when no missions remain.
    /// </summary>
    public void NotifyMissionEvent(MissionDefine.MissionEventDefine missionEvent, int num = 1, object sysObj = null)
    {
        KAchievementMgr.Instance.NotifyEvent(missionEvent, num, sysObj);
        // Nothing more to do once every part is finished and the list is empty.
        if (nowMissionList.Count <= 0)
        {
            return;
        }

        // 这里先记录下原有的状态，以便跟新的状态进行比较
        bool[] oldMissionsFlagArray = new bool[nowMissionList.Count];
        // Finished missions are skipped so that later events cannot move their count. For example,
        // a finished NotRollGetScore would otherwise drop back to 0 on the next Roll event.
        for (int i = 0; i < nowMissionList.Count; i++)
        {
            oldMissionsFlagArray[i] = nowMissionList[i].IsFinished();
            if (!oldMissionsFlagArray[i])
            {
                nowMissionList[i].NotifyEvent(missionEvent, num, sysObj);
            }
        }
        // The flags hold the state from before this event, which lets TryPassMissionPart tell
        // which missions have only now finished.
        TryPassMissionPart(oldMissionsFlagArray);
    }

    /// <summary>
    /// oldFlag must have one entry per mission, in list order, taken before progress changed.
    /// Missions that are finished now but were not finished in oldFlag are treated as newly
    /// finished. The part advances only when every mission is finished.
    /// </summary>
    public void TryPassMissionPart(bool[] oldFlag)
    {
        bool isAllFinish = true;
        // 有任何一个任务没有完成就不能转下一个mission Part
        for (int i = 0; i < nowMissionList.Count; i++)
        {
            // A mission that was already finished before triggers nothing, but it still counts
            // toward isAllFinish.
            if (!nowMissionList[i].IsFinished())
            {
                isAllFinish = false;
            }
            else if (!oldFlag[i])
            // 在此转移范围内有任务刚刚完成
            {
                // A achivement
                KAchievementMgr.Instance.NotifyEvent(MissionDefine.MissionEventDefine.A_FinishedMission);

                // Queues a top hint with the finished mission's description.
                TopHintMenuMgr.Instance.AddToQueue(TopHintMenuDefine.HintTopMenuType.MissionFinish
                    , nowMissionList[i].GetMissionDescription());
                // Saving at once keeps the completion on record even when the part does not
                // advance.
                SaveMissionProgressAll();
            }
        }

        // Every mission is finished, so the manager moves on to the next part.
        if (isAllFinish)
        {
            GameAttrDataMgr.RecordType[] attrRecordArray =
                new GameAttrDataMgr.RecordType[]
                            {
                                GameAttrDataMgr.RecordType.Now_Mission_1_Count,
                                GameAttrDataMgr.RecordType.Now_Mission_2_Count,
                                GameAttrDataMgr.RecordType.Now_Mission_3_Count
                            };
            // Each slot count is zeroed before ReLoadNowMissionPartData runs, because Init reads
            // doCount from these records; without this, the next part's missions would start with
            // the old counts.
            for (int i = 0; i < attrRecordArray.Length; i++)
            {
                GameAttrDataMgr.Instance.SetRecordAttrInt(attrRecordArray[i], 0);
            }
            // 转移成功
            int oldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
            // The finished index plus one becomes the new part index.
            int nextMissionPartNum = oldNum + 1;
          
            // 友盟统计
            Umeng.GA.FinishLevel(oldNum.ToString());
            // Reports the finished index as a finished level and the new index as a started level,
            // both as strings.
            Umeng.GA.StartLevel(nextMissionPartNum.ToString());

            // Runs on every advance once the new index is 9 or higher, so UnlockSkin1(3) is called
            // again on each later advance.
            if (nextMissionPartNum >= 9)
            {
                KPlayerCharMgr.Instance.UnlockSkin1(3);
            }

            // Stored before the reload, because ReLoadNowMissionPartData reads this record to
            // choose the part.
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart, nextMissionPartNum);
            TopHintMenuDefine.ItemIconMenuData data = new TopHintMenuDefine.ItemIconMenuData();
            data.type = TopHintMenuDefine.ItemIconMenuType.MissionPartFinish;
            // The hint receives the new index plus one; for example, moving from part 0 to part 1
            // passes 2.
            data.sysObj = nextMissionPartNum + 1;
            TopHintMenuMgr.Instance.AddToQueue(TopHintMenuDefine.HintTopMenuType.ItemIconLabelWithText, data);
            // Builds the next part's missions with zero progress. If the new index equals the
            // number of parts, the list is cleared instead.
            ReLoadNowMissionPartData();

            Debug.Log("--------->>>>>>>>>>> Into The Next Mission Part :" + nextMissionPartNum);

            // Writes the new missions' zeroed counts and forces the save.
            SaveMissionProgressAll();

            // During a run, the running menu's score rate label is refreshed after the part
            // changes.
            if (GameCore.Instance.CheckInRunning())
            {
                ((KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running)).UpdateScoreRateLabel();
            }

            // Called after every part advance.
            KNetMgr.Instance.UpDateLevelMatchNum();
        }
    }

    //【Data 基类】
    public abstract class MissionData
    {
        // 类型
        public MissionDefine.MissionType missionType;

        // 参数
        public string param;

        // 已经做的次数, 也用来代表是否已经完成
        public int doCount;

        // 记录用标签
        private GameAttrDataMgr.RecordType recordType;

        // 标题用
        public string title;

        // 完成任务获得的金币数量
        public int getValue;


        /// <summary>
        /// True means progress counts within one run and is reset by SingleRunOverTryResetDoCount
        /// if the mission is unfinished when the run ends.
        /// </summary>
        public abstract bool IsSingleRun();

        /// <summary>
        /// The order of assignments matters. recordType has to be set before GetRecordType is read
        /// to load doCount, and param has to be set before InitInChild, because subclasses parse it
        /// there.
        /// </summary>
        public void Init(MissionDefine.MissionType type, string param, GameAttrDataMgr.RecordType recordType, int getValue, string title)
        {
            this.recordType = recordType;
            // Progress is restored from the stored record instead of starting at zero.
            doCount = GameAttrDataMgr.Instance.GetRecordAttrInt(GetRecordType());
            this.getValue = getValue;
            this.title = title;
            missionType = type;
            this.param = param;
            // Called last so that the subclass sees every base field already filled in.
            InitInChild();
        }


        /// <summary>
        /// Hook for subclasses that cache a parsed param field; the base version does nothing.
        /// </summary>
        public virtual void InitInChild()
        {

        }

        /// <summary>
        /// Controls whether GetMissionDescriptionWithLeftTime appends the remaining count;
        /// subclasses return false when a count would be meaningless.
        /// </summary>
        public virtual bool ShowLeftTimeInDescript()
        {
            return true;
        }

        /// <summary>
        /// Looks up the template under DefineData using the enum member's name, so every
        /// MissionType in use needs a key there.
        /// </summary>
        public string GetMissionDescription()
        {
            // 先取得描述
            // 再对描述中的特定标记进行替换
            return ReplaceDescriptionToken(GameDataMgr.Instance.missionJsonData["DefineData"][missionType.ToString()].GetString());
        }

        /// <summary>
        /// Appends the remaining amount and the unit word while the mission is unfinished. For
        /// example, with param "50" and doCount 20, the text gains 30 followed by GetNumString().
        /// </summary>
        public string GetMissionDescriptionWithLeftTime()
        {
            string des = GetMissionDescription();  
            if (!IsFinished() && ShowLeftTimeInDescript())
            {
                des += (", 还剩下" + (GetMaxCount() - doCount) + GetNumString());
            }
            return des;
        }

        /// <summary>
        /// By default, the target is the first param field; for example, param "50;2" gives 50.
        /// </summary>
        public virtual int GetMaxCount()
        {
            return GetParamByIndex(0);
        }

        /// <summary>
        /// Splits param on ';' on every call. An index past the end logs an error and returns 0,
        /// and a field that is not numeric makes int.Parse throw FormatException. For example,
        /// "100;2" with index 1 returns 2.
        /// </summary>
        public int GetParamByIndex(int index)
        {
            string[] splitArray = param.Split(new char[] { ';' });
            if (index >= splitArray.Length)
            {
                Debug.LogError("Get Param Error index out of range :" + missionType);
                return 0;
            }
            return int.Parse(splitArray[index]);
        }

        /// <summary>
        /// Exact equality: PlusDoCount clamps to GetMaxCount so that additive counters land exactly
        /// on the target.
        /// </summary>
        public bool IsFinished()
        {
            return doCount == GetMaxCount();
        }


        /// <summary>
        /// Marks this mission as complete directly. It records the finished state of every current
        /// mission first, so TryPassMissionPart can see this mission as newly finished, announce
        /// it, and advance the part if the others are done too.
        /// </summary>
        public virtual void DirectBuyFinish()
        {
            // 转移前记录状态
            bool[] oldMissionsFlagArray = new bool[KMissionMgr.Instance.nowMissionList.Count];
            for (int i = 0; i < KMissionMgr.Instance.nowMissionList.Count; i++)
            {
                oldMissionsFlagArray[i] = KMissionMgr.Instance.nowMissionList[i].IsFinished();
            }

            // Jumps straight to the target, which makes IsFinished true.
            doCount = GetMaxCount();
            // 转移transfer
            KMissionMgr.Instance.TryPassMissionPart(oldMissionsFlagArray);
        }

        /// <summary>
        /// Replaces every "$1" in the template with the target count.
        /// </summary>
        public virtual string ReplaceDescriptionToken(string org)
        {
            // 负责$1的替换
            return org.Replace("$1", string.Empty + GetMaxCount());
        }


        /// <summary>
        /// Writes doCount to this mission's record without forcing a save; SaveMissionProgressAll
        /// adds the forced save.
        /// </summary>
        public void SaveProgress()
        {
            GameAttrDataMgr.Instance.SetRecordAttrInt(GetRecordType(), doCount);
        }

        /// <summary>
        /// Adds and then clamps at the target. For example, with a target of 50, doCount 45 plus 10
        /// gives 55, which is clamped to 50, so IsFinished's equality check holds.
        /// </summary>
        public void PlusDoCount(int v)
        {
            doCount += v;
            int maxNum = GetMaxCount();
            if (doCount > maxNum)
            {
                doCount = maxNum;
            }
        }

        /// <summary>
        /// The base mission ignores every event; each subclass picks the events it counts.
        /// </summary>
        public virtual void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {

        }

        /// <summary>
        /// Only single-run missions are touched here. An unfinished one goes back to 0, a finished
        /// one keeps its count, and both are saved. Missions that are not single-run are neither
        /// reset nor saved by this call.
        /// </summary>
        public void SingleRunOverTryResetDoCount()
        {
            if (IsSingleRun())
            {
                if (!IsFinished())
                {
                    doCount = 0;
                }
                SaveProgress();
            }
        }


        /// <summary>
        /// Unit word placed after the remaining count in the description; subclasses return another
        /// word or an empty string.
        /// </summary>
        public virtual string GetNumString()
        {
            return "个";
        }

        /// <summary>
        /// Record slot used for both loading and saving doCount.
        /// </summary>
        public virtual GameAttrDataMgr.RecordType GetRecordType()
        {
            return recordType;
        }
    }


    /// <summary>
    /// Counts every GetCoin amount wherever the coin was picked up, and progress builds up across
    /// runs.
    /// </summary>
    public class MissionData_CollectCoin : MissionData
    {
        public MissionData_CollectCoin()
        {

        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
    }

    /// <summary>
    /// Param is "count;place", and only coins whose GetCoinPlace equals the place field count.
    /// </summary>
    public class MissionData_CollectCoinInRightLane : MissionData
    {
        public MissionDefine.GetCoinPlace rightLane;
        public MissionData_CollectCoinInRightLane()
        {

        }

        public override void InitInChild()
        {
            // Caches param field 1 as the place to match.
            rightLane = (MissionDefine.GetCoinPlace)GetParamByIndex(1);
        }
        public override string ReplaceDescriptionToken(string org)
        {
            string des = org.Replace("$1", string.Empty + GetMaxCount());
            // The same field also selects the lane text from RunningLaneStringArray to fill "$2";
            // an index outside that array throws.
            int laneIndex = GetParamByIndex(1);
            string laneString = MissionDefine.RunningLaneStringArray[laneIndex];
            des = des.Replace("$2", string.Empty + laneString);
            return des;
        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
            {
                // For GetCoin events, sysObj must be a boxed GetCoinPlace, or the unboxing cast
                // throws.
                MissionDefine.GetCoinPlace curPlace = (MissionDefine.GetCoinPlace)type;
                if (curPlace == rightLane)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
    }

    /// <summary>
    /// Counts only coins whose sysObj place is InFly, and progress builds up across runs.
    /// </summary>
    public class MissionData_InFlyCollectCoin : MissionData
    {
        public MissionData_InFlyCollectCoin()
        {

        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
            {
                MissionDefine.GetCoinPlace curPlace = (MissionDefine.GetCoinPlace)type;
                if (curPlace == MissionDefine.GetCoinPlace.InFly)
                {
                    PlusDoCount(num);
                }
            }
        }

        public override bool IsSingleRun()
        {
            return false;
        }
    }

    /// <summary>
    /// Counts SlipItem events within a single run, so unfinished progress is cleared when the run
    /// ends.
    /// </summary>
    public class MissionData_SingleRunSlip : MissionData
    {
        public MissionData_SingleRunSlip()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.SlipItem)
            {
                int maxNum = GetMaxCount();
                doCount += num;
                if (doCount > maxNum)
                {
                }
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
    }

    /// <summary>
    /// Adds each GetScore amount within a single run. For example, with a target of 5000, two
    /// events of 3000 reach 6000, which is clamped to 5000 and finishes the mission.
    /// </summary>
    public class MissionData_SingleRunGetScore : MissionData
    {
        public MissionData_SingleRunGetScore()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }

        /// <summary>
        /// Empty unit, because the remaining amount is a score.
        /// </summary>
        public override string GetNumString()
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// A one-shot mission with a target fixed at 1. A GetScore event whose num is above the stored
    /// SelfHistoryHighScore sets doCount to 1. For example, a stored high of 1200 and an event of
    /// 1500 finish it, while 1200 does not.
    /// </summary>
    public class MissionData_DefeatMySelfHighScore : MissionData
    {
        public MissionData_DefeatMySelfHighScore()
        {

        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
            {
                int newScore = num;
                int oldHighScore = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.SelfHistoryHighScore);
                if (newScore > oldHighScore)
                {
                    doCount = 1;
                }
            }
        }

        /// <summary>
        /// The remaining count is hidden because the target is always 1.
        /// </summary>
        public override bool ShowLeftTimeInDescript()
        {
            return false;
        }
        public override int GetMaxCount()
        {
            return 1;
        }

        public override void DirectBuyFinish()
        {
            // 需要在此重载标记完成为1
            base.DirectBuyFinish();
            doCount = 1;
        }

        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Adds score amounts and resets to 0 on any Roll event. It is not single-run, so progress
    /// carries across runs until a roll. For example, with a target of 1000, 600 followed by a roll
    /// returns to 0. Once finished, the manager stops forwarding events, so later rolls cannot undo
    /// it.
    /// </summary>
    public class MissionData_NotRollGetScore : MissionData
    {
        public MissionData_NotRollGetScore()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
            {
                PlusDoCount(num);
            }
            if (missionEvent == MissionDefine.MissionEventDefine.Roll)
            {
                doCount = 0;
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Within one run, adds score amounts and drops back to 0 whenever any coin is collected.
    /// </summary>
    public class MissionData_SingleRunGetScoreWithoutColletCoin : MissionData
    {
        public MissionData_SingleRunGetScoreWithoutColletCoin()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
            {
                PlusDoCount(num);
            }
            if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
            {
                doCount = 0;
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return string.Empty;
        }
    }


    /// <summary>
    /// Within one run, adds score amounts and drops back to 0 whenever any enchant item is eaten.
    /// </summary>
    public class MissionData_SingleRunGetScoreWithoutColletEnchantItem : MissionData
    {
        public MissionData_SingleRunGetScoreWithoutColletEnchantItem()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
            {
                PlusDoCount(num);
            }
            if (missionEvent == MissionDefine.MissionEventDefine.EatEnchantItem)
            {
                doCount = 0;
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Param is "count;itemType", and only EatEnchantItem events whose sysObj equals that
    /// RunningEnchantItemType count; progress builds up across runs.
    /// </summary>
    public class MissionData_RunningEatEnchantItem : MissionData
    {
        public GameDefine.RunningEnchantItemType rightEnchantType;
        public MissionData_RunningEatEnchantItem()
        {

        }

        public override void InitInChild()
        {
            rightEnchantType = (GameDefine.RunningEnchantItemType)GetParamByIndex(1);
        }
        public override string ReplaceDescriptionToken(string org)
        {
            string des = org.Replace("$1", string.Empty + GetMaxCount());
            int itemType = GetParamByIndex(1);
            // The item type indexes runningEnchantItemString to fill "$2" in the description.
            string itemString = GameDefine.runningEnchantItemString[itemType];
            des = des.Replace("$2", string.Empty + itemString);
            return des;
        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.EatEnchantItem)
            {
                GameDefine.RunningEnchantItemType rightType = (GameDefine.RunningEnchantItemType)GetParamByIndex(1);
                // For EatEnchantItem events, sysObj must be a boxed RunningEnchantItemType.
                GameDefine.RunningEnchantItemType curType = (GameDefine.RunningEnchantItemType)type;
                if (curType == rightType)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "个";
        }
    }

    /// <summary>
    /// Counts every enchant item eaten, whatever its type, across runs.
    /// </summary>
    public class MissionData_RunningEatEnchantRandomItem : MissionData
    {
        public MissionData_RunningEatEnchantRandomItem()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.EatEnchantItem)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "个";
        }
    }


    /// <summary>
    /// Same item filter as MissionData_RunningEatEnchantItem, but progress counts within a single
    /// run.
    /// </summary>
    public class MissionData_SingleRunEatEnchantItem : MissionData
    {
        public GameDefine.RunningEnchantItemType rightEnchantType;
        public MissionData_SingleRunEatEnchantItem()
        {

        }

        public override void InitInChild()
        {
            rightEnchantType = (GameDefine.RunningEnchantItemType)GetParamByIndex(1);
        }
        public override string ReplaceDescriptionToken(string org)
        {
            string des = org.Replace("$1", string.Empty + GetMaxCount());
            int itemType = GetParamByIndex(1);
            string itemString = GameDefine.runningEnchantItemString[itemType];
            des = des.Replace("$2", string.Empty + itemString);
            return des;
        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.EatEnchantItem)
            {
                GameDefine.RunningEnchantItemType rightType = (GameDefine.RunningEnchantItemType)GetParamByIndex(1);
                GameDefine.RunningEnchantItemType curType = (GameDefine.RunningEnchantItemType)type;
                if (curType == rightType)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return "个";
        }
    }


    /// <summary>
    /// Counts enchant items of any type, within a single run.
    /// </summary>
    public class MissionData_SingleRunEatRandomEnchantItem : MissionData
    {
        public MissionData_SingleRunEatRandomEnchantItem()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.EatEnchantItem)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return "个";
        }
    }



    /// <summary>
    /// Counts every coin amount, within a single run.
    /// </summary>
    public class MissionData_SingleRunCollectCoin : MissionData
    {
        public MissionData_SingleRunCollectCoin()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return "个";
        }
    }

    /// <summary>
    /// Counts Jump events across runs; MissionData_SingleRunJump counts the same event within one
    /// run.
    /// </summary>
    public class MissionData_Jump : MissionData
    {
        public MissionData_Jump()
        {
            
        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.Jump)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Counts EatDailyQuestLetter events across runs.
    /// </summary>
    public class MissionData_GetDailyMissionLetter : MissionData
    {
        public MissionData_GetDailyMissionLetter()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.EatDailyQuestLetter)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "个";
        }
    }


    /// <summary>
    /// Counts Roll events across runs, whatever the lane.
    /// </summary>
    public class MissionData_Roll : MissionData
    {
        public MissionData_Roll()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.Roll)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Adds each SpendCoin amount, so num is the amount spent rather than a number of purchases.
    /// </summary>
    public class MissionData_SpendCoin : MissionData
    {
        public MissionData_SpendCoin()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.SpendCoin)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Adds each SpendGold amount across runs.
    /// </summary>
    public class MissionData_SpendGold : MissionData
    {
        public MissionData_SpendGold()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.SpendGold)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Counts CompleteDailyMission events across runs.
    /// </summary>
    public class MissionData_CompleteDailyMission : MissionData
    {
        public MissionData_CompleteDailyMission()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.CompleteDailyMission)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }



    /// <summary>
    /// Counts Jump events within a single run.
    /// </summary>
    public class MissionData_SingleRunJump : MissionData
    {
        public MissionData_SingleRunJump()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.Jump)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// BuyItem events carry a boxed ShopItemType in sysObj, and only MysteryBox purchases count.
    /// </summary>
    public class MissionData_BuyMysteryBox : MissionData
    {
        public MissionData_BuyMysteryBox()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.BuyItem)
            {
                GameDefine.ShopItemType curItemType = (GameDefine.ShopItemType)type;
                if (curItemType == GameDefine.ShopItemType.MysteryBox)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Param is "count;itemType"; field 1 also selects the name in singleUseItemTypeString to fill
    /// "$2".
    /// </summary>
    public class MissionData_UseSingleUseItem : MissionData
    {
        public GameDefine.SingleUseItemType rightSingleUseItemType;
        public MissionData_UseSingleUseItem()
        {

        }

        public override void InitInChild()
        {
            rightSingleUseItemType = (GameDefine.SingleUseItemType)GetParamByIndex(1);
        }
        public override string ReplaceDescriptionToken(string org)
        {
            string des = org.Replace("$1", string.Empty + GetMaxCount());
            int itemType = GetParamByIndex(1);
            string itemString = GameDefine.singleUseItemTypeString[itemType];
            des = des.Replace("$2", string.Empty + itemString);
            return des;
        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.UseSingleUseItem)
            {
                // Both param field 1 and sysObj are read as ShopItemType here, and the event
                // counts when they are equal.
                GameDefine.ShopItemType rightType = (GameDefine.ShopItemType)GetParamByIndex(1);
                GameDefine.ShopItemType curType = (GameDefine.ShopItemType)type;
                if (curType == rightType)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }


    /// <summary>
    /// Counts CrashDead events across runs.
    /// </summary>
    public class MissionData_CrashDead : MissionData
    {
        public MissionData_CrashDead()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.CrashDead)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Counts coin amounts whose sysObj place is WithMagnet.
    /// </summary>
    public class MissionData_GetCoinWithMagnet : MissionData
    {
        public MissionData_GetCoinWithMagnet()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
            {
                MissionDefine.GetCoinPlace from = (MissionDefine.GetCoinPlace)type;
                if (from == MissionDefine.GetCoinPlace.WithMagnet)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Counts UnderArrest events across runs.
    /// </summary>
    public class MissionData_UnderArrest : MissionData
    {
        public MissionData_UnderArrest()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.UnderArrest)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }
    /// <summary>
    /// Counts UseProtectItemWithoutCrashing events, with no remaining count shown in the
    /// description.
    /// </summary>
    public class MissionData_UseProtectItemWithoutCrashing : MissionData
    {
        public MissionData_UseProtectItemWithoutCrashing()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.UseProtectItemWithoutCrashing)
            {
                PlusDoCount(num);
            }

        }

        public override bool ShowLeftTimeInDescript()
        {
            return false;
        }

        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }

    }

    /// <summary>
    /// Counts Roll events within a single run.
    /// </summary>
    public class MissionData_SingleRunRoll : MissionData
    {
        public MissionData_SingleRunRoll()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.Roll)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return true;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Param is "count;lane", and only Roll events whose sysObj is a boxed RunningLane equal to
    /// field 1 count.
    /// </summary>
    public class MissionData_RollInRightLane : MissionData
    {
        public MissionDefine.RunningLane rightLane;
        public MissionData_RollInRightLane()
        {

        }

        public override void InitInChild()
        {
            rightLane = (MissionDefine.RunningLane)GetParamByIndex(1);
        }
        public override string ReplaceDescriptionToken(string org)
        {
            string des = org.Replace("$1", string.Empty + GetMaxCount());
            int laneIndex = GetParamByIndex(1);
            // The lane field also selects the lane text from RunningLaneStringArray to fill "$2".
            string laneString = MissionDefine.RunningLaneStringArray[laneIndex];
            des = des.Replace("$2", string.Empty + laneString);
            return des;
        }
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.Roll)
            {
                MissionDefine.RunningLane curLane = (MissionDefine.RunningLane)type;
                if (curLane == rightLane)
                {
                    PlusDoCount(num);
                }
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Counts OpenAwardChest events across runs.
    /// </summary>
    public class MissionData_OpenMysteryBox : MissionData
    {
        public MissionData_OpenMysteryBox()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.OpenAwardChest)
            {
                PlusDoCount(num);
            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
    }

    /// <summary>
    /// Counts HaveThreeEnchantItemInSameTime events, with no remaining count shown in the
    /// description.
    /// </summary>
    public class MissionData_HaveThreeEnchantItemInSameTime : MissionData
    {
        public MissionData_HaveThreeEnchantItemInSameTime()
        {

        }

        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.HaveThreeEnchantItemInSameTime)
            {
                PlusDoCount(num);
            }
        }

        public override bool IsSingleRun()
        {
            return false;
        }
        public override string GetNumString()
        {
            return "次";
        }
        public override bool ShowLeftTimeInDescript()
        {
            return false;
        }
    }
}
