/*
 * Runs the in-game HUD for one endless run, reading GameCore's running state every frame in
 * Update. In the Running state it advances the start-item window, the combo and double popups, the
 * pooled item-use bars, the skill cooldown, the coin and score labels, the death-run hint bar and
 * the life bar. In Resuming it counts down three seconds before calling ResumeRunning, and in Dead
 * it runs the death-choice countdown. StartRunning resets the per-run counters and widgets.
 * Outside code reports events through the Notify*, Set* and Init* methods, and the static
 * lifePoint is shared by every instance. Several widgets are driven by callbacks that return a
 * progress value, where 1 means finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start builds the item bars and wires the buttons, Update polls state each frame, and Init and
/// Open override the menu base to prepare the mini-score pool and reset the screen.
/// </summary>
public class KRunningMenu : KMenuBase
{
    public const bool DEBUG_RUNNING = false;

    public UISprite specialSkillIcon;
    public UISprite specialSkillCoolDownSpr;
    /// <summary>
    /// Returns the skill's cooldown progress. Update sets the fill to 1 minus this value, so 0
    /// draws a full sprite and 1 an empty one.
    /// </summary>
    CommCallbackReturnFloat specialSkillCallback;

    public bool enableUnityAds;
    public UIButton useProtectItemButton;
    public UILabel protectItemNumLabel;
    public UISprite proctedItemCooldownSpr;

    public KMenuModel_RivalComp rivalComp;

    public UISprite logo;

    #region item bar
    /// <summary>
    /// Seconds the start-item buttons stay offered. UpdateRunningStartUseItem closes the window
    /// only after this time and only once any rocket start has finished.
    /// </summary>
    public const float RUNNING_START_USE_ITEM_TIME_MAX = 5f;
    /// <summary>
    /// Per-run cap on uses of each start item. NotifyUsedRunningStartItem hides a button when its
    /// count reaches this value, and each item has three hint slots to match.
    /// </summary>
    public const int MAX_USE_RUNNING_START_USE_ITEM_TIME = 3;

    /// <summary>
    /// Maps an active item to the bar that shows it, so picking the same item up again re-inits
    /// that bar instead of taking a second one. NotifyRemoveItemUseBar removes entries and
    /// StartRunning clears the map.
    /// </summary>
    Dictionary<GameDefine.RunningItemData, KMenuModel_ItemUserBar> runningItemBarDict = new Dictionary<GameDefine.RunningItemData, KMenuModel_ItemUserBar>();
    /// <summary>
    /// Fixed pool of six bars built in Start. A bar counts as free when its GameObject is inactive.
    /// </summary>
    List<KMenuModel_ItemUserBar> itemUseBarList = new List<KMenuModel_ItemUserBar>();

    #region debug
    /// <summary>
    /// Timers advanced only by RunningDebug and read back by the Debug*Progress getters.
    /// </summary>
    float debugUseItemProgressTime = 0f;
    float debugUseItemMaxDuration = 0f;
    bool debugUsedItem = false;

    float debugEnchantItemProgressTime = 0f;
    float debugEnchantItemMaxDuration = 0f;
    bool debugGetEnchantItem = false;
    #endregion
    #endregion

    #region running mask item
    public UIButton scoreBoosterButton;
    public UIButton rocketStartButton;

    public UILabel scoreBoosterNumLabel;
    public UILabel rocketStartNumLabel;
    /// <summary>
    /// Reports rocket start progress. A null callback or a value of at least 1 counts as finished.
    /// </summary>
    CommCallbackReturnFloat rocketStartRetCallback;

    public Transform deathRunHintParent;
    public UISprite deathRunHintBarSpr;
    public Transform deathRunHintFadeSprTrans;
    /// <summary>
    /// Set by BtnCallback_DeathRun. While it is true, Update calls deathRunRetCallback every frame,
    /// so SetDeathRunCallback must have supplied a callback by then.
    /// </summary>
    bool deathRunHintFlag = false;
    CommCallbackReturnFloat deathRunRetCallback;

    public GameObject startItemHint_ScoreBooster_0;
    public GameObject startItemHint_ScoreBooster_1;
    public GameObject startItemHint_ScoreBooster_2;
    public GameObject startItemHint_RocketStart_0;
    public GameObject startItemHint_RocketStart_1;
    public GameObject startItemHint_RocketStart_2;

    public GameObject startItemHint_ScoreBooster_0_Empty;
    public GameObject startItemHint_ScoreBooster_1_Empty;
    public GameObject startItemHint_ScoreBooster_2_Empty;
    public GameObject startItemHint_RocketStart_0_Empty;
    public GameObject startItemHint_RocketStart_1_Empty;
    public GameObject startItemHint_RocketStart_2_Empty;
    #endregion

    #region wait 3 second
    public UILabel wait3SecondLabel;
    #endregion

    public UITable itemBarTable;
    public GameObject deathChoiceMenuToResultCollider;

    public UILabel weekItemLabel;
    public UILabel scoreRateLabel;
    /// <summary>
    /// Affects only the colour of the score-rate label. eatScoreDoubleItem takes priority over it
    /// in UpdateScoreRateLabel.
    /// </summary>
    bool usedScoreBoost;
    [HideInInspector]
    public bool eatScoreDoubleItem;
    public UILabel scoreLabel;
    public UILabel coinLabel;
    public UISprite coinFrameSpr;
    public UIButton pauseBtn;

    /// <summary>
    /// Seconds since the start-item window opened. It is reset in InitRunningStartItemMenu.
    /// </summary>
    float runningStartUseItemTime;
    /// <summary>
    /// 0 means the start-item window is closed. Any value of 1 or more lets
    /// UpdateRunningStartUseItem run.
    /// </summary>
    int runningStartUseItemState;
    int scoreBoosterUseCount;
    int rocketStartUseCount;

    /// <summary>
    /// Seconds spent in cooldown. It advances only while protectedItemState is 2.
    /// </summary>
    float protectedItemTime;
    /// <summary>
    /// 0 means ready, 1 means the shield bar is still running, and 2 means the 10-second cooldown.
    /// </summary>
    int protectedItemState;

    /// <summary>
    /// Seconds since the last InitCombo or InitDouble. Update uses them to schedule showing and
    /// hiding the popups.
    /// </summary>
    float combotime;
    float doubletime;

    public KRunningMenu()
    {
    }

    /// <summary>
    /// A null callback hides the skill widget. Type 0 picks one icon and any other value picks the
    /// other. The fill is reset to full so it looks ready until the first Update reads the
    /// callback.
    /// </summary>
    public void SetSpecialSkillCallback(CommCallbackReturnFloat callback, int type)
    {
        this.specialSkillCallback = callback;

        if (callback != null)
        {
            specialSkillCoolDownSpr.transform.parent.gameObject.SetActive(true);
            if(type == 0) {
                specialSkillIcon.spriteName = "icon_beixin01";
            } else {
                specialSkillIcon.spriteName = "icon_pifeng";
            }
        }
        else
        {
            specialSkillCoolDownSpr.transform.parent.gameObject.SetActive(false);
        }
        specialSkillCoolDownSpr.fillAmount = 1.0f;
    }

    /// <summary>
    /// Static, so all instances share it. It is kept between 0 and 100 by ReduceLife and Treatment,
    /// and StartRunning resets it to 100.
    /// </summary>
    public static int lifePoint;
    public GameObject[] lifeBarFill;
    public void ResetLife()
    {
        lifePoint = 100;
    }
    /// <summary>
    /// Returns true when life reaches zero or below and clamps it to 0. For example, 30 minus 40
    /// gives -10, which becomes 0 and returns true. The bar is redrawn before the clamp, but any
    /// value at or below 0 already hides every segment.
    /// </summary>
    public bool ReduceLife(int reduce)
    {
        lifePoint -= reduce;
        UpdateLifeComponent();
        if (lifePoint <= 0)
        {
            lifePoint = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Caps life at 100. For example, 90 plus 30 stores 100.
    /// </summary>
    public void Treatment(int treatPoint)
    {
        lifePoint += treatPoint;
        if (lifePoint >= 100)
        {
            lifePoint = 100;
        }
        UpdateLifeComponent();
    }

    /// <summary>
    /// Each of the four segments stands for 25 points, and the upper bounds are inclusive. So 75
    /// shows three segments, 60 shows three, 25 shows one, and 0 or below shows none.
    /// </summary>
    private void UpdateLifeComponent()
    {
        if(lifePoint > 75)
        {
            lifeBarFill[0].SetActive(true);
            lifeBarFill[1].SetActive(true);
            lifeBarFill[2].SetActive(true);
            lifeBarFill[3].SetActive(true);
        }
        else if (lifePoint <= 75 && lifePoint > 50)
        {
            lifeBarFill[0].SetActive(true);
            lifeBarFill[1].SetActive(true);
            lifeBarFill[2].SetActive(true);
            lifeBarFill[3].SetActive(false);
        }
        else if (lifePoint <= 50 && lifePoint > 25)
        {
            lifeBarFill[0].SetActive(true);
            lifeBarFill[1].SetActive(true);
            lifeBarFill[2].SetActive(false);
            lifeBarFill[3].SetActive(false);
        }
        else if (lifePoint <= 25 && lifePoint > 0)
        {
            lifeBarFill[0].SetActive(true);
            lifeBarFill[1].SetActive(false);
            lifeBarFill[2].SetActive(false);
            lifeBarFill[3].SetActive(false);
        }
        else
        {
            lifeBarFill[0].SetActive(false);
            lifeBarFill[1].SetActive(false);
            lifeBarFill[2].SetActive(false);
            lifeBarFill[3].SetActive(false);
        }

    }

    private void Start()
    {
        // Pause acts only in the Running state, so taps during the resume countdown or after death
        // do nothing.
        UIEventListener.Get(this.pauseBtn.gameObject).onClick = delegate(GameObject go)
        {
            if (GameCore.Instance.runningState == GameCore.RunningState.Running)
            {
                GameCore.Instance.PauseEndlessRunning();
            }
        };

        // Sets usedScoreBoost before the label refresh so the rate label turns to the boost colour
        // at once.
        UIEventListener.Get(this.scoreBoosterButton.gameObject).onClick = delegate(GameObject go)
        {
            if (GameCore.Instance.runningState == GameCore.RunningState.Running)
            {
                usedScoreBoost = true;
                GameCore.Instance.UseRunningStartItem(GameDefine.SingleUseItemType.UseItem_ScoreBooster, true);
                UpdateScoreRateLabel();
                Umeng.GA.Use(GameDefine.SingleUseItemType.UseItem_ScoreBooster+"", 1, 3000);
            }
        };
        UIEventListener.Get(this.rocketStartButton.gameObject).onClick = delegate(GameObject go)
        {
            if (GameCore.Instance.runningState == GameCore.RunningState.Running)
            {
                GameCore.Instance.UseRunningStartItem(GameDefine.SingleUseItemType.UseItem_RocketStart, true);
                Umeng.GA.Use(GameDefine.SingleUseItemType.UseItem_RocketStart+"", 1, 2000);
            }
        };

        // Skipping to the result needs three things: the death menu visible, no shop open over it,
        // and at least 0.5 s since it opened. The delay stops a tap carried over from the moment
        // of death from skipping the choice.
        UIEventListener.Get(this.deathChoiceMenuToResultCollider).onClick = delegate(GameObject go)
        {
            if(deadChoiceMenuParent.activeSelf &&
                !deathChoiceInChargeMenu &&
                deadChoiceTime >= 0.5f)
            {
                GameCore.Instance.EnterRunningResult();
            }
        };

        UIEventListener.Get(this.useProtectItemButton.gameObject).onClick = delegate(GameObject go)
        {
            PlayerController.instance.UseItemProtect();
            Umeng.GA.Use(GameDefine.ShopItemType.UseItem_ProtectItem+"", 1, 3000);
        };

        UIEventListener.Get(this.reviveButton.gameObject).onClick = BtnCallback_Revive;
        UIEventListener.Get(this.deathRunButton.gameObject).onClick = BtnCallback_DeathRun;

        // The bars are parented under itemBarTable at z -50, and CloseAllItemUseBar then hides
        // them all so every slot starts free.
        string prefabFileName = "Prefab/MenuModel/MenuModel_ItemUseBar";
        for (int i = 0; i < 6;i++)
        {
            GameObject itemUserBarGo = CommTools.CreatePrefabFromResources(prefabFileName);
            CommTools.SetToChild(itemUserBarGo.transform, this.itemBarTable.transform);
            CommTools.ResetTransformZ(itemUserBarGo.transform,-50);
            itemUseBarList.Add(itemUserBarGo.GetComponent<KMenuModel_ItemUserBar>());
        }

        CloseAllItemUseBar();
    }

    #region debug

    /// <summary>
    /// Starts the debug timer for a used item, with the item's duration as the limit.
    /// </summary>
    public void DebugInitUseItem(GameDefine.RunningItemData runningItemData)
    {
        debugUsedItem = true;
        debugUseItemProgressTime = 0f;
        debugUseItemMaxDuration = runningItemData.GetDuration();
    }

    public void DebugInitGetEnchantItem(GameDefine.RunningItemData enchantItem)
    {
        debugGetEnchantItem = true;
        debugEnchantItemProgressTime = 0;
        debugEnchantItemMaxDuration = enchantItem.GetDuration();
    }

    /// <summary>
    /// Adds frame time to each active debug timer and clears its flag once the item duration is
    /// reached. Update does not call this.
    /// </summary>
    public void RunningDebug()
    {
        if (debugUsedItem)
        {
            debugUseItemProgressTime += Time.deltaTime;
            if (debugUseItemProgressTime >= debugUseItemMaxDuration)
            {
                debugUsedItem = false;
            }
        }

        if (debugGetEnchantItem)
        {
            debugEnchantItemProgressTime += Time.deltaTime;
            if (debugEnchantItemProgressTime >= debugEnchantItemMaxDuration)
            {
                debugGetEnchantItem = false;
            }
        }
    }

    /// <summary>
    /// Ratio of elapsed time to duration, for example 1.5 s of 3 s gives 0.5.
    /// </summary>
    public float DebugUsedItemProgress()
    {
        return debugUseItemProgressTime / debugUseItemMaxDuration;
    }

    public float DebugGetEnchantItemProgress()
    {
        return debugEnchantItemProgressTime / debugEnchantItemMaxDuration;
    }
    #endregion

    #region running start item

    public void SetRocketStartCallback(CommCallbackReturnFloat callback)
    {
        this.rocketStartRetCallback = callback;
    }

    public void SetDeathRunCallback(CommCallbackReturnFloat callback)
    {
        this.deathRunRetCallback = callback;
    }

    /// <summary>
    /// Order matters here. UpdateComponent writes protectItemNumLabel, and ShowForTutorialComps
    /// later reads that text to decide on the protect button. The button is first shown and then
    /// hidden again by UpdateComponent if the stock is zero.
    /// </summary>
    public void StartRunning()
    {
        SetSpecialSkillCallback(null,0);
        CloseAllItemUseBar();
        runningItemBarDict.Clear();

        InitRunningStartItemMenu();

        useProtectItemButton.gameObject.SetActive(true);

        UpdateComponent();

        rivalComp.InitStart();

        // Dropping the last run's callbacks stops a finished rocket start or death run from
        // affecting this run.
        rocketStartRetCallback = null;
        deathRunRetCallback = null;
        
        this.deathRunHintParent.gameObject.SetActive(false);
        this.deathRunHintFlag = false;
        this.scoreRateLabel.color = new Color(1.0f, 1.0f, 1.0f);

        ResetProtectedItemCooldown();
        ResetLife();
        this.usedScoreBoost = false;
        this.eatScoreDoubleItem = false;

        if (GameCore.Instance.GetTutorialFlag())
        {
            HideForTutorialComps();
        }
        else
        {
            ShowForTutorialComps();
            // These checks only set usedScoreBoost, which changes the label colour. The rate shown
            // comes from GameAttrDataMgr.
            if(HDailyActivity.GetDayOfWeek() == DayOfWeek.Thursday && GameManager.instance.IsActivityCharacter())
            {
                this.usedScoreBoost = true;
                UpdateScoreRateLabel();
            }

            int nowChar = KPlayerCharMgr.Instance.GetNowSelectCharIDReal();
            int nowSkin = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);
            // Character ID 4 with skin ID 2 gets the boost colour. Character ID 1 with skin ID 2
            // fires a rocket start through GameCore with false as the second argument, and state 1
            // keeps the window open until that rocket start reports done.
            if (nowChar == 4 && nowSkin == 2)
            {
                this.usedScoreBoost = true;
                UpdateScoreRateLabel();
            }

            if (nowChar == 1 && nowSkin == 2)
            {
                GameCore.Instance.UseRunningStartItem(GameDefine.SingleUseItemType.UseItem_RocketStart, false);
                runningStartUseItemState = 1;
            }
        }

    }

    /// <summary>
    /// The label gets the count even when it is zero. The text "0" is what
    /// UpdateRunningStartUseItem and ShowForTutorialComps test before showing the protect button.
    /// </summary>
    public void UpdateComponent()
    {
        weekItemLabel.text = WeekMissionMgr.Instance.GetWeekItemLabelString();

        int protectItemNum = GameCore.Instance.GetSingleUseItemNum(GameDefine.SingleUseItemType.UseItem_ProtectItem);

        if (protectItemNum == 0)
        {
            useProtectItemButton.gameObject.SetActive(false);
        }
        else
        {
            useProtectItemButton.gameObject.SetActive(true);
        }
        protectItemNumLabel.text = protectItemNum+"";
    }

    public int GetScoreBoosterUseCount()
    {
        return scoreBoosterUseCount;
    }

    /// <summary>
    /// Item types other than the two start items return false. For the two, the per-run use count
    /// is compared with the cap.
    /// </summary>
    public bool CheckAllowUseRunningStartUseItem(GameDefine.SingleUseItemType itemType)
    {
        switch (itemType)
        {
            case GameDefine.SingleUseItemType.UseItem_ScoreBooster:
                return scoreBoosterUseCount <= MAX_USE_RUNNING_START_USE_ITEM_TIME;
            case GameDefine.SingleUseItemType.UseItem_RocketStart:
                return rocketStartUseCount <= MAX_USE_RUNNING_START_USE_ITEM_TIME;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Resets the per-run counters and shows each start button only when its stored stock is above
    /// zero. The window opens (state 1) if either item is in stock. All filled hints and their
    /// parent are hidden, and all six empty placeholders are shown.
    /// </summary>
    private void InitRunningStartItemMenu()
    {
        rocketStartUseCount = 0;
        scoreBoosterUseCount = 0;

        runningStartUseItemTime = 0f;

        int rocketStartNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_RocketStart);
        int scoreBoosterNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_ScoreBooster);

        if (rocketStartNum > 0)
        {
            this.rocketStartButton.gameObject.SetActive(true);
        }
        else
        {
            this.rocketStartButton.gameObject.SetActive(false);
        }

        if (scoreBoosterNum > 0)
        {
            this.scoreBoosterButton.gameObject.SetActive(true);
        }
        else
        {
            this.scoreBoosterButton.gameObject.SetActive(false);
        }

        // For example, 0 rockets and 2 boosters shows only the booster button and opens the
        // window.
        if (rocketStartNum <= 0 && scoreBoosterNum <= 0)
        {
            runningStartUseItemState = 0;
        }
        else
        {
            runningStartUseItemState = 1;
        }

        UpdateRunningStartItemComponent();

        this.startItemHint_ScoreBooster_0.transform.parent.gameObject.SetActive(false);

        GameObject[] startItemHint_ScoreBooster = new GameObject[] { this.startItemHint_ScoreBooster_0, this.startItemHint_ScoreBooster_1, this.startItemHint_ScoreBooster_2, this.startItemHint_RocketStart_0, this.startItemHint_RocketStart_1, this.startItemHint_RocketStart_2 };
        for (int i = 0; i < startItemHint_ScoreBooster.Length; i++)
        {
            startItemHint_ScoreBooster[i].gameObject.SetActive(false);
        }

        GameObject[] startItemHint_ScoreBooster_Empty = new GameObject[] { this.startItemHint_ScoreBooster_0_Empty, this.startItemHint_ScoreBooster_1_Empty, this.startItemHint_ScoreBooster_2_Empty, this.startItemHint_RocketStart_0_Empty, this.startItemHint_RocketStart_1_Empty, this.startItemHint_RocketStart_2_Empty };
        for (int i = 0; i < startItemHint_ScoreBooster_Empty.Length; i++)
        {
            startItemHint_ScoreBooster_Empty[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Labels show the stored stock, which this method re-reads after every use so the counts drop.
    /// </summary>
    private void UpdateRunningStartItemComponent()
    {
        int rocketStartNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_RocketStart);
        int scoreBoosterNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_ScoreBooster);

        this.rocketStartNumLabel.text = string.Empty + rocketStartNum;
        this.scoreBoosterNumLabel.text = string.Empty + scoreBoosterNum;

        UpdateScoreRateLabel();
    }

    /// <summary>
    /// The colour follows a priority order: green when a double-score item is active, otherwise
    /// orange when the boost flag is set, otherwise white. The text is "x" followed by the current
    /// rate.
    /// </summary>
    public void UpdateScoreRateLabel()
    {
        if (this.eatScoreDoubleItem)
        {
            this.scoreRateLabel.color = new Color(103.0f / 255.0f, 255.0f / 255.0f, 43.0f / 255.0f);
        }
        else if (this.usedScoreBoost)
        {
            this.scoreRateLabel.color = new Color(255.0f / 255.0f, 182.0f / 255.0f, 51.0f / 255.0f);
        }
        else
        {
            this.scoreRateLabel.color = new Color(1f, 1f, 1f);
        }
        this.scoreRateLabel.text = "x" + GameAttrDataMgr.Instance.GetRunningGameScoreRate();
    }



    /// <summary>
    /// Shows the hint row and raises the use count. It hides the button at the cap or when stock is
    /// gone, then swaps the empty placeholder at slot count-1 for its filled hint. For example, a
    /// second booster use makes the count 2, hides slot 1's empty marker and shows filled slot 1.
    /// </summary>
    public void NotifyUsedRunningStartItem(GameDefine.SingleUseItemType itemType)
    {
        this.startItemHint_ScoreBooster_0.transform.parent.gameObject.SetActive(true);

        switch (itemType)
        {
            case GameDefine.SingleUseItemType.UseItem_ScoreBooster:
                scoreBoosterUseCount += 1;

                bool dontHaveScoreBoosterItem = (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_ScoreBooster) <= 0);

                if (scoreBoosterUseCount >= MAX_USE_RUNNING_START_USE_ITEM_TIME || dontHaveScoreBoosterItem)
                {
                    this.scoreBoosterButton.gameObject.SetActive(false);
                }

                GameObject[] startItemHint_ScoreBooster = new GameObject[] { this.startItemHint_ScoreBooster_0, this.startItemHint_ScoreBooster_1, this.startItemHint_ScoreBooster_2 };

                if (scoreBoosterUseCount - 1 == 0)
                {
                    startItemHint_ScoreBooster_0_Empty.gameObject.SetActive(false);
                }
                else if (scoreBoosterUseCount - 1 == 1)
                {
                    startItemHint_ScoreBooster_1_Empty.gameObject.SetActive(false);
                }
                else if (scoreBoosterUseCount - 1 == 2)
                {
                    startItemHint_ScoreBooster_2_Empty.gameObject.SetActive(false);
                }

                startItemHint_ScoreBooster[scoreBoosterUseCount - 1].gameObject.SetActive(true);

                break;
            case GameDefine.SingleUseItemType.UseItem_RocketStart:

                rocketStartUseCount += 1;

                // The protect button is hidden during a rocket start, and
                // UpdateRunningStartUseItem shows it again once the rocket start callback reports
                // done.
                this.useProtectItemButton.gameObject.SetActive(false);

                bool dontHaveRocketStartItem = (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_RocketStart) <= 0);

                if (rocketStartUseCount >= MAX_USE_RUNNING_START_USE_ITEM_TIME || dontHaveRocketStartItem)
                {
                    this.rocketStartButton.gameObject.SetActive(false);
                }

                GameObject[] startItemHint_RocketStart = new GameObject[] { this.startItemHint_RocketStart_0, this.startItemHint_RocketStart_1, this.startItemHint_RocketStart_2 };

                if (rocketStartUseCount - 1 == 0)
                {
                    startItemHint_RocketStart_0_Empty.gameObject.SetActive(false);
                }
                else if (rocketStartUseCount - 1 == 1)
                {
                    startItemHint_RocketStart_1_Empty.gameObject.SetActive(false);
                }
                else if (rocketStartUseCount - 1 == 2)
                {
                    startItemHint_RocketStart_2_Empty.gameObject.SetActive(false);
                }

                startItemHint_RocketStart[rocketStartUseCount - 1].gameObject.SetActive(true);

                break;

            default:
                Debug.LogError(" Illegal Running Start Item Type:" + itemType);
                break;
        }

        UpdateRunningStartItemComponent();
    }
    #endregion

    #region resuming
    float wait3Second;
    #endregion

    /// <summary>
    /// If the rocket start is still running at 5 s, the window stays open until its callback
    /// reaches 1. With no rocket start, it closes at exactly 5 s.
    /// </summary>
    private void UpdateRunningStartUseItem()
    {
        if (runningStartUseItemState >= 1)
        {
            runningStartUseItemTime += Time.deltaTime;

            bool isRocketStartDone = (rocketStartRetCallback == null || rocketStartRetCallback() >= 1f);

            if(isRocketStartDone && protectItemNumLabel.text != "0")
            {
                useProtectItemButton.gameObject.SetActive(true);
            }

            if (runningStartUseItemTime >= RUNNING_START_USE_ITEM_TIME_MAX && isRocketStartDone)
            {
                CloseRunningStartUseItemMenu();
            }
        }
    }

    /// <summary>
    /// State 0 stops UpdateRunningStartUseItem from running. Both buttons and the hint row are
    /// hidden.
    /// </summary>
    public void CloseRunningStartUseItemMenu()
    {
        runningStartUseItemState = 0;

        this.scoreBoosterButton.gameObject.SetActive(false);
        this.rocketStartButton.gameObject.SetActive(false);

        this.startItemHint_ScoreBooster_0.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes every pooled bar but leaves runningItemBarDict as it is. StartRunning clears the map
    /// separately.
    /// </summary>
    public void CloseAllItemUseBar()
    {
        for (int i = 0; i < itemUseBarList.Count; i++)
        {
            itemUseBarList[i].Close();
        }
        UpdateItemUseBarTable();
    }

    #region item bar

    /// <summary>
    /// Becomes true only after more than one second of the cooldown phase, since protectedItemTime
    /// advances only in state 2.
    /// </summary>
    public bool ProtectItemInCooldown()
    {
        return this.protectedItemTime > 1f;
    }

    public void ResetProtectedItemCooldown()
    {
        this.protectedItemState = 0;
        protectedItemTime = 0f;
        this.proctedItemCooldownSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the cooldown overlay at full and enters state 1, then refreshes the stock count and
    /// button through UpdateComponent.
    /// </summary>
    public void NotifyUsedProtectItem()
    {
        this.proctedItemCooldownSpr.gameObject.SetActive(true);
        this.proctedItemCooldownSpr.fillAmount = 1f;
        this.protectedItemState = 1;
        UpdateComponent();

        KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.UseSingleUseItem, 1, GameDefine.SingleUseItemType.UseItem_ProtectItem);
    }

    /// <summary>
    /// In state 1 it waits for the bar's progress to reach 1, then moves to cooldown and makes the
    /// bar flicker. In state 2 the overlay fill is 1 minus t/10, for example 2.5 s gives 0.75. At
    /// 10 s it closes the bar and resets to state 0. State 0 does nothing.
    /// </summary>
    public void UpdateProtectedItemBar(KMenuModel_ItemUserBar bar ,float progress)
    {
        switch (this.protectedItemState)
        {
            case 1:
                if (progress >= 1)
                {
                    this.protectedItemTime = 0f;
                    this.protectedItemState = 2;
                    bar.StartFlicker();
                }
                break;
            case 2:
                this.protectedItemTime += Time.deltaTime;

                float protectedItemCooldownProgress = 1 - this.protectedItemTime/10f;
                this.proctedItemCooldownSpr.fillAmount = protectedItemCooldownProgress;
                if (this.protectedItemTime >= 10)
                {
                    bar.Close();
                    ResetProtectedItemCooldown();
                }
                break;
        }
    }
   
    /// <summary>
    /// Both the active shield and its cooldown block reuse. Only state 0 allows it.
    /// </summary>
    public bool CheckAllowUseProtectItem()
    {
        return protectedItemState == 0;
    }


    /// <summary>
    /// A repeat of an item already shown re-inits its bar with the new callback. Otherwise the
    /// first inactive bar is taken. If all six are active, the item gets no bar and no map entry,
    /// but the double-score flag below is still set.
    /// </summary>
    public void NotifyItemUseBar(GameDefine.RunningItemData runningItemData, CommCallbackReturnFloat progressCallback)
    {
        if(runningItemBarDict.ContainsKey(runningItemData))
        {
            this.runningItemBarDict[runningItemData].Init(runningItemData, progressCallback);
        }
        else
        {
            for (int i = 0; i < this.itemUseBarList.Count; i++)
            {
                if (!this.itemUseBarList[i].gameObject.activeSelf)
                {
                    this.itemUseBarList[i].Init(runningItemData, progressCallback);
                    this.itemUseBarList[i].Open();

                    this.runningItemBarDict.Add(runningItemData, this.itemUseBarList[i]);
                    break;
                }
            }
        }

        if (runningItemData.shopItemType == GameDefine.ShopItemType.ItemLevel_DoubleScore)
        {
            this.eatScoreDoubleItem = true;
            UpdateScoreRateLabel();
        }

        UpdateItemUseBarTable();
    }

    private void UpdateItemUseBarTable()
    {
        // Makes the UITable lay out its children again, so opened and closed bars close up their
        // gaps.
        this.itemBarTable.repositionNow = true;
    }

    /// <summary>
    /// Null is ignored. Only the mapping is removed, and the bar itself is not closed here.
    /// </summary>
    public void NotifyRemoveItemUseBar(GameDefine.RunningItemData runningItemData)
    {
        if (runningItemData != null)
        {
            runningItemBarDict.Remove(runningItemData);

            UpdateItemUseBarTable();
        }
    }
    #endregion

    /// <summary>
    /// Hides the countdown and the death menu, then restarts the logo's alpha tween from full
    /// opacity.
    /// </summary>
    public override void Open(float v, object sysObj)
    {
        base.Open(v, sysObj);
        wait3SecondLabel.transform.parent.gameObject.SetActive(false);
        deadChoiceMenuParent.SetActive(false);

        //增加logo动画
        logo.gameObject.SetActive(true);
        logo.color = new Color(1f, 1f, 1f,1f);
        logo.GetComponent<TweenAlpha>().enabled=true;
        logo.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    #region tutorial
    /// <summary>
    /// The score block is the score label's grandparent, so the whole panel is hidden with it.
    /// </summary>
    private void HideForTutorialComps()
    {
        this.pauseBtn.transform.parent.gameObject.SetActive(false);
        this.scoreLabel.transform.parent.parent.gameObject.SetActive(false);
        this.useProtectItemButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Never hides the protect button. It shows it only when the stock label last written by
    /// UpdateComponent is not "0".
    /// </summary>
    public void ShowForTutorialComps()
    {
        this.pauseBtn.transform.parent.gameObject.SetActive(true);
        this.scoreLabel.transform.parent.parent.gameObject.SetActive(true);

        if (this.protectItemNumLabel.text != "0")
        {
            this.useProtectItemButton.gameObject.SetActive(true);
        } 
    }
    #endregion

   
    void Update()
    {
        if (GameCore.Instance.runningState == GameCore.RunningState.Running)
        {
            UpdateRunningStartUseItem();

            // The shared combo effect object is deactivated once its animation stops playing.
            if (!combofx.isPlaying)
            {
                combofx.gameObject.SetActive(false);
            }

            // The combo popup stays hidden for 0–0.2 s, shows for 0.2–0.7 s and hides again until
            // 3 s. After 3 s, StopCombo banks the score and resets the count. Another InitCombo
            // before then restarts the timer.
            if (isComboChain)
            {
                combotime += Time.deltaTime;
                if (combotime > 0.2f && combotime <= 0.7f)
                {
                    ShowCombo();
                }
                if (combotime > 0.7f && combotime <= 3f)
                {
                    HideCombo();
                }
                if (combotime > 3f)
                {
                    StopCombo();
                    isComboChain = false;
                }
            }

            // The double popup shows for 0.2–0.7 s after InitDouble and then hides for good.
            if (isdoubleshow)
            {
                doubletime += Time.deltaTime;
                if (doubletime > 0.2f && doubletime <= 0.7f)
                {
                    ShowDouble();
                }
                if (doubletime > 0.7f)
                {
                    HideDouble();
                    isdoubleshow = false;
                }
            }


            // Bars update only in the Running state, so they freeze while paused, resuming or
            // dead.
            for (int i = 0; i < itemUseBarList.Count; i++)
            {
                itemUseBarList[i].UpdateFrame();
            }

            //special Skill
            if (specialSkillCallback != null)
            {
                float specialSkillCoolDownProgress = specialSkillCallback();
                specialSkillCoolDownSpr.fillAmount = 1.0f - specialSkillCoolDownProgress;
            }

            //running coin
            string coinString = GameAttrDataMgr.Instance.GetRunningGameCoinString();
            this.coinLabel.text = coinString;

            // The frame grows 18 px per extra character. For example, "1234" gives 84 + 3 × 18 =
            // 138.
            int baseWidth = 84;
            int widthOffset = 18;
            int frameWidth = baseWidth + (coinString.Length - 1) * widthOffset;
            this.coinFrameSpr.width = frameWidth;

            this.scoreLabel.text = GameAttrDataMgr.Instance.GetRunningGetScoreString();
            rivalComp.UpdateFrame(GameAttrDataMgr.Instance.GetRunningGetScore());

            // The fill is 1 minus the death-run progress, clamped at 0. For example, progress 0.4
            // gives fill 0.6, a count of 150 and a fade x of -125 + 156 = 31. The bar hides once
            // the count drops to 1 or below (fill under 0.008), and the whole hint hides at 0.
            if (deathRunHintFlag)
            {
                float deathRunHintFillAmount = 1.0f - deathRunRetCallback();
                if (deathRunHintFillAmount <= 0)
                {
                    deathRunHintFillAmount = 0.0f;
                }
                int deathRunHintIntCount = (int)(250f * deathRunHintFillAmount);
                if (deathRunHintIntCount <= 1)
                {
                    this.deathRunHintBarSpr.gameObject.SetActive(false);
                }

                this.deathRunHintBarSpr.fillAmount = deathRunHintFillAmount;

                float deathRunHintFadeSprTransLocalPositionX = -125 + 260 * deathRunHintFillAmount;
                this.deathRunHintFadeSprTrans.localPosition = new Vector3(deathRunHintFadeSprTransLocalPositionX, -277f);

                if (deathRunHintFillAmount <= 0)
                {
                    this.deathRunHintBarSpr.gameObject.SetActive(false);
                    this.deathRunHintParent.gameObject.SetActive(false);
                }
            }

            UpdateLifeComponent();
        }
        else if (GameCore.Instance.runningState == GameCore.RunningState.Resuming)
        {
            // Counts down in whole seconds. For example, 1.4 s truncates to 1 and shows "2".
            // Reaching 3 hides the label and resumes.
            this.wait3Second += Time.deltaTime;
            int wait3SecondInt = (int)this.wait3Second;

            string wait3SecondString = string.Empty + (3 - wait3SecondInt);
            this.wait3SecondLabel.text = wait3SecondString;

            if (wait3SecondInt >= 3)
            {
                this.wait3SecondLabel.transform.parent.gameObject.SetActive(false);
                GameCore.Instance.ResumeRunning();
            }
        }
        else if (GameCore.Instance.runningState == GameCore.RunningState.Dead)
        {
            UpdateDeadChoiceMenu();
        }
    }
    

    /// <summary>
    /// Must be called before the Resuming state begins, since it zeroes wait3Second. Otherwise the
    /// countdown would start from the previous value.
    /// </summary>
    public void StartWait3SecondForRunning()
    {
        this.wait3SecondLabel.transform.parent.gameObject.SetActive(true);
        this.wait3Second = 0;
        this.wait3SecondLabel.text = "3";
        UITweener play = this.wait3SecondLabel.GetComponent<UITweener>();
        play.ResetToBeginning();
    }

    #region death choice menu
    /// <summary>
    /// Seconds before the death menu moves on to the result on its own. OpenDeadChoiceMenu shortens
    /// this to 2.5 s when a death run is already under way.
    /// </summary>
    public const float deadChoiceOverTime = 3.5f;
    private const int DeadChoice_High = 280;
    private const int DeadChoice_Short = 200;
    public GameObject deadChoiceMenuParent;
    public UISprite deadChoiceCooldownSpr;

    public UILabel ownGoldLabel;
    public UILabel ownBoomLabel;

    public UILabel deadReviveTitle;
    public UILabel deadReviveGoldNumLabel;
    public UIButton reviveButton;
    public UIButton deathRunButton;

    private float deadChoiceTime;
    private float deadChoiceTimeMax;
    /// <summary>
    /// While true, the death countdown is frozen because a shop is open. It is set by each
    /// shop-opening path and cleared by their close callbacks or by OpenDeadChoiceMenu.
    /// </summary>
    bool deathChoiceInChargeMenu;

    /// <summary>
    /// If the quick-buy menu opens, the countdown pauses and the death menu opens when that menu
    /// closes. Otherwise the death menu opens at once.
    /// </summary>
    public void OpenBuyRelieveSkillMenu()
    {
        KMenuBase openedMenu = KMenuDefine.OpenQuickBuyRelieveSkill();
        if (openedMenu != null)
        {
            deathChoiceInChargeMenu = true;
            CommCallbackWithSysObj callback = delegate(object tmpGo)
            {
                this.OpenDeadChoiceMenu();
            };
            openedMenu.SetCloseCallback(callback, null);
        }
        else
        {
            OpenDeadChoiceMenu();
        }
    }

    /// <summary>
    /// Resets the countdown, hides all item bars and fills in the gold, bomb and revive-cost
    /// labels. A cost of zero switches to the free-revive wording.
    /// </summary>
    public void OpenDeadChoiceMenu()
    { 
        deadChoicebg.height = DeadChoice_Short;
        deadChoiceMenuParent.SetActive(true);
        deadChoiceTime = 0f;

        deadChoiceTimeMax = deadChoiceOverTime;

        CloseAllItemUseBar();

        int ownGoldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
        this.ownGoldLabel.text = string.Empty + ownGoldNum;

        int ownBoomNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_DeathRun);
        this.ownBoomLabel.text = string.Empty + ownBoomNum;

        int needGoldNum = GameAttrDataMgr.Instance.GetRunnerReviveNeedGold();
        if (needGoldNum == 0)
        {
            deadReviveTitle.text = "特权复活";
            deadReviveGoldNumLabel.text = "免费";
        }
        else
        {
            deadReviveTitle.text = "救我！";
            deadReviveGoldNumLabel.text = string.Empty + needGoldNum;
        }

        this.deadChoiceCooldownSpr.fillAmount = 1f;

        deathChoiceInChargeMenu = false;
        //没赢得炸弹，这个时候直接点了炸弹按钮，就不用显示死亡机会菜单了
        if (deathRunRetCallback != null)
        {
            this.deadChoiceMenuParent.SetActive(false);
            deadChoiceTimeMax = 2.5f;
        }
    }

    public void CloseDeadChoiceMenu()
    {
        deadChoiceMenuParent.SetActive(false);
    }

    /// <summary>
    /// Progress is time divided by the limit, capped at 1. For example, 1.75 s of 3.5 s gives 0.5
    /// and a half-full ring. At 1 the run goes to the result.
    /// </summary>
    private void UpdateDeadChoiceMenu()
    {
        if (!deathChoiceInChargeMenu)
        {
            deadChoiceTime += Time.deltaTime;
            float cooldownProgress = deadChoiceTime / deadChoiceTimeMax;
            if (cooldownProgress >= 1f)
            {
                cooldownProgress = 1f;
            }
            this.deadChoiceCooldownSpr.fillAmount = 1f - cooldownProgress;

            if (cooldownProgress >= 1f)
            {
                GameCore.Instance.EnterRunningResult();
            }
        }
    }

    /// <summary>
    /// A cost of zero or less revives for free, and enough gold is spent before reviving. With too
    /// little gold, the countdown pauses and either the gold bag is bought directly when the shop
    /// red point is set or the shop menu opens. Closing that menu refreshes the gold label and
    /// restarts the countdown from 0.
    /// </summary>
    private void BtnCallback_Revive(GameObject go)
    {
        int needGoldNum = GameAttrDataMgr.Instance.GetRunnerReviveNeedGold();
        if (needGoldNum <= 0)
        {
            GameCore.Instance.ReviveRunning();
        }
        else
        {
            int ownGoldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
            if (needGoldNum > ownGoldNum)
            {
                deathChoiceInChargeMenu = true;
                if (GameCore.Instance.isRed(RedPointDatamanager.RedType.Shop))
                {
                    GameCore.Instance.BuyItemCallback(GameDataMgr.Instance.shopItemData_Gold_Bag_Medium, null);
                }
                else
                {
                    KRMBShopMenu rmbShopMenu = (KRMBShopMenu)KMenuMgr.Instance.OpenMenu(GameMenu.RMBShop, true);
                    rmbShopMenu.SetCloseCallback(delegate(object sysObj)
                    {
                        deathChoiceInChargeMenu = false;

                        ownGoldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
                        this.ownGoldLabel.text = string.Empty + ownGoldNum;

                        deadChoiceTime = 0;
                    }, null);

                }
            }
            else
            {
                GameCore.Instance.SpendGold(needGoldNum, true);
                GameCore.Instance.ReviveRunning();
            }
        }
    }

    /// <summary>
    /// With stock, the stored count drops by one before GameCore.UseDeathRun, and the hint bar is
    /// shown for Update to drain. Without stock, the item shop opens with the countdown paused, and
    /// closing it refreshes the bomb count and restarts the countdown.
    /// </summary>
    private void BtnCallback_DeathRun(GameObject go)
    {
        int ownSkillNum = GameAttrDataMgr.Instance.GetItemNumByShopItemType(GameDefine.ShopItemType.UseItem_DeathRun);
        if (ownSkillNum > 0)
        {
            int afterUseSkillNum = ownSkillNum - 1;
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_DeathRun, afterUseSkillNum);

            GameCore.Instance.UseDeathRun();
            this.deathRunHintParent.gameObject.SetActive(true);
            this.deathRunHintBarSpr.gameObject.SetActive(true);
            deathRunHintFlag = true;
        }
        else
        {
            deathChoiceInChargeMenu = true;
            KUseItemShop useItemShop = (KUseItemShop)KMenuMgr.Instance.OpenMenu(GameMenu.UseItemShop, true);
            useItemShop.SetCloseCallback(delegate(object sysObj)
            {
                deathChoiceInChargeMenu = false;

                int ownBoomNum = GameCore.Instance.GetSingleUseItemNum(GameDefine.SingleUseItemType.UseItem_DeathRun);
                this.ownBoomLabel.text = string.Empty + ownBoomNum;

                deadChoiceTime = 0;
            }, null);
        }
    }
    public UISprite deadChoicebg;
    #endregion

    public UISpriteAnimation combofx;
    public UISprite combo;
    public UILabel lab_combonum;
    public UILabel lab_scorenum;
    public GameObject comboobj;
    /// <summary>
    /// Grows with each InitCombo and is reset to 0 by StopCombo.
    /// </summary>
    public int combnum;
    private bool isComboChain;

    public UISprite sp_double;
    public UILabel lab_coinnum;
    public GameObject doubleobj;
    private bool isdoubleshow;

    /// <summary>
    /// Each call extends the chain and restarts the timer. The preview score is (n+37) × n × rate,
    /// for example n=3 at rate 2 gives 40 × 3 × 2 = 240. The labels stay hidden until Update shows
    /// them at 0.2 s, and the double popup is hidden because both use combofx.
    /// </summary>
    public void InitCombo()
    {
        combotime = 0;
        combnum++;
        isComboChain = true;

        combofx.gameObject.SetActive(true);
        comboobj.SetActive(true);
        doubleobj.SetActive(false);

        combofx.ResetToBeginning();
        lab_combonum.text = combnum.ToString();
        lab_scorenum.text = "+" + (combnum + 37) * combnum * GameAttrDataMgr.Instance.GetRunningGameScoreRate();

        combo.gameObject.SetActive(false);
        lab_combonum.gameObject.SetActive(false);
        lab_scorenum.gameObject.SetActive(false);
    }
    public void ShowCombo()
    {
        combo.gameObject.SetActive(true);
        lab_combonum.gameObject.SetActive(true);
        lab_scorenum.gameObject.SetActive(true);
    }
    public void HideCombo()
    {
        combo.gameObject.SetActive(false);
        lab_combonum.gameObject.SetActive(false);
        lab_scorenum.gameObject.SetActive(false);
    }

    /// <summary>
    /// Score is added only while a chain is active. The count is reset either way.
    /// </summary>
    public void StopCombo()
    {
        if (isComboChain)
        {
            AddComboScore();
            isComboChain = false;
        }
        combnum = 0;
    }

    public void AddComboScore()
    {
        // Adds (n+37) × n, for example n=3 adds 120.
        GameAttrDataMgr.Instance.AddRunningGetScore((combnum + 37) * combnum);
    }
    /// <summary>
    /// Uses the same combofx as the combo popup and hides the combo object so only one popup shows.
    /// </summary>
    public void InitDouble(int coinnum)
    {
        doubletime = 0;
        lab_coinnum.text = coinnum.ToString();
        sp_double.gameObject.SetActive(false);
        lab_coinnum.gameObject.SetActive(false);
        comboobj.SetActive(false);
        doubleobj.SetActive(true);
        combofx.gameObject.SetActive(true);
        combofx.ResetToBeginning();
        isdoubleshow = true;
    }
    public void ShowDouble()
    {
        sp_double.gameObject.SetActive(true);
        lab_coinnum.gameObject.SetActive(true);
    }
    public void HideDouble()
    {
        sp_double.gameObject.SetActive(false);
        lab_coinnum.gameObject.SetActive(false);
    }

    #region mini score

    public GameObject center;
    /// <summary>
    /// Pool of mini-score popups. A popup is reused when its GameObject is inactive.
    /// </summary>
    List<KMenuModel_MiniScore> scorelist = new List<KMenuModel_MiniScore>();

    /// <summary>
    /// Creates five popups up front under center at z -10, so ShowMiniScore rarely has to load the
    /// prefab.
    /// </summary>
    public override void Init()
    {
        base.Init();
        string prefabFileName = "Prefab/MenuModel/MenuModel_MiniScore";
        UnityEngine.Object obj = Resources.Load(prefabFileName);
        for (int i = 0; i < 5; i++)
        {
            GameObject tmpGo = UnityEngine.Object.Instantiate(obj) as GameObject;
            scorelist.Add(tmpGo.GetComponent<KMenuModel_MiniScore>());
            CommTools.SetToChild(tmpGo.transform, center.transform);
            CommTools.ResetTransformZ(tmpGo.transform, -10);

        }
    }

    /// <summary>
    /// Subtracts half the screen size from the position, so on a 1920×1080 screen the point (960,
    /// 540) becomes (0, 0) relative to center. The first inactive popup is reused. If none is free,
    /// the pool grows by one and never shrinks.
    /// </summary>
    public void ShowMiniScore(int score, Vector3 pos)
    {
        bool needNew = true;
        pos.x -= Screen.width / 2f;
        pos.y -= Screen.height / 2f;
        for (int i = 0; i < scorelist.Count; i++)
        {
            if (!scorelist[i].gameObject.activeSelf)
            {
                scorelist[i].Show(score);
                scorelist[i].gameObject.transform.localPosition = pos;
                needNew = false;
                break;
            }
        }
        if (needNew)
        {
            string prefabFileName = "Prefab/MenuModel/MenuModel_MiniScore";
            UnityEngine.Object obj = Resources.Load(prefabFileName);
            GameObject tmpGo = UnityEngine.Object.Instantiate(obj) as GameObject;
            scorelist.Add(tmpGo.GetComponent<KMenuModel_MiniScore>());
            CommTools.SetToChild(tmpGo.transform, center.transform);
            CommTools.ResetTransformZ(tmpGo.transform, -10);
            scorelist[scorelist.Count - 1].Show(score);
            scorelist[scorelist.Count - 1].gameObject.transform.localPosition = pos;
        }
    }
    #endregion
}
