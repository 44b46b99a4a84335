/*
 * Loads tiered achievements from the game's mission JSON and sends gameplay events to them. It
 * also handles reward claims and defines the mission subclasses that achievements use. Call
 * InitAndLoad once to build allAchievementList, with each AchievementData holding an ordered list
 * of tier missions. After that, NotifyEvent passes each event to the relevant tier missions
 * through NotifyMissionEvent, which saves progress and queues a top hint when a mission becomes
 * finished. NotifyTakeAward advances an achievement's claimed-tier count, saves it, refreshes the
 * achievement menu and queues the award chest. The final claim also feeds a character-skin unlock
 * counter.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class KAchievementMgr
{
    /// <summary>
    /// Lazily created shared instance; it is only assigned inside the Instance getter.
    /// </summary>
    static KAchievementMgr _this;
    /// <summary>
    /// One entry per achievement from the JSON, in file order. InitAndLoad appends to it and
    /// nothing here clears it, so a second load would add duplicates.
    /// </summary>
    public List<AchievementData> allAchievementList = new List<AchievementData>();
    /// <summary>
    /// Private so that instances can only come from the Instance property.
    /// </summary>
    KAchievementMgr()
    {

    }
    /// <summary>
    /// Creates the manager on first access and returns that same object afterwards.
    /// </summary>
    public static KAchievementMgr Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new KAchievementMgr();
            }
            return _this;
        }
    }
    /// <summary>
    /// Builds every AchievementData from the "achievement_data" array and restores each one's
    /// claimed-tier count from saved records. GameDataMgr must already hold missionJsonData before
    /// this is called.
    /// </summary>
    public void InitAndLoad()
    {
        // Each element of this array is one achievement, and each achievement is itself an array
        // of tier objects ordered from first to last tier.
        JsonData missionDataJson = GameDataMgr.Instance.missionJsonData["achievement_data"];
        for (int index = 0; index < missionDataJson.Count; index++)
        {
            JsonData jsonData = missionDataJson[index];
            AchievementData achievementData = new AchievementData();
            List<KMissionMgr.MissionData> missionDataList = new List<KMissionMgr.MissionData>();
            // Each tier object needs "name" and "param"; "gold" and "title" are optional.
            for (int i = 0; i < jsonData.Count; i++)
            {
                JsonData tempJsonData = jsonData[i];

                // The "name" text must match a MissionType member exactly, or Enum.Parse throws
                // and loading stops partway through.
                MissionDefine.MissionType missionType = (MissionDefine.MissionType)System.Enum.Parse(typeof(MissionDefine.MissionType),
                    tempJsonData["name"].GetString());
                int gold = 0;
                if (tempJsonData.Contains("gold"))
                {
                    gold = tempJsonData["gold"].toInt();
                }
                // Falls back to the literal string "title" when the tier has no title; gold falls
                // back to 0 in the same way.
                string title = "title";
                if (tempJsonData.Contains("title"))
                {
                    title = tempJsonData["title"].GetString();
                }
                // The saved claim count is keyed by the first tier's type. For example, name
                // "A_OpenMysterBox" gives the record "MissionData_A_OpenMysterBox_FinishCount",
                // which must exist in RecordType or parsing throws.
                if (i == 0)
                {
                    achievementData.finishCountRecordType = (GameAttrDataMgr.RecordType)System.Enum.Parse(typeof(GameAttrDataMgr.RecordType),
                        "MissionData_" + missionType.ToString() + "_FinishCount");
                }
                // The factory in KMissionMgr builds the concrete mission object for this type from
                // the param text and tier values.
                KMissionMgr.MissionData missionData = KMissionMgr.CreateMissionData(missionType, tempJsonData["param"].GetString(),
                    GameAttrDataMgr.RecordType.DoubleCoin_BuyFlag, gold, title);
                missionDataList.Add(missionData);
                if (missionData.missionType == MissionDefine.MissionType.A_FinishMission)
                {
                    Debug.Log("missionData.doCount:" + missionData.doCount);
                }
            }
            // The list has to be assigned before Init so the achievement is complete when it is
            // added.
            achievementData.missionDataList = missionDataList;
            achievementData.Init();
            allAchievementList.Add(achievementData);
        }
    }
    /// <summary>
    /// One achievement made of ordered tier missions, plus how many tiers the player has claimed.
    /// </summary>
    public class AchievementData
    {
        public List<KMissionMgr.MissionData> missionDataList;
        /// <summary>
        /// Number of tiers claimed so far. NotifyTakeAward sets it to 4 after the last claim, and
        /// GetNowMission clamps it when used as an index.
        /// </summary>
        public int finishCount = 0;
        public GameAttrDataMgr.RecordType finishCountRecordType;
        public int takeCount = 0;

        /// <summary>
        /// Restores finishCount from the saved record named by finishCountRecordType, so
        /// finishCountRecordType must be set first.
        /// </summary>
        public void Init()
        {
            finishCount = GameAttrDataMgr.Instance.GetRecordAttrInt(finishCountRecordType);
        }
        //获取当前任务
        public KMissionMgr.MissionData GetNowMission()
        {
            // Clamps the claim count to the last index. With three tiers and finishCount 4, this
            // returns missionDataList[2], so a fully claimed achievement keeps showing its final
            // tier.
            int tempFinishCount = finishCount;
            if (tempFinishCount >= missionDataList.Count)
            {
                tempFinishCount = missionDataList.Count - 1;
            }
            return missionDataList[tempFinishCount];
        }
        /// <summary>
        /// Only writes the record value; GameAttrDataMgr.LazyForceSaveData is called separately to
        /// persist it.
        /// </summary>
        public void SaveProgress()
        {
            GameAttrDataMgr.Instance.SetRecordAttrInt(finishCountRecordType, finishCount);
        }
    }
    /// <summary>
    /// Sends one event to a single mission and saves its progress. It reacts only when that event
    /// moves the mission from unfinished to finished. In that case it queues an AchievementFinish
    /// top hint with an icon and saves the mission, the achievement and the game data.
    /// </summary>
    private void NotifyMissionEvent(AchievementData achievementData, KMissionMgr.MissionData nowMission, MissionDefine.MissionEventDefine missionEvent,
       int num = 1, System.Object sysObj = null)
    {
        // The state is captured before notifying, so a mission that was already finished does not
        // raise the hint again on later events.
        bool oldIsFinished = nowMission.IsFinished();
        nowMission.NotifyEvent(missionEvent, num, sysObj);
        // Progress is saved on every event, not only when the mission finishes.
        nowMission.SaveProgress();
        if (oldIsFinished == false)
        {
            if (nowMission.IsFinished())
            {
                TopHintMenuDefine.ItemIconMenuData data = new TopHintMenuDefine.ItemIconMenuData();
                data.type = TopHintMenuDefine.ItemIconMenuType.AchievementFinish;
                //显示当前是第几个成就
                int currentFinishCount = achievementData.finishCount;
                string iconSpName;
                // The icon is picked by claimed-tier count: 0 gives jiangbei_02, 1 gives
                // jiangbei_03, and anything higher gives jiangbei_01.
                switch (currentFinishCount)
                {
                    case 0:
                        iconSpName = "jiangbei_02";
                        break;
                    case 1:
                        iconSpName = "jiangbei_03";
                        break;
                    default:
                        iconSpName = "jiangbei_01";
                        break;
                }

                // NotifyEvent feeds every tier of these two cumulative types at once, so the claim
                // count does not say which tier finished. The icon instead follows the mission's
                // own position in the list. For example, the second tier (index 1) gives
                // jiangbei_03 even if nothing has been claimed.
                if(nowMission.missionType == MissionDefine.MissionType.A_FinishMission || nowMission.missionType == MissionDefine.MissionType.A_HaveMoreCharacter)
                {
                    int tempFinishCount = 0;
                    for (int i = 0; i < achievementData.missionDataList.Count;i++ )
                    {
                        // Matches by reference, since the mission objects come from this
                        // achievement's own list.
                        if(nowMission == achievementData.missionDataList[i])
                        {
                            tempFinishCount = i;
                            break;
                        }
                    }
                    switch (tempFinishCount)
                    {
                        case 0:
                            iconSpName = "jiangbei_02";
                            break;
                        case 1:
                            iconSpName = "jiangbei_03";
                            break;
                        default:
                            iconSpName = "jiangbei_01";
                            break;
                    }
                }
                // The hint data is an object array of the mission's description text followed by
                // the icon sprite name.
                object[] sysObjArray = { nowMission.GetMissionDescription(), iconSpName };
                data.sysObj = sysObjArray;
                TopHintMenuMgr.Instance.AddToQueue(TopHintMenuDefine.HintTopMenuType.ItemIconLabelWithText, data);
                // The mission, the achievement record and a forced data save together make the
                // finish survive a restart.
                nowMission.SaveProgress();
                achievementData.SaveProgress();
                GameAttrDataMgr.Instance.LazyForceSaveData();
            }
        }
    }
    /// <summary>
    /// Public entry point for gameplay events. It is applied to every achievement in
    /// allAchievementList with the same count and extra object.
    /// </summary>
    public void NotifyEvent(MissionDefine.MissionEventDefine missionEvent,
        int num = 1, System.Object sysObj = null)
    {
        for (int i = 0; i < allAchievementList.Count; i++)
        {
            // The branch is chosen by the current tier's type only.
            if (allAchievementList[i].GetNowMission().missionType == MissionDefine.MissionType.A_FinishMission ||
                allAchievementList[i].GetNowMission().missionType == MissionDefine.MissionType.A_HaveMoreCharacter)
            {
                // For cumulative achievements, every tier is notified, including unclaimed later
                // ones, so they build progress in parallel and can finish before being reached.
                for (int k = 0; k < allAchievementList[i].missionDataList.Count; k++)
                {
                    KMissionMgr.MissionData tempMissionData = allAchievementList[i].missionDataList[k];
                    NotifyMissionEvent(allAchievementList[i], tempMissionData, missionEvent, num, sysObj);
                }
            }
            else
            {
                // Other achievements advance only their current tier, so later tiers start
                // counting once the earlier ones are claimed.
                KMissionMgr.MissionData nowMissionData = allAchievementList[i].GetNowMission();
                NotifyMissionEvent(allAchievementList[i], nowMissionData, missionEvent, num, sysObj);
            }

        }
    }

    /// <summary>
    /// Claims the reward for an achievement's current tier. It advances finishCount, saves,
    /// refreshes the achievement menu and queues an award chest hint carrying the AchievementData.
    /// After the last tier it also increments a character unlock counter.
    /// </summary>
    public void NotifyTakeAward(AchievementData data)
    {
        // A count of 4 marks an achievement whose last tier has been claimed, so further calls do
        // nothing.
        if (data.finishCount == 4)
        {
            return;
        }
        KMissionMgr.MissionData nowMissionData = data.GetNowMission();
        int gold = nowMissionData.getValue;
        bool isLast = false;
        // Trace: 0 becomes 1 and 1 becomes 2 (not last); 2 becomes 3, which exceeds 2, so it is
        // set to 4 and isLast is true. This means three claims finish an achievement.
        data.finishCount++;
        if (data.finishCount > 2)
        {
            data.finishCount = 4;
            isLast = true;
        }
        if (!isLast)
        {
            // Non-cumulative tiers count from zero again, so the claimed mission's progress is
            // cleared.
            if( nowMissionData.missionType != MissionDefine.MissionType.A_HaveMoreCharacter &&
                nowMissionData.missionType != MissionDefine.MissionType.A_FinishMission)
            {
                nowMissionData.doCount = 0;
                // finishCount has already moved on, so GetNowMission now returns the next tier,
                // and that tier is reset before it starts counting.
                data.GetNowMission().doCount = 0;
            }
        }
        //成就任务的完成
        nowMissionData.SaveProgress();

        data.SaveProgress();
        GameAttrDataMgr.Instance.LazyForceSaveData();
        // The cast assumes the registered AchievementMenu is a KAchievementMenu; UpdateComponent
        // refreshes it to show the new claim.
        KAchievementMenu menu = (KAchievementMenu)KMenuMgr.Instance.GetMenu(GameMenu.AchievementMenu);
        menu.UpdateComponent();

        // The award chest popup receives the claimed achievement through AwardChestData.sysObj,
        // with type AchievementBox.
        SPHintMenuMgr.SPMenuData spData = new SPHintMenuMgr.SPMenuData();
        spData.menuType = GameMenu.SPHintMenu_AwardChest;
        GameDefine.AwardChestData awardData = new GameDefine.AwardChestData();
        awardData.type = GameDefine.AwardChestType.AchievementBox;
        awardData.sysObj = data;
        spData.sysObj = awardData;
        SPHintMenuMgr.Instance.AddToQueue(spData);
        SPHintMenuMgr.Instance.Show();
        //准备解锁黑猫
        if (isLast)
        {
            // Counts fully claimed achievements in the CharUnlock_Count_CatWoman record; the
            // comment above names the character as the black cat.
            int nowCatLeaderUnlockCount = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.CharUnlock_Count_CatWoman);
            nowCatLeaderUnlockCount++;
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.CharUnlock_Count_CatWoman, nowCatLeaderUnlockCount);
            // Once three achievements are fully claimed, UnlockSkin1 is called with 5. The call
            // repeats on any later completion, because the count stays at 3 or more.
            if (nowCatLeaderUnlockCount >= 3)
            {
                KPlayerCharMgr.Instance.UnlockSkin1(5);
            }
        }
    }

    //(1次)分队长大赛,每周分队长大赛
    public class MissionData_A_CompleteWeekendChallenge : KMissionMgr.MissionData
    {
        public MissionData_A_CompleteWeekendChallenge()
        {

        }
        /// <summary>
        /// Counts weekend challenge completions: each A_CompleteWeekendChallenge event adds num to
        /// the progress.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_CompleteWeekendChallenge)
            {
                PlusDoCount(num);
            }
        }
        /// <summary>
        /// Returning false marks progress as cumulative across runs rather than limited to a single
        /// run.
        /// </summary>
        public override bool IsSingleRun()
        {
            return false;
        }
        /// <summary>
        /// The unit word shown after this mission's count.
        /// </summary>
        public override string GetNumString()
        {
            return "次";
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            // The saved record where this mission's progress is stored.
            return GameAttrDataMgr.RecordType.MissionData_A_CompleteWeekendChallenge_1;
        }
    }

    //(1个)单次经过跳跃,回滚才能得分>={0}
    public class MissionData_A_SingleRunNoRollNoJumpGetScore : KMissionMgr.MissionData
    {
        public MissionData_A_SingleRunNoRollNoJumpGetScore()
        {

        }
        /// <summary>
        /// Score must be earned without rolling or jumping. GetScore adds num, while a Roll or Jump
        /// event clears the progress to zero. For example, 500 points followed by a Jump leaves 0.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            // Once finished, all events are ignored, so a later roll or jump cannot clear a
            // completed goal.
            if (IsFinished())
            {

            }
            else
            {
                if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
                {
                    PlusDoCount(num);
                }

                if (missionEvent == MissionDefine.MissionEventDefine.Roll)
                {
                    doCount = 0;
                }

                if (missionEvent == MissionDefine.MissionEventDefine.Jump)
                {
                    doCount = 0;
                }
            }
        }
        /// <summary>
        /// Counts as a single-run goal only until it is finished.
        /// </summary>
        public override bool IsSingleRun()
        {
            if (IsFinished())
            {
                return false;
            }
            return true;
        }
        public override string GetNumString()
        {
            return "个";
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_SingleRunNoRollNoJumpGetScore_1;
        }
    }

    //(1次)击败分队长大赛挑战
    public class MissionData_A_DefeatWeekScoreBoardRival : KMissionMgr.MissionData
    {
        public MissionData_A_DefeatWeekScoreBoardRival()
        {

        }
        /// <summary>
        /// Adds num for each A_DefeatWeekScoreboardRival event.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_DefeatWeekScoreboardRival)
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
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_DefeatWeekScoreBoardRival_1;
        }
    }

    //(1个)打开神秘盒子
    public class MissionData_A_OpenMysterBox : KMissionMgr.MissionData
    {
        public MissionData_A_OpenMysterBox()
        {

        }
        /// <summary>
        /// Each OpenAwardChest event adds num, so every chest opening counts, not just one kind.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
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
            return "个";
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_OpenMysterBox_1;
        }
    }

    //(1个)跑图时累计获得金币
    public class MissionData_A_RunningGetGold : KMissionMgr.MissionData
    {
        public MissionData_A_RunningGetGold()
        {

        }
        /// <summary>
        /// Adds num on each A_GetGoldInRunning event and keeps the total across runs.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_GetGoldInRunning)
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
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_RunningGetGold_1;
        }
    }


    //(1次)单次滑行道具>={0}
    public class MissionData_A_SingleRunSlip : KMissionMgr.MissionData
    {

        public MissionData_A_SingleRunSlip()
        {

        }
        /// <summary>
        /// Adds num on each SlipItem event. This class does not override GetNumString, so the base
        /// class's unit text is used.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.SlipItem)
            {
                PlusDoCount(num);

            }
        }
        public override bool IsSingleRun()
        {
            return false;
        }

        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_SingleRunSlip_1;
        }
    }

    //(1次)分队长大赛钻石周赛胜利
    public class MissionData_A_WeekScoreBoardAtDiamond : KMissionMgr.MissionData
    {

        public MissionData_A_WeekScoreBoardAtDiamond()
        {

        }
        /// <summary>
        /// Counts progress from A_WeekScoreBoardAtGold events, adding num each time.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_WeekScoreBoardAtGold)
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
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_WeekScoreBoardAtDiamond_1;
        }
    }

    //(1次)单次完成任务
    public class MissionData_A_SingleRunFinishMission : KMissionMgr.MissionData
    {

        public MissionData_A_SingleRunFinishMission()
        {

        }
        /// <summary>
        /// Adds num on each A_FinishedMission event.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_FinishedMission)
            {
                PlusDoCount(num);

            }
        }
        /// <summary>
        /// Counts as a single-run goal only until it is finished.
        /// </summary>
        public override bool IsSingleRun()
        {
            if (IsFinished())
            {
                return false;
            }
            return true;
        }
        public override string GetNumString()
        {
            return "次";
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_SingleRunFinishMission_1;
        }
    }
    //(1次)1局内没收集金币,结束得分最少>={0}
    public class MissionData_A_SingleRunNoCollectCoinGetScore : KMissionMgr.MissionData
    {
        public MissionData_A_SingleRunNoCollectCoinGetScore()
        {

        }
        /// <summary>
        /// Score must be earned without collecting coins. GetScore adds num, and any GetCoin event
        /// clears the progress to zero until the mission is finished.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (IsFinished())
            {

            }
            else
            {
                if (missionEvent == MissionDefine.MissionEventDefine.GetScore)
                {
                    PlusDoCount(num);
                }

                // Any coin pickup clears the progress, however small num is.
                if (missionEvent == MissionDefine.MissionEventDefine.GetCoin)
                {
                    doCount = 0;
                }
            }
        }
        public override bool IsSingleRun()
        {
            if (IsFinished())
            {
                return false;
            }
            return true;
        }
        public override string GetNumString()
        {
            return "次";
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_SingleRunNoCollectCoinGetScore_1;
        }
    }

    //(1次)单次携带x个魔法道具
    public class MissionData_A_EatEnchantItem : KMissionMgr.MissionData
    {
        public MissionData_A_EatEnchantItem()
        {

        }
        /// <summary>
        /// Adds num for each EatEnchantItem event.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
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
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_EatEnchantItem_1;
        }

    }

    //(1次)连续x次完成毎日任务每日任务
    public class MissionData_A_ContinuousFinishDailyMission : KMissionMgr.MissionData
    {
        public MissionData_A_ContinuousFinishDailyMission()
        {

        }
        /// <summary>
        /// Adds num for each A_CompleteDailyQuest event; the progress kept here has no reset step.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_CompleteDailyQuest)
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
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_ContinuousFinishDailyMission_1;
        }
    }

    //(1次)拥有x个不同角色
    public class MissionData_A_HaveMoreCharacter : KMissionMgr.MissionData
    {
        public MissionData_A_HaveMoreCharacter()
        {

        }
        /// <summary>
        /// Adds num for each A_GotNewCharacter event. As a cumulative type, every tier of its
        /// achievement receives the event.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_GotNewCharacter)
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
        /// <summary>
        /// Caps restored progress at the goal. For example, with a goal of 10 and a stored value of
        /// 12, doCount becomes 10.
        /// </summary>
        public override void InitInChild()
        {
            if (doCount >= GetMaxCount())
            {
                doCount = GetMaxCount();
            }
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_HaveMoreCharacter_1;
        }
    }

    //(1次)累计完成x个成就
    public class MissionData_A_FinishMission : KMissionMgr.MissionData
    {

        public MissionData_A_FinishMission()
        {

        }
        /// <summary>
        /// Adds num for each A_FinishedMission event. NotifyEvent feeds every tier of its
        /// achievement together.
        /// </summary>
        public override void NotifyEvent(MissionDefine.MissionEventDefine missionEvent, int num, System.Object type)
        {
            if (missionEvent == MissionDefine.MissionEventDefine.A_FinishedMission)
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
        /// <summary>
        /// Caps restored progress at the goal in the same way, so a value saved above the target
        /// shows as exactly the target.
        /// </summary>
        public override void InitInChild()
        {
            if (doCount >= GetMaxCount())
            {
                doCount = GetMaxCount();
            }
        }
        //任务数据的类型
        public override GameAttrDataMgr.RecordType GetRecordType()
        {
            return GameAttrDataMgr.RecordType.MissionData_A_FinishMission_1;
        }
    }
}
