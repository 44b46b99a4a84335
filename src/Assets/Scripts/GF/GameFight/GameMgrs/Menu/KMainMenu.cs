/*
 * Drives the main menu. Start wires each button to open a menu, toggle sound or start an endless
 * run, and Open refreshes the labels and the visible controls. Outside the tutorial, Open also
 * updates the badge on the Me button and advances a per-day counter that can unlock a skin. On its
 * first open with no menu on top, it shows the daily or weekend activity. Sound state is a record
 * attribute where 0 means on, and both the sprite and the sound manager follow it.
 */
using UnityEngine;
using System;

public class KMainMenu : KMenuBase {

    // itemNumLabel
    public UILabel proctedItemNumLabel;
    public UIButton weekMissionButton;
    public UILabel weekMssionLeftTimeLabel;
    public UIButton hotWeekMatch;
	public UIButton dailyChallengeBtn;
    public UIButton quickyBuyProtectBtn;
    public UIButton settingBtn;
    public UISprite soundSpr;
    public UIButton aboutBtn;
    public UIButton meBtn;
    public UIButton shopBtn;
    public UIButton dailyActivityBtn;
	public GameObject meBtn_tb;
	public UISprite meBtn_sp;
	public UIButton FriendsBtn;
	/// <summary>
	/// Cleared after the first automatic activity popup, so later opens of this instance do not
	/// show it again.
	/// </summary>
	bool showactivity = true;
    public KMainMenu()
    {
        
    }

    public void Start()
    {

        UIEventListener.Get(meBtn.gameObject).onClick = delegate (GameObject go) {
			KMenuMgr.Instance.OpenMenu(GameMenu.MeMenu, true);
        };

		UIEventListener.Get(dailyChallengeBtn.gameObject).onClick = delegate (GameObject go) {
			KMenuMgr.Instance.OpenMenu(GameMenu.Challenge, true);
		};

        UIEventListener.Get(hotWeekMatch.gameObject).onClick = delegate (GameObject go) {
			KMenuMgr.Instance.OpenMenu(GameMenu.HotWeekMatch, true);
        };

        UIEventListener.Get(settingBtn.gameObject).onClick = delegate (GameObject go) {
            switchSound();
        };

        UIEventListener.Get(aboutBtn.gameObject).onClick = delegate (GameObject go) {
			KMenuMgr.Instance.OpenMenu(GameMenu.Setting, true);
        };

        // The child at this path must exist, because its gameObject is read directly. Tapping this
        // collider starts an endless run.
        UnityEngine.GameObject pressAny = transform.FindChild("Anchor_Center/Offset/PressAnyCollider").gameObject;
        UIEventListener.Get(pressAny).onClick = delegate(GameObject go) {
            GameCore.Instance.StartEndlessRunning();
        };
		
		UIEventListener.Get(FriendsBtn.gameObject).onClick = delegate (GameObject go) {
			KMenuMgr.Instance.OpenMenu(GameMenu.Social, true);
		};
		

        UIEventListener.Get(shopBtn.gameObject).onClick = delegate (GameObject go) {
            KMenuMgr.Instance.OpenMenu(GameMenu.Shop, true);
		};


        UIEventListener.Get(quickyBuyProtectBtn.gameObject).onClick = delegate (GameObject go) {
            GameDefine.ShopItemData shopData = GameDataMgr.Instance.shopItemData_UseItem_ProtectItem;

            KMenuMgr.Instance.OpenMenu(GameMenu.QuickBuyItem, true, 0.5f, shopData);
		};


        // This button decides weekend or weekday through HWeekEndActivity.isWeekEnd. The automatic
        // popup in Open checks DateTime.Now instead.
        UIEventListener.Get(dailyActivityBtn.gameObject).onClick = delegate (GameObject go)
		{
			if (HWeekEndActivity.isWeekEnd())
			{
				KMenuMgr.Instance.OpenMenu(GameMenu.HWeekEndActivity, true);
			}
			else
				KMenuMgr.Instance.OpenMenu(GameMenu.HDailyActivity, true);
		};

        UpdateSoundComponent();
    }

    public override void Open(float blackMask, object sysObj) {
        base.Open(blackMask, sysObj);

        // The labels are refreshed on every open, including during the tutorial.
        UpdateComps();

        bool inTutorial =GameCore.Instance.GetTutorialFlag() ;
        
        // In the tutorial the parents of the week-match, setting and quick-buy buttons are hidden,
        // so the whole button groups disappear, not just the buttons.
        if (inTutorial )
        {
            hotWeekMatch.transform.parent.gameObject.SetActive(false);
            settingBtn.transform.parent.gameObject.SetActive(false);
            quickyBuyProtectBtn.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            hotWeekMatch.transform.parent.gameObject.SetActive(true);
            settingBtn.transform.parent.gameObject.SetActive(true);
            quickyBuyProtectBtn.transform.parent.gameObject.SetActive(true);
			
			UpdateMeBtn();
            // Each new day adds one to the stored counter. Once it reaches 7, UnlockSkin1(4) is
            // called on that day and on every later new day. For example, a stored 6 becomes 7 and
            // triggers the call.
            if(HDailyActivity.isNextDay())
            {
                int girlUnlockCount = GameAttrDataMgr.Instance.GetRecordAttrInt( GameAttrDataMgr.RecordType.CharUnlock_Count_Girl);
                girlUnlockCount++;

                GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.CharUnlock_Count_Girl, girlUnlockCount);

                if(girlUnlockCount>=7)
                    KPlayerCharMgr.Instance.UnlockSkin1(4);

            }

			// Fires only when no other menu is on top, so the popup never opens over a menu that
			// is already showing.
			if(showactivity && KMenuMgr.Instance.TopMenu == GameMenu.None){
				if(DateTime.Now.DayOfWeek == DayOfWeek.Sunday||DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
					KMenuMgr.Instance.OpenMenu(GameMenu.HWeekEndActivity, true);
				else
					KMenuMgr.Instance.OpenMenu(GameMenu.HDailyActivity, true);
				showactivity = false;
			}
        }

        PlayerController.instance.playerAnimation.basketball.SetActive (false);
    }

