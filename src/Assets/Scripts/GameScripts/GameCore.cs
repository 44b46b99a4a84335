/*
 * Coordinates game logic, menus and saved player data for an endless-runner session. A lazily
 * created instance tracks the running state and whether a run is in progress. Its methods move a
 * run through start, pause, countdown resume, death, revive and the result screen by opening menus
 * through KMenuMgr and calling GameManager. Shop purchases enter through BuyItemCallback, which
 * either hands real-money items to the payment call or deducts coins and raises a stored record,
 * then saves and refreshes menus and currency bars. Chest and award rewards are added to the same
 * stored records, and static helpers map item types to sprite names.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using LitJson;
using Umeng;
using static GameDefine;
using static MissionDefine;

/// <summary>
/// Singleton reached only through Instance, because the constructor is private; every caller shares
/// one set of state.
/// </summary>
public class GameCore {

	/// <summary>
	/// Backing field for Instance; stays null until the first read of Instance creates the object.
	/// </summary>
	static GameCore _this;

	/// <summary>
	/// Set by SetGameUIRoot and handed to the menu managers in GameStartUp, so it must be assigned
	/// before startup runs.
	/// </summary>
	GameObject 	uiRoot;
	/// <summary>
	/// Component created in GameStartUp; stays null until that method has run.
	/// </summary>
	public GameMainUpdate gameMainUpdate;
	/// <summary>
	/// Found under the UI root in SetGameUIRoot and closed there, so it starts hidden.
	/// </summary>
	public KConnectingModel connectingModel;

	/// <summary>
	/// Phases of a run: Pause comes from PauseEndlessRunning, Resuming from Wait321ToRunning, and
	/// Dead from RunningGameOver. Running is set again by ResumeRunning, ReviveRunning,
	/// ReturnToRunning, UseDeathRun and StartEndlessRunning.
	/// </summary>
	public enum RunningState
	{
		Running,
		Pause,
		Resuming,
		Dead,
	}
	public RunningState runningState = RunningState.Running;

    // Mark down is in game status
	bool inRunning = false;

    /// <summary>
    /// Built on first use by getPurchaseItem2Id; null until then.
    /// </summary>
    Dictionary<ShopItemType, int> kItem2Id;

	private GameCore()
	{
	}
	
	/// <summary>
	/// Creates the instance on first access and returns that same object on every later access.
	/// </summary>
	public static GameCore Instance
	{
		get 
		{ 
			if(_this == null)
			{
				_this = new GameCore ();
			}
			
			return _this;
		}
	}

    /// <summary>
    /// Setup order matters: frame rate, loading menu, the update object, the purchase object, then
    /// menu managers and background connection. The menu managers get whatever GetUIRoot returns,
    /// which is null unless SetGameUIRoot was called earlier.
    /// </summary>
    public static void GameStartUp()
	{
		Application.targetFrameRate = 60;

	    LoadingMenu.InitLoadingMenu();

        // Creates a new scene object to host GameMainUpdate and keeps a reference to the component
        // on the shared instance.
        GameObject gameMainUpdateObj = new GameObject();
        gameMainUpdateObj.name = "Game Main Update";
        gameMainUpdateObj.AddComponent<GameMainUpdate>();
        
        Instance.gameMainUpdate = gameMainUpdateObj.GetComponent<GameMainUpdate>();

        // The purchase component lives on its own object; no reference to it is stored here.
        GameObject billingObj = new GameObject();
        billingObj.name = "PurchaseManager";
        billingObj.AddComponent<PurchaseMgr>();

	    KMenuMgr.Instance.Init(Instance.GetUIRoot());

        TopHintMenuMgr.Instance.Init(Instance.GetUIRoot());

	    KBackgroundConnectManager.Init();
	}

    public GameObject GetUIRoot()
	{
		return uiRoot;
	}

	/// <summary>
	/// Stores the root and finds the connecting overlay by the child path "Camera/ConnectingModel";
	/// the root must contain that child with a KConnectingModel component, or the lookup on that
	/// line fails before Close is reached.
	/// </summary>
	public void SetGameUIRoot(GameObject go)
	{
		uiRoot = go;
		connectingModel = uiRoot.transform.FindChild ("Camera/ConnectingModel").GetComponent<KConnectingModel>();
		connectingModel.Close ();
	}

    /// <summary>
    /// Resets per-run attributes before opening the running menu, so the menu starts from fresh
    /// values. The state is then set to Running, the in-run flag is raised and GameManager starts
    /// last.
    /// </summary>
    public void StartEndlessRunning()
	{
		Debug.Log (" Start Game");
		
		GameAttrDataMgr.Instance.StartGameReset();
		
		// The cast assumes the menu manager returns a KRunningMenu for GameMenu.Running.
		KRunningMenu newRunningMenu = (KRunningMenu)KMenuMgr.Instance.OpenMenu (GameMenu.Running,false, 0.5f);
		newRunningMenu.StartRunning ();
		runningState = RunningState.Running;
        inRunning = true;
        
		GameManager.instance.StartGame();
	}

    /// <summary>
    /// Sets Pause before opening the pause menu and pausing GameManager; the game does not resume
    /// until Wait321ToRunning and then ResumeRunning are called.
    /// </summary>
    public void PauseEndlessRunning()
	{
		runningState = RunningState.Pause;
		KMenuMgr.Instance.OpenMenu (GameMenu.Pause, true, 0.5f);
        GameManager.instance.Pause();
    }

	/// <summary>
	/// First half of resuming: it closes the pause menu, marks the state Resuming and starts the
	/// running menu's countdown. GameManager stays paused here, because only ResumeRunning calls
	/// GameManager.Resume.
	/// </summary>
	public void Wait321ToRunning()
	{
		KMenuMgr.Instance.CloseMenu (GameMenu.Pause);
		runningState = RunningState.Resuming;

		KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu (GameMenu.Running);
		runningMenu.StartWait3SecondForRunning ();
		runningMenu.UpdateComponent();

	}
	
	/// <summary>
	/// Second half of resuming, after Wait321ToRunning's countdown; it restores Running and resumes
	/// GameManager.
	/// </summary>
	public void ResumeRunning()
	{
		runningState = RunningState.Running;
        GameManager.instance.Resume();
	}
	#region menu->game callback

    /// <summary>
    /// Reloads the game-side player with the selected character id first, then swaps the displayed
    /// model to the same id.
    /// </summary>
    public void ConfirmSelectChar()
    {
        int charID = KPlayerCharMgr.Instance.GetNowSelectCharID();
        GameManager.instance.ReloadPlayer(charID);
		
        KPlayerCharMgr.Instance.ChangePlayerModel(charID);
    }

	/// <summary>
	/// Opens the main menu, refreshes its button through the returned menu, then restarts
	/// GameManager.
	/// </summary>
	public void EnterMainMenu()
	{
		KMenuMgr.Instance.OpenMenu (GameMenu.MainMenu, false, 0.5f);
		KMainMenu mainMenu = (KMainMenu)KMenuMgr.Instance.GetMenu(GameMenu.MainMenu);
		mainMenu.UpdateMeBtn();
		GameManager.instance.Restart();
	}

    /// <summary>
    /// Closes the start-item menu and marks the state Dead before opening the revive purchase menu.
    /// The run stays dead until ReviveRunning, ReturnToRunning or UseDeathRun sets Running again.
    /// </summary>
    public void RunningGameOver()
    {
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        runningMenu.CloseRunningStartUseItemMenu();
        runningState = RunningState.Dead;
        runningMenu.OpenBuyRelieveSkillMenu ();
    }

    /// <summary>
    /// Full revive: it closes the death choice menu, restores life, resets the protection cooldown,
    /// refreshes the running menu's display and counts the revive in the attribute data before
    /// GameManager relives the player.
    /// </summary>
    public void ReviveRunning()
    {
        runningState = RunningState.Running; 
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        runningMenu.CloseDeadChoiceMenu ();
        runningMenu.ResetLife();
        runningMenu.ResetProtectedItemCooldown();
        runningMenu.UpdateComponent();
        runningMenu.UpdateScoreRateLabel();
		GameAttrDataMgr.Instance.PlusRunningReviveCount();
        GameManager.instance.Relive();
    }

    /// <summary>
    /// Partial revive: unlike ReviveRunning it also closes every item use bar, and it takes
    /// lifeReduce from life instead of restoring it. It does not increase the revive count.
    /// </summary>
    public void ReturnToRunning(int lifeReduce)
    {
        runningState = RunningState.Running;
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        runningMenu.CloseRunningStartUseItemMenu();
        runningMenu.CloseAllItemUseBar();
        runningMenu.CloseDeadChoiceMenu();
        runningMenu.ReduceLife(lifeReduce);

        runningMenu.ResetProtectedItemCooldown();

        runningMenu.UpdateComponent();
        runningMenu.UpdateScoreRateLabel();

	    GameManager.instance.Relive();
    }

	/// <summary>
	/// Returns whatever the running menu's ReduceLife returns; the life value itself is held on
	/// KRunningMenu.
	/// </summary>
	public bool ReduceLifePoint(int reduceValue)
	{
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);        
        return runningMenu.ReduceLife(reduceValue);
	}

	public void Treatment(int treatPoint)
	{
		var runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);	
	    runningMenu.Treatment(treatPoint);
	}

	/// <summary>
	/// Turns a target life value into a reduction. With current life 60 and target 100, reduceValue
	/// is 60 - 100 = -40, and that negative amount is passed to ReduceLife.
	/// </summary>
	public void SetLifePoint(int lifePoint)
	{	
		int reduceValue = GetLifePoint() - lifePoint;
		
		KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);        
		runningMenu.ReduceLife(reduceValue);
	}

	/// <summary>
	/// Life is read from the static KRunningMenu.lifePoint, not from a menu instance.
	/// </summary>
	public int GetLifePoint()
	{
		return KRunningMenu.lifePoint;
	}

	/// <summary>
	/// Returns to Running and closes the death choice menu before GameManager starts the death
	/// sprint. It then records the use as a mission event and an analytics event.
	/// </summary>
	public void UseDeathRun()
	{
		runningState = RunningState.Running;
		KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu (GameMenu.Running);	
		runningMenu.CloseDeadChoiceMenu ();
		
		GameManager.instance.DeathSprint();

        // Record mission event
        KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.UseSingleUseItem, 1, SingleUseItemType.UseItem_DeathRun);
        // Analytics event keyed by the mission event name; the values 1 and 2000 are passed as
        // they stand.
        Umeng.GA.Use(MissionDefine.MissionEventDefine.UseSingleUseItem.ToString(), 1, 2000);
	}

	//runningResult
	public void EnterRunningResult()
	{
        PlayerController.instance.isPlayBasketball = false;
        inRunning = false;
		bool isNewRecord = GameAttrDataMgr.Instance.BalanceRunningResult ();
		KMenuMgr.Instance.OpenMenu(GameMenu.RunningResult, false, 0.5f);


		if (isNewRecord == false)
		{
			KMenuRunningResult menu = (KMenuRunningResult)KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
			if(menu != null && menu.gameObject.activeSelf)
			{
				menu.GetHighScoreNetData();
			}
		}
		GameManager.instance.Restart();
	}

	#endregion

    #region PayEntry

    /// <summary>
    /// Maps a shop item type to a store product identifier string. Types without a case fall back
    /// to the same identifier as Coin_Bag_Little.
    /// </summary>
    string GetAppStorePID(ShopItemType itemType)
    {
        switch (itemType)
        {
            case ShopItemType.Gold_Bag_Little:
                return "com.mivevel.kpsm.6d";
            case ShopItemType.Gold_Bag_Small:
                return "com.mivevel.kpsm.20d";
            case ShopItemType.Gold_Bag_Medium:
                return "com.mivevel.kpsm.35d";
            case ShopItemType.Gold_Bag_Large:
                return "com.mivevel.kpsm.120d";
            case ShopItemType.Coin_Bag_Little:
                return "com.mivevel.kpsm.1wgold";
            case ShopItemType.Coin_Bag_Small:
                return "com.mivevel.kpsm.3w8gold";
            case ShopItemType.Coin_Bag_Medium:
                return "com.mivevel.kpsm.7wgold";
            case ShopItemType.Coin_Bag_Large:
                return "com.mivevel.kpsm.30wgold";
            case ShopItemType.DoubleCoin_BuyFlag:
                return "com.mivevel.kpsm.double";
            case ShopItemType.NewbieGift_BuyFlag:
                return "com.mivevel.kpsm.nbgift";
            default:
                return "com.mivevel.kpsm.1wgold";
        }
    }

    /// <summary>
    /// Reads the packed character flags, passes them with the character index and true to
    /// KDataUtil.sEncodingIntData, stores the result and requests a save.
    /// </summary>
    public void purchaseCharacter(int character)
	{
		int unlock = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
		unlock = KDataUtil.sEncodingIntData(unlock,character,true);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data,unlock);
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}

	/// <summary>
	/// Same flow as purchaseCharacter, but on the record chosen by the caller, so each skin set
	/// keeps its own packed value.
	/// </summary>
	public void purchaseCharacterSkin(int character, GameAttrDataMgr.RecordType skin)
	{
		int unlock = GameAttrDataMgr.Instance.GetRecordAttrInt(skin);
		unlock = KDataUtil.sEncodingIntData(unlock,character,true);
		GameAttrDataMgr.Instance.SetRecordAttrInt(skin,unlock);
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}

	/// <summary>
	/// Applies the same encoding for character indices 0 through 6 in one pass, then stores and
	/// saves once.
	/// </summary>
	public void purchaseAllCharacters()
	{
		int unlock = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
		for(int i=0;i<7;i++)
			unlock = KDataUtil.sEncodingIntData(unlock,i,true);
 		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data,unlock);
		GameAttrDataMgr.Instance.LazyForceSaveData();

	}

	/// <summary>
	/// Adds value to a stored record and caps the sum at 100000000. For example, 99999990 + 20 =
	/// 100000010, which is stored as 100000000. No save is requested here; callers save afterwards.
	/// </summary>
	public void addIntRecord(GameAttrDataMgr.RecordType type, int value)
	{
		int oldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(type);
		int newNum = oldNum + value;
		newNum = (newNum>100000000) ? 100000000 :newNum;
		GameAttrDataMgr.Instance.SetRecordAttrInt(type, newNum);
	}

    /// <summary>
    /// Coin form of addIntRecord with the same 100000000 cap and no save.
    /// </summary>
    public void addCoin(int coins)
    {
        int oldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
        int newNum = oldNum + coins;
        newNum = (newNum>100000000) ? 100000000 :newNum;
        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin, newNum);
    }

	/// <summary>
	/// Gold form of addIntRecord with the same cap and no save; AddGold below does the same with a
	/// default amount of 1.
	/// </summary>
	public void addGold(int gold)
	{
		int oldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
		int newNum = oldNum + gold;
		newNum = (newNum>100000000) ? 100000000 :newNum;
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, newNum);
	}

    /// <summary>
    /// Refreshes the main menu only when it exists and its object is active, so calls from other
    /// screens do nothing.
    /// </summary>
    public void refreshMainMenu()
    {
		if (KMenuMgr.Instance.GetMenu(GameMenu.MainMenu) != null)
		{
			KMainMenu menu = (KMainMenu)KMenuMgr.Instance.GetMenu(GameMenu.MainMenu);
			if (menu.gameObject.activeSelf)
			{
        	menu.UpdateComps();
			}
		}
	}
    #endregion

    #region UI Callback

	/// <summary>
	/// Entry point for shop buttons. The BuyItem mission event fires before the switch, whatever
	/// the purchase outcome. Real-money items go to the payment call. Items paid with coins are
	/// checked against the coin balance and raise a stored record. Save, menu notify and currency
	/// bar refresh run after the switch for every case, including failed or skipped purchases.
	/// </summary>
	public void BuyItemCallback(object shopItemSysObj, object kmenuBaseSysObj)
	{
		ShopItemData shopItemData = (ShopItemData)shopItemSysObj;
		Debug.Log("Buy Shop Item:" + shopItemData.shopType.ToString());
        KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.BuyItem, 1, shopItemData.shopType);
		switch (shopItemData.shopType)
		{
            #region direct buy real money item
		    // Repeatable real-money bags go straight to payment with no ownership check.
		    case ShopItemType.Gold_Bag_Little:
		    case ShopItemType.Gold_Bag_Small:
		    case ShopItemType.Gold_Bag_Medium:
		    case ShopItemType.Gold_Bag_Large:
		    case ShopItemType.Coin_Bag_Little:
		    case ShopItemType.Coin_Bag_Small:
		    case ShopItemType.Coin_Bag_Medium:
		    case ShopItemType.Coin_Bag_Large:
		        payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
		        break;
		    #endregion
			#region one time buy complex real money item
			// One-time purchases: this case and the cases below each check ownership first
			// (CheckBought, a stored item count of 0, or the newbie flag record at 0) and pay only
			// when not yet owned. Otherwise nothing happens beyond the shared post-switch steps.
			case ShopItemType.Relive_Skill:
				GameDataMgr.ShopItemData_Once reliveSkill = (GameDataMgr.ShopItemData_Once) shopItemData;
				if (!reliveSkill.CheckBought())
				{
					payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
				}
				break;
			case ShopItemType.RewardPackage_BuyFlag:
			case ShopItemType.DeluxPackage_BuyFlag:
			case ShopItemType.MisteryCharacter_BuyFlag:
			case ShopItemType.CharacterPackage_BuyFlag:
				if (GameAttrDataMgr.Instance.GetItemNumByShopItemType(shopItemData.shopType) == 0)
				{
					payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
				}
				break;
		    #endregion
            #region buy newb package
		    case ShopItemType.NewbieGift_BuyFlag:
                if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.NewbieGift_BuyFlag) == 0)
                {
                    payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
                }
		        break;
            #endregion
            #region buy double coin
            case ShopItemType.DoubleCoin_BuyFlag:
                GameDataMgr.ShopItemData_Once doubleCoinData = (GameDataMgr.ShopItemData_Once)shopItemData;
                if (!doubleCoinData.CheckBought())
                {
                    payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
                }
                break;
            #endregion
			#region LuckyGift
			case ShopItemType.LuckyGift_BuyFlag:
				GameDataMgr.ShopItemData_Once luckyGift = (GameDataMgr.ShopItemData_Once) shopItemData;
				if (!luckyGift.CheckBought())
				{
					payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
				}
				break;
			#endregion
			#region ValuableGift
			case ShopItemType.ValuableGift_BuyFlag:
				GameDataMgr.ShopItemData_ValuableGift valuableGift = (GameDataMgr.ShopItemData_ValuableGift) shopItemData;
				if (!valuableGift.CheckBought())
				{
					payByAnySDK(shopItemData.shopType, kmenuBaseSysObj);
				}
				break;
			#endregion
            #region buy consume item
		    case ShopItemType.UseItem_ProtectItem:
		    case ShopItemType.UseItem_RocketStart:
		    case ShopItemType.UseItem_DeathRun:
            case ShopItemType.UseItem_ScoreBooster:
		        // Converts the shop type name into a record type with the same name; a null result
		        // means no matching record, and only an error is logged.
		        object recordType = GameAttrDataMgr.Instance.ConvertToRecordTypeByStr(shopItemData.shopType.ToString());
		        if (recordType == null)
		        {
                    Debug.LogError("shop type 转换到 record type 出错");
		        }
		        else
		        {
		            int playerCoinNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
		            int buyItemPrice = shopItemData.GetPrice();
		            if (playerCoinNum >= buyItemPrice)
		            {
		                // Passes false so SpendCoin does not save; the single save after the
		                // switch covers it.
		                SpendCoin(buyItemPrice, false);
                        GameAttrDataMgr.RecordType record = (GameAttrDataMgr.RecordType) recordType;
		                addIntRecord(record, 1);
                        refreshMainMenu();
                        GA.Buy(shopItemData.shopType.ToString(), 1, buyItemPrice);
                    }
		            else
		            {
		                OpenNeedBuyCoinMenu();
		            }
		        }

		        break;
		    #endregion
            #region buy upgrade item
		    // Level-up purchases. The cast uses shopItemSysObj directly, so the caller must pass a
		    // ShopItemData_ItemLevelUp. At max level the break leaves the switch without spending,
		    // though the save and refresh still run.
		    case ShopItemType.ItemLevel_Fly:
		    case ShopItemType.ItemLevel_DoubleJump:
		    case ShopItemType.ItemLevel_Magnet:
		    case ShopItemType.ItemLevel_DoubleScore:
                GameDataMgr.ShopItemData_ItemLevelUp upgradeItemData = (GameDataMgr.ShopItemData_ItemLevelUp)shopItemSysObj;
                if (upgradeItemData.CheckAtMaxLevel())
                {
                    break;
                }
                else
                {
                    int playerCoinNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
		            int buyItemPrice = upgradeItemData.GetPrice();
		            if (playerCoinNum >= buyItemPrice)
		            {
		                SpendCoin(buyItemPrice, false);
                        // The level record is looked up only after coins are spent, and the result
                        // is cast without a null check.
                        object recordLevelType = GameAttrDataMgr.Instance.ConvertToRecordTypeByStr(shopItemData.shopType.ToString());
		                GameAttrDataMgr.RecordType record = (GameAttrDataMgr.RecordType) recordLevelType;
		                addIntRecord(record, 1);
                        GA.Buy(shopItemData.shopType.ToString(), 1, buyItemPrice);
                    }
		            else
		            {
		                OpenNeedBuyCoinMenu();
		            }
                }
                break;
            #endregion
            #region buy skip mission
		    // Uses the price from GetBuySkipMissionPrice, not the item's own price. On success it
		    // finishes the mission and marks the table for reset on the calling menu, which must
		    // be a KUseItemShop.
		    case ShopItemType.SkipMission:
		        int price = GetBuySkipMissionPrice();

		        int playerCoin = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
		        if (playerCoin >= price)
		        {
		            SpendCoin(price, false);
		            GameDataMgr.ShopItemData_SkipMission skipItemData = (GameDataMgr.ShopItemData_SkipMission) shopItemData;
                    skipItemData.mission.DirectBuyFinish();
                    KUseItemShop uiShop = (KUseItemShop)kmenuBaseSysObj;
                    uiShop.SetResetTableFlag(true);
                    GA.Buy(shopItemData.shopType.ToString(), 1, price);
                }
		        else
		        {
		            OpenNeedBuyCoinMenu();
		        }
                break;
            #endregion
            #region buy mystery box
		    // A mystery box is not opened here: EatAwardBox queues a chest hint menu, and Show
		    // displays the queue.
		    case ShopItemType.MysteryBox:
		        int playerCoinNum_1 = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
		        int buyItemPrice_1 = shopItemData.GetPrice();
		        if (playerCoinNum_1 >= buyItemPrice_1)
		        {
		            SpendCoin(buyItemPrice_1, false);
		            EatAwardBox(AwardChestType.NormalBox);
                    SPHintMenuMgr.Instance.Show();
                    GA.Buy(shopItemData.shopType.ToString(), 1, buyItemPrice_1);
                }
		        else
		        {
                    OpenNeedBuyCoinMenu();
                }

                break;
            #endregion
            default:
		        Debug.LogError("Buy ShopItem not implement!!!");
		        break;
		}
        GameAttrDataMgr.Instance.LazyForceSaveData();

        // The menu object is optional; OpenNeedBuyCoinMenu passes null when it calls this method.
        if (kmenuBaseSysObj != null)
        {
            ((KMenuBase) kmenuBaseSysObj).NotifyComponentUpdate();
        }
        KMenuModel_CurrencyBar.UpdateAllCurrencyBar();
	}
    /// <summary>
    /// Every real-money path goes through this single call, which hands the type and the calling
    /// menu to the payment layer.
    /// </summary>
    private void payByAnySDK(ShopItemType type,object sysObj)
    {
        AnySdkPay.PayForProduct(type, sysObj);
    }


    /// <summary>
    /// Price grows with the current mission part: 1500 plus 500 per part. With part 4 the price is
    /// 1500 + 4 * 500 = 3500.
    /// </summary>
    public int GetBuySkipMissionPrice()
    {
        int missionNow = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
        int calcPrice = 1500 + missionNow * 500;
        return calcPrice;
    }

    /// <summary>
    /// When switch 4 or switch 0 is on, the shortage leads straight into buying the medium gold or
    /// coin bag through BuyItemCallback with no menu. Otherwise it opens a hint whose confirm
    /// button opens the RMB shop. isGold selects both the bag and the hint text.
    /// </summary>
    public void OpenNeedBuyCoinMenu(bool isGold = false)
    {
        if (Instance.isRed(4) || Instance.isRed(0))
        {
            ShopItemData targetData = isGold ? GameDataMgr.Instance.shopItemData_Gold_Bag_Medium : GameDataMgr.Instance.shopItemData_Coin_Bag_Medium;
            Instance.BuyItemCallback(targetData, null);
        }
        else
        {
            KHintMenu.HintData hintData = new KHintMenu.HintData();
            hintData.confirmCallback = delegate ()
            {
                KMenuMgr.Instance.OpenMenu(GameMenu.RMBShop, true, 0.5f);
            };
            hintData.hintText = isGold ? "钻石不足！" : "金币不足！";
            hintData.buttonText = "前往购买";
            KMenuMgr.Instance.OpenMenu(GameMenu.HintMenu, true, 0.5f, hintData);
        }
    }


    /// <summary>
    /// Maps award types to sprite names. Unlisted types keep the starting value, which is the same
    /// name used for UseItem_DeathRun.
    /// </summary>
    public static string GetIconNameByAwardType(AwardItemType type)
    {
        string targetSpriteName = "icon_02";
        switch (type)
        {
			case AwardItemType.UseItem_DeathRun:
				targetSpriteName = "icon_02";
				break;
			case AwardItemType.UseItem_ProtectItem:
				targetSpriteName = "icon_beixin";
				break;
			case AwardItemType.UseItem_RocketStart:
				targetSpriteName = "icon_huojian01";
				break;
			case AwardItemType.UseItem_ScoreBooster:
				targetSpriteName = "icon_ping01";
				break;
			case AwardItemType.Coin:
				targetSpriteName = "icon_03";
				break;
			case AwardItemType.Gold:
				targetSpriteName = "icon_01";
				break;
        }
        return targetSpriteName;
    }


    /// <summary>
    /// Types without a case leave the name null; that is logged as an error and replaced with
    /// "icon_fly", so the result is never null.
    /// </summary>
    public static string GetIconSprByShopType(ShopItemType shopItemType)
    {
        string targetIconString = null;
        switch (shopItemType)
        {
            case ShopItemType.Coin_Bag_Large:
                targetIconString = "icon_money05";
                break;
            case ShopItemType.Coin_Bag_Medium:
                targetIconString = "icon_money04";
                break;
            case ShopItemType.Coin_Bag_Small:
                targetIconString = "icon_money03";
                break;
            case ShopItemType.Coin_Bag_Little:
                targetIconString = "icon_money02";
                break;
            case ShopItemType.DoubleCoin_BuyFlag:
                targetIconString = "shuangbeilibao";
                break;
            case ShopItemType.Gold_Bag_Large:
                targetIconString = "icon_money09";
                break;
            case ShopItemType.Gold_Bag_Medium:
                targetIconString = "icon_money08";
                break;
            case ShopItemType.Gold_Bag_Small:
                targetIconString = "icon_money07";
                break;
            case ShopItemType.Gold_Bag_Little:
                targetIconString = "icon_money06";
                break;
            case ShopItemType.ItemLevel_DoubleJump:
                targetIconString = "icon_shoe";
                break;
            case ShopItemType.ItemLevel_DoubleScore:
                targetIconString = "icon_bread";
                break;
            case ShopItemType.ItemLevel_Fly:
                targetIconString = "icon_pifeng";
                break;
            case ShopItemType.ItemLevel_Magnet:
                targetIconString = "icon_xitieshi";
                break;
            case ShopItemType.MysteryBox:
                targetIconString = "icon_xinfeng01";
                break;
            case ShopItemType.SkipMission:
                targetIconString = "jingqi-01";
                break;
            case ShopItemType.UseItem_DeathRun:
                targetIconString = "icon_fly";
                break;
            case ShopItemType.UseItem_ProtectItem:
                targetIconString = "icon_baohuzhao";
                break;
            case ShopItemType.UseItem_RocketStart:
                targetIconString = "icon_huojian";
                break;
            case ShopItemType.UseItem_ScoreBooster:
                targetIconString = "icon_ping";
                break;
            case ShopItemType.NewbieGift_BuyFlag:
                targetIconString = "icon_bag";
                break;
            case ShopItemType.LuckyGift_BuyFlag:
                targetIconString = "xingyunxiaolibao";
                break;
			case ShopItemType.ValuableGift_BuyFlag:
				targetIconString = "chaozhitiyanbao";
				break;
			case ShopItemType.Relive_Skill:
				targetIconString = "chongshengtequanlibao";
				break;
			case ShopItemType.RewardPackage_BuyFlag:
				targetIconString = "jianglilibao";
				break;
			case ShopItemType.DeluxPackage_BuyFlag:
				targetIconString = "zhizunhaohualibao";
				break;
			case ShopItemType.MisteryCharacter_BuyFlag:
				targetIconString = "shenmijuesedalibao";
				break;
			case ShopItemType.CharacterPackage_BuyFlag:
				targetIconString = "juesedalibao";
				break;
        }

        if (targetIconString == null)
        {
            Debug.LogError(" icon not set @ :" + shopItemType);
            targetIconString = "icon_fly";
        }

        return targetIconString;
    }

    /// <summary>
    /// Character ids encode a prefix and a variant. id % 10 indexes the seven prefixes, and id / 10
    /// picks the suffix: 0 gives none, 1 gives "_01", 2 or more gives "_02". For example, 23 gives
    /// "boy_02" and 13 gives "boy_01".
    /// </summary>
    public static string GetCharIconStringByID(int id)
    {
        string[] charNamePrefix = {
                                    "woman",
                                    "black",
                                    "white",
                                    "boy",
                                    "girl",
                                    "cat",
                                    "robot"
                                };
        string charName = charNamePrefix[id % 10];
        if (id / 10 == 1)
        {
            charName = charName + "_01";
        }
        else if (id / 10 > 1)
        {
            charName = charName + "_02";
        }
        return charName;
    }
    #endregion

    #region using item

    /// <summary>
    /// Checks with the running menu before anything else; a refused item is neither consumed nor
    /// reported. Only rocket start and score booster are accepted.
    /// </summary>
    public void UseRunningStartItem(SingleUseItemType itemType,bool consumeItem = true)
    {
        KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
        bool canUse = runningMenu.CheckAllowUseRunningStartUseItem(itemType);
        if (!canUse)
        {
            Debug.Log("Not Allow Use");
            return;
        }

        switch (itemType)
        {
            case SingleUseItemType.UseItem_RocketStart:
            case SingleUseItemType.UseItem_ScoreBooster:
                bool useItemSuccess = false;
                // With consumeItem false the item is applied without touching the stored count.
                if (consumeItem)
                {
                    useItemSuccess = ConsumeSingleUseItem(itemType);
                }
                else
                {
                    useItemSuccess = true;
                }

                if (useItemSuccess)
                {
                    switch (itemType)
                    {
                        // Only rocket start adds a player buff here; score booster just reaches
                        // the mission event and menu notification below.
                        case SingleUseItemType.UseItem_RocketStart:
                            PlayerController.instance.AddBuff(DuraBuff.Type.StartSprint);
                            break;
                        default:
                            break;
                    }

                    // Record mission event
                    KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.UseSingleUseItem, 1, itemType);
                    runningMenu.NotifyUsedRunningStartItem(itemType);
                }
                break;
            default:
                Debug.LogError("Item type is not running start item :" + itemType);
                break;
        }
    }

    /// <summary>
    /// Takes one from the stored count of the item and saves immediately. It returns false and
    /// changes nothing when the count is zero or less. The record is found by converting the item
    /// type name.
    /// </summary>
    public bool ConsumeSingleUseItem(SingleUseItemType itemType)
    {
        int ownNum = GetSingleUseItemNum(itemType);
        if (ownNum > 0)
        {
            int newNum = ownNum - 1;
            GameAttrDataMgr.RecordType recordType = (GameAttrDataMgr.RecordType)GameAttrDataMgr.Instance.ConvertToRecordTypeByStr(itemType.ToString());
            GameAttrDataMgr.Instance.SetRecordAttrInt(recordType, newNum);
            GameAttrDataMgr.Instance.LazyForceSaveData();
            Debug.Log("Use Item :" + itemType + "  Num " + ownNum + " ----> " + newNum);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Rocket start and death run only register the callback on the running menu and return early.
    /// Every other item type gets its running item data and an item use bar driven by the callback.
    /// </summary>
    public void GameNotifyUseSingleUseItem(SingleUseItemType itemType, CommCallbackReturnFloat callback)
    {
        // Extra path: no available for other item type
        if (itemType == SingleUseItemType.UseItem_RocketStart)
        {
            KRunningMenu menu = (KRunningMenu)(KMenuMgr.Instance.GetMenu(GameMenu.Running));
            menu.SetRocketStartCallback(callback);
            return;
        }

        if (itemType == SingleUseItemType.UseItem_DeathRun)
        {
            KRunningMenu menu = (KRunningMenu)(KMenuMgr.Instance.GetMenu(GameMenu.Running));
            menu.SetDeathRunCallback(callback);
            return;
        }

        bool canUse = true;
        if (canUse)
        {
            RunningItemData targetItemData = 
                GameDataMgr.Instance.GetRunningItemDataFromSingleUseItemType(itemType);

            KRunningMenu menu = (KRunningMenu)(KMenuMgr.Instance.GetMenu(GameMenu.Running));

            CommCallbackReturnFloat callbackReturnFloat = callback;

            switch (itemType)
            {
                case SingleUseItemType.UseItem_ProtectItem:
                    callbackReturnFloat = callback;
                    break;
                default:
                    break;
            }

		   menu.NotifyItemUseBar(targetItemData,callbackReturnFloat);
        }
    }

    /// <summary>
    /// Same item bar path as the general case of GameNotifyUseSingleUseItem, but for enchant items,
    /// with no item-type branching.
    /// </summary>
    public void GameNotifyGetEnchantItem(RunningEnchantItemType enchantItemType, CommCallbackReturnFloat callBack)
    {
        RunningItemData targetItemData =
            GameDataMgr.Instance.GetRunningItemDataFromEnchantItemType(enchantItemType);

        KRunningMenu menu = (KRunningMenu)(KMenuMgr.Instance.GetMenu(GameMenu.Running));
        menu.NotifyItemUseBar(targetItemData, callBack);
    }


    #endregion
    /// <summary>
    /// Reads the stored count through the attribute manager; ConsumeSingleUseItem uses this count
    /// before decrementing.
    /// </summary>
    public int GetSingleUseItemNum(SingleUseItemType item)
    {
        return GameAttrDataMgr.Instance.GetItemNumBySingleUseType(item);
    }
    #region award chest
    /// <summary>
    /// Fires the open-chest mission event, works out one award and credits it through
    /// GiveAwardToPlayer. It returns that award, or null when the chest type matches no case.
    /// </summary>
    public AwardItemData OpenAwardChest(AwardChestData chestData )
    {
        KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.OpenAwardChest, 1, null);
        AwardItemData targetAwardData = null;
        switch (chestData.type)
        {
            case AwardChestType.AchievementBox:
                KAchievementMgr.AchievementData achievementData = 
                    (KAchievementMgr.AchievementData) chestData.sysObj;
                // The index is clamped to 0..2. A finishCount of 0 gives -1, which becomes 0; 2
                // gives 1; 5 gives 4, which becomes 2. The award is gold equal to that mission's
                // getValue.
                int takeIndex = achievementData.finishCount - 1;
                if (takeIndex < 0)
                {
                    takeIndex = 0;
                }
                else if (takeIndex > 2)
                {
                    takeIndex = 2;
                }
                KMissionMgr.MissionData mission = achievementData.missionDataList[takeIndex];
                int getGold = mission.getValue;
                targetAwardData = new AwardItemData();
                targetAwardData.type = AwardItemType.Gold;
                targetAwardData.num = getGold;
                break;
            case AwardChestType.NormalBox:
            case AwardChestType.GoldBox:
		            	// Only normal boxes opened on a Tuesday are doubled. A normal box rolled
		            	// at 50 gives 100 on Tuesday, while gold boxes are never doubled.
		            	bool isTuesdayDouble = false;
						if (chestData.type == AwardChestType.NormalBox && HDailyActivity.GetDayOfWeek() == DayOfWeek.Tuesday)
						{
							isTuesdayDouble = true;
						}
                targetAwardData = CalcAwardDataByBoxType (chestData.type);
						if (isTuesdayDouble)
						{
							Debug.Log("is tuesday box num old :" + targetAwardData.num);
							targetAwardData.num *= 2;
							Debug.Log("new num :" + targetAwardData.num);
						}
                break;
        }

        if (targetAwardData == null)
        {
            Debug.LogError("Award Item not assign!");
            return null;
        }
        GiveAwardToPlayer(targetAwardData);
        return targetAwardData;
    }

    /// <summary>
    /// Does not award anything itself; it queues a chest hint menu carrying the chest type, and the
    /// award is presumably made when that menu is handled.
    /// </summary>
    public void EatAwardBox(AwardChestType type)
    {
        SPHintMenuMgr.SPMenuData menuData = new SPHintMenuMgr.SPMenuData();
        menuData.menuType = GameMenu.SPHintMenu_AwardChest;
        AwardChestData data = new AwardChestData();
        data.type = type;
        menuData.sysObj = data;
        SPHintMenuMgr.Instance.AddToQueue(menuData);
    }

    /// <summary>
    /// Reads the JSON array for the box type, collects each entry's award_weight, and uses the
    /// index returned by CommTools.Gambling_NoSort to pick one entry. item_name is parsed as an
    /// AwardItemType and award_item_num becomes the amount. Unknown box types log an error and read
    /// the normal box data.
    /// </summary>
    private AwardItemData CalcAwardDataByBoxType(AwardChestType type)
    {
        AwardItemData targetData = new AwardItemData();
        string dataPath = "normal_box_data";
        switch (type)
        {
            case AwardChestType.GoldBox:
                dataPath = "gold_box_data";
                break;
            case AwardChestType.NormalBox:
                // Normal box is default setting
                dataPath = "normal_box_data";
                break;
            default:
                Debug.LogError("Illgal type");
                break;
        }

        List<int> weightList = new List<int>();
        LitJson.JsonData data = GameDataMgr.Instance.commJsonData[dataPath];
        for (int i = 0; i < data.Count; i++)
        {
            weightList.Add(data[i]["award_weight"].toInt());
        }

        int[] weightArray = weightList.ToArray();
        int result = CommTools.Gambling_NoSort(weightArray);
        LitJson.JsonData rewardList = data[result];
        AwardItemType dataType = (AwardItemType)System.Enum.Parse(typeof(AwardItemType), rewardList["item_name"].GetString());
        targetData.type = dataType;
        targetData.num = rewardList["award_item_num"].toInt();
        return targetData;
    }

    /// <summary>
    /// Wraps one award in a list so both overloads share one crediting path.
    /// </summary>
    public void GiveAwardToPlayer(AwardItemData awardData)
    {
        List<AwardItemData> dataList = new List<AwardItemData>();
        dataList.Add(awardData);
        GiveAwardToPlayer(dataList);
    }

    /// <summary>
    /// Adds each award to its stored record without the 100000000 cap used by addCoin. Amounts of
    /// zero or less are skipped, and types without a case are credited as coins. Save and currency
    /// bar refresh happen once after the loop.
    /// </summary>
    public void GiveAwardToPlayer(List<AwardItemData> awardDataList)
    {
        for (int i = 0; i < awardDataList.Count; i++)
        {
            int getNum = awardDataList[i].num;
            if (getNum <= 0)
            {
                Debug.Log("illegal num at give award");
                continue;
            }

            GameAttrDataMgr.RecordType recordType = GameAttrDataMgr.RecordType.OwnCoin;
            switch (awardDataList[i].type)
            {
                case AwardItemType.Coin:
                    recordType = GameAttrDataMgr.RecordType.OwnCoin;
                    break;
                case AwardItemType.Gold:
                    recordType = GameAttrDataMgr.RecordType.OwnGold;
                    break;
                case AwardItemType.UseItem_DeathRun:
                    recordType = GameAttrDataMgr.RecordType.UseItem_DeathRun;
                    break;
                case AwardItemType.UseItem_ProtectItem:
                    recordType = GameAttrDataMgr.RecordType.UseItem_ProtectItem;
                    break;
                case AwardItemType.UseItem_RocketStart:
                    recordType = GameAttrDataMgr.RecordType.UseItem_RocketStart;
                    break;
                case AwardItemType.UseItem_ScoreBooster:
                    recordType = GameAttrDataMgr.RecordType.UseItem_ScoreBooster;
                    break;

            }

            int old = GameAttrDataMgr.Instance.GetRecordAttrInt(recordType);
            int newValue = old + getNum;
            GameAttrDataMgr.Instance.SetRecordAttrInt(recordType, newValue);
        }
        GameAttrDataMgr.Instance.LazyForceSaveData();
        KMenuModel_CurrencyBar.UpdateAllCurrencyBar();
    }

    /// <summary>
    /// Same capped add as addGold; the default adds 1 gold.
    /// </summary>
    public void AddGold(int num = 1)
    {
        int getOldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
        int newNum = getOldNum + num;
        if (newNum > 100000000)
        {
            newNum = 100000000;
        }
        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, newNum);
    }

    /// <summary>
    /// Deducts only when the balance covers the cost, then reports the spent amount as a mission
    /// event. It returns false with no change otherwise, and saves only when saveData is true.
    /// </summary>
    public bool SpendGold(int costGold, bool saveData)
    {
        int getOldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
        if (getOldNum >= costGold)
        {
            int newNum = getOldNum - costGold;
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold, newNum);
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.SpendGold, costGold, null);
            if (saveData)
            {
                GameAttrDataMgr.Instance.LazyForceSaveData();
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same rules as SpendGold for coins, but a shortfall also logs an error. BuyItemCallback
    /// checks the balance first and passes false, relying on its own save.
    /// </summary>
    public bool SpendCoin(int costCoin, bool saveData)
    {
        int getOldNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);
        if (getOldNum >= costCoin)
        {
            int newNum = getOldNum - costCoin;
            GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin, newNum);
            KMissionMgr.Instance.NotifyMissionEvent(MissionEventDefine.SpendCoin, costCoin, null);
            if (saveData)
            {
                GameAttrDataMgr.Instance.LazyForceSaveData();
            }
            return true;
        }
        else
        {
            Debug.LogError("spend coin error@@@");
            return false;
        }
    }
    #endregion

 

    #region utility functions
	/// <summary>
	/// Reflects the flag set by StartEndlessRunning and cleared by EnterRunningResult, not
	/// runningState.
	/// </summary>
	public bool CheckInRunning()
	{
		return inRunning;
	}

    /// <summary>
    /// Upper-cases the word and copies it character by character, so the result equals the
    /// upper-cased input. A null input fails on ToUpper.
    /// </summary>
    public string GetFormattedTodayWord(string orgWord)
    {
        StringBuilder nameStrBuilder = new StringBuilder();
        orgWord = orgWord.ToUpper();
        for (int i = 0; i < orgWord.Length; i++)
        {
            nameStrBuilder.Append(orgWord[i]);
        }

        return nameStrBuilder.ToString();
    }

    /// <summary>
    /// Null or empty names become a fixed placeholder name; any other string is returned unchanged.
    /// </summary>
    public static string FormatPlayerName(string orgStr)
    {
        if (string.IsNullOrEmpty(orgStr))
        {
            return "无名氏";
        }
	else return orgStr;
    }

    #endregion

    /// <summary>
    /// Returns true while the tutorial record is 0, meaning the tutorial is not yet done;
    /// SetTutorialDone writes 1.
    /// </summary>
    public bool GetTutorialFlag()
    {
        return GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.TutorialFlag) == 0;
    }

    /// <summary>
    /// Marks the tutorial done, sets life to 100 through SetLifePoint, and shows the tutorial parts
    /// of the running menu only when that menu exists.
    /// </summary>
    public void SetTutorialDone()
    {
        GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.TutorialFlag, 1);
        SetLifePoint(100);

		if (KMenuMgr.Instance.GetMenu (GameMenu.Running) != null)
		{
			KRunningMenu runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu (GameMenu.Running);
			runningMenu.ShowForTutorialComps();
		}
    }


    #region Appstore Battery

    /// <summary>
    /// True when the billing layer reports value 1 for the switch at this index;
    /// OpenNeedBuyCoinMenu checks indices 4 and 0.
    /// </summary>
    public bool isRed(int index)
    {
        return BillingMigu.Instance.getSwitch(index) == 1;
    }

    #endregion
    public void ExitWithUI()
    {
        BillingMigu.Instance.ExitWithUI();
    }

    /// <summary>
    /// Builds the table on first call and returns the same dictionary afterwards, so callers share
    /// and can change one instance.
    /// </summary>
    public Dictionary<ShopItemType, int> getPurchaseItem2Id()
    {
        if (kItem2Id == null) InitItem2Id();
        return kItem2Id;
    }

    /// <summary>
    /// Assigns integer ids 8 through 16 to the nine one-time purchase types. Add would throw on a
    /// repeated key, so each type appears once.
    /// </summary>
    void InitItem2Id()
    {
        Dictionary<ShopItemType, int> dict = new Dictionary<ShopItemType, int>();
        dict.Add(ShopItemType.DoubleCoin_BuyFlag, 8);
        dict.Add(ShopItemType.NewbieGift_BuyFlag, 9);
        dict.Add(ShopItemType.Relive_Skill, 10);
        dict.Add(ShopItemType.LuckyGift_BuyFlag, 11);
        dict.Add(ShopItemType.ValuableGift_BuyFlag, 12);
        dict.Add(ShopItemType.RewardPackage_BuyFlag, 13);
        dict.Add(ShopItemType.DeluxPackage_BuyFlag, 14);
        dict.Add(ShopItemType.MisteryCharacter_BuyFlag, 15);
        dict.Add(ShopItemType.CharacterPackage_BuyFlag, 16);
        kItem2Id = dict;
    }
}
