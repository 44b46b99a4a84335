/*
 * Acts as a tabbed container for the character and achievement menus. Each tab button highlights
 * itself, closes the other inner menu, opens its own in inner mode and then updates the hint badge
 * of the other tab. Open refreshes the currency bar and always starts on the character tab,
 * passing sysObj through. The menu button closes the related menus and this one, then returns to
 * the main menu.
 */
using UnityEngine;
using System;

public class KMeMenu : KMenuBase {
	
	public UnityEngine.Transform currencyModelTrans;
	KMenuModel_CurrencyBar currencyBar;
	
	public UIButton menuButton;
	public UIButton changeCharacterButton;
	public UIButton achievementButton;
	
	public GameObject hint_char;
	public GameObject hint_ach;
	public UISprite hint_charsp;
	
	public override void Init() {
		base.Init();
		// All four menus and this one are closed before EnterMainMenu runs, and the quick-buy
		// character package is opened last.
		UIEventListener.Get(menuButton.gameObject).onClick = (GameObject go) => {
			KMenuMgr.Instance.CloseMenu(GameMenu.AchievementMenu);
			KMenuMgr.Instance.CloseMenu(GameMenu.ChangeCharacter);
			KMenuMgr.Instance.CloseMenu(GameMenu.RunningResult);
			KMenuMgr.Instance.CloseMenu(GameMenu.Match);
			
			Close();
			GameCore.Instance.EnterMainMenu();
			KMenuDefine.OpenQuickBuyCharacterPackage();
		};
		
		UIEventListener.Get(changeCharacterButton.gameObject).onClick = (GameObject go) => {
			OpenChangeCharacterMenu(null);
		};
		
		UIEventListener.Get(achievementButton.gameObject).onClick = (GameObject go) => {
			OpenAchievementMenu();
		};
		
		string currencyPrefabPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
		// The currency bar is created once here and is only refreshed in Open.
		GameObject currencyBarPrefab = CommTools.CreatePrefabFromResources(currencyPrefabPath);
		CommTools.SetToChild(currencyBarPrefab.transform, currencyModelTrans);
		CommTools.ResetTransformZ(currencyBarPrefab.transform, -50);
		currencyBar = currencyBarPrefab.GetComponent<KMenuModel_CurrencyBar>();
		
		CommTools.ResetTransformZ(menuButton.transform.parent, -550);
	}
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		currencyBar.InitByData();
		
		hint_char.SetActive(false);
		hint_ach.SetActive(false);
		
		OpenChangeCharacterMenu(sysObj);
	}
	
		    
	
	void OpenChangeCharacterMenu(System.Object sysObj) {
		menuButton.normalSprite                = "btn_hui";
		achievementButton.normalSprite         = "btn_hui";
		changeCharacterButton.normalSprite          = "btn_lv";
		
			KMenuMgr.Instance.CloseMenu(GameMenu.AchievementMenu);


		// A null result only skips switching the opened menu to inner mode.
		KChangeCharMenu instance = (KChangeCharMenu)KMenuMgr.Instance.OpenMenu(GameMenu.ChangeCharacter, true, 0.5f,sysObj);
		if (instance != null ) {
			instance.AsInnerMenu();
		}

		// The character hint stays hidden while its own tab is open. The achievement hint appears
		// when any achievement's current mission is finished and its finishCount is below 4.
		hint_char.SetActive(false);
		bool hasAchievementToTake = false;
		for(int i=0;i<KAchievementMgr.Instance.allAchievementList.Count;i++){
			if(KAchievementMgr.Instance.allAchievementList[i].GetNowMission().IsFinished() &&KAchievementMgr.Instance.allAchievementList[i].finishCount < 4)
				hasAchievementToTake = true;
		}
		if(hasAchievementToTake)
			hint_ach.SetActive(true);
	}
	
	void OpenAchievementMenu() {
		menuButton.normalSprite                = "btn_hui";
		changeCharacterButton.normalSprite          = "btn_hui";
		achievementButton.normalSprite         = "btn_lv";
		
		KMenuMgr.Instance.CloseMenu(GameMenu.ChangeCharacter);

		KAchievementMenu instance = (KAchievementMenu)KMenuMgr.Instance.OpenMenu(GameMenu.AchievementMenu, true, 0);
		if (instance != null ) {
			instance.AsInnerMenu();
		}
		hint_ach.SetActive(false);
		
		bool[] showNewFlags = KPlayerCharMgr.Instance.GetCharShowNewFlag();
		bool hasNewChar =  false;
		for(int i=0;i<showNewFlags.Length;i++){
			if(showNewFlags[i])
				hasNewChar = true;
		}
		// As with the main menu badge, later checks overwrite the sprite. The weekday icon
		// outranks the discount icon, which outranks the new-character icon.
		if(hasNewChar)
		{
			hint_char.SetActive(true);
			hint_charsp.spriteName = "new";
			hint_charsp.MakePixelPerfect();
		}

		
		if(HDiscount.ishave()==false)
		{
			hint_char.SetActive(true);
			hint_charsp.spriteName = "icon_xr04";
			hint_charsp.MakePixelPerfect();
		}
		
		if(HDailyActivity.GetDayOfWeek()==DayOfWeek.Wednesday||HDailyActivity.GetDayOfWeek()==DayOfWeek.Thursday)
		{
			hint_char.SetActive(true);
			hint_charsp.spriteName = "icon_xr03";
			hint_charsp.MakePixelPerfect();
		}
	}
}