    public void UpdateComps()
    {
		weekMssionLeftTimeLabel.text = WeekMissionMgr.Instance.GetWeekItemLabelString();
		proctedItemNumLabel.text = "" + GameCore.Instance.GetSingleUseItemNum(GameDefine.SingleUseItemType.UseItem_ProtectItem);
    }
	
	/// <summary>
	/// The checks run in a fixed order, and each later hit overwrites the sprite. The priority
	/// therefore rises down the method: new character, then missing discount, then Wednesday or
	/// Thursday, then a claimable achievement. If none match, the badge stays hidden.
	/// </summary>
	public void UpdateMeBtn(){
		meBtn_tb.SetActive(false);
		bool[] showNewFlags = KPlayerCharMgr.Instance.GetCharShowNewFlag();
		bool hasNewChar =  false;
		for(int i=0;i<showNewFlags.Length;i++){
			if(showNewFlags[i])
				hasNewChar = true;
		}
		if(hasNewChar)
		{
			meBtn_tb.SetActive(true);
			meBtn_sp.spriteName = "new";
			meBtn_sp.MakePixelPerfect();
		}

		if(HDiscount.ishave()==false)
		{
			meBtn_tb.SetActive(true);
			meBtn_sp.spriteName = "icon_xr04";
			meBtn_sp.MakePixelPerfect();
		}
		

		if(HDailyActivity.GetDayOfWeek()==DayOfWeek.Wednesday||HDailyActivity.GetDayOfWeek()==DayOfWeek.Thursday)
		{
			meBtn_tb.SetActive(true);
			meBtn_sp.spriteName = "icon_xr03";
			meBtn_sp.MakePixelPerfect();
		}

		bool hasAchievementToTake = false;
		for(int i=0;i<KAchievementMgr.Instance.allAchievementList.Count;i++){
			// An achievement counts as claimable when its current mission is finished and its
			// finishCount is below 4.
			if(KAchievementMgr.Instance.allAchievementList[i].GetNowMission().IsFinished() &&KAchievementMgr.Instance.allAchievementList[i].finishCount < 4)
				hasAchievementToTake = true;
		}
		if(hasAchievementToTake)
		{
			meBtn_tb.SetActive(true);
			meBtn_sp.spriteName = "icon_xr02";
			meBtn_sp.MakePixelPerfect();
		}
	}
    /// <summary>
    /// Splits a number of seconds into hours, minutes and seconds with no zero padding and drops
    /// leading zero units. For example, 3725 gives 1:2:5, 125 gives 2:5, 3600 gives 1:0:0 and 0
    /// gives an empty string.
    /// </summary>
    string getTimeLeft(int x)
    {
        int leftSecond = x % 60;
        x /= 60; 
        int leftMinute = x % 60;
        x /= 60;

        string returnString = String.Empty;
        if (x>0)
        {
            returnString += x.ToString();
            returnString += ":";
            returnString += leftMinute.ToString();
            returnString += ":";
            returnString += leftSecond.ToString();
        }
        else if (leftMinute>0)
        {
            returnString += leftMinute.ToString();
            returnString += ":";
            returnString += leftSecond.ToString();
        }
        else if (leftSecond>0)
        {
            returnString += leftSecond.ToString();
        }

        return returnString;
    }

    bool isNewbiePurchased()
    {
        return GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.NewbieGift_BuyFlag) != 0;
    }

    void UpdateSoundComponent()
    {
        // A stored value of 0 means sound is on.
        bool switchResult = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.SoundSwitch) == 0;
        soundSpr.spriteName = switchResult ? "icon_shengyin_on" : "icon_shengyin_off";
    }

    void switchSound()
    {
        bool switchResult = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.SoundSwitch) == 0;
        switchResult = !switchResult;

        // Turning sound on stores 0 and turning it off stores 1. The sound manager is told the new
        // state, then a save is requested and the sprite is updated.
        int realDataVar = switchResult ? 0 : 1;
        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.SoundSwitch, realDataVar);

        KSoundMgr.Instance.SetSoundSwitch(switchResult);
        GameAttrDataMgr.Instance.LazyForceSaveData();

        UpdateSoundComponent();
    }
}
