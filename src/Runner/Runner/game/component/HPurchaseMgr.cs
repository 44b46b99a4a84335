/*
 * Grants in-game rewards for paid shop items and runs the award-chest reveal menu. PurchaseMgr is
 * a scene component whose Start stores it as the static Instance. RMBCharge maps a ShopItemType,
 * or its enum member name, to coin, gold, item-count, character or flag changes through GameCore
 * and GameAttrDataMgr. Where a matching quick-buy menu is open it closes it, and then it requests
 * a save. KSPHintMenu_AwardChest takes an AwardChestData in Open and resets its chest and item
 * models. Its Update then steps through three timed stages: wait for a click to open, reveal the
 * item and its text, then close on a click.
 */
using UnityEngine;
using System;
using System.Collections;



public class PurchaseDefine
{
	/// <summary>
	/// Values returned by PurchaseMgr.GetNowPlatform.
	/// </summary>
	public enum Platform{
		Dev,
		WindowsPhone
	}

}

public class PurchaseMgr : MonoBehaviour{
	
	
	/// <summary>
	/// Static, so it is shared by every PurchaseMgr and can be read through GetNowPlatform without
	/// an instance.
	/// </summary>
	static PurchaseDefine.Platform nowPlatform;
		
	
	PurchaseMgr():base(){}
	
	static PurchaseMgr _this = null;
	
	
	/// <summary>
	/// Assigned only in Start, so this is null until the component's Start has run; a later
	/// PurchaseMgr's Start replaces the stored one.
	/// </summary>
	public static  PurchaseMgr Instance
	{
		get{
			return _this;
		}
	}
	
	
	public void Start()
	{
		_this = this;
	
	}


	public static PurchaseDefine.Platform GetNowPlatform()
	{
		return nowPlatform;
	}



	/// <summary>
	/// Accepts the shop type by enum member name. Enum.Parse here is case-sensitive and throws
	/// ArgumentException for a name that is not a ShopItemType member, before any reward is
	/// granted.
	/// </summary>
	public void RMBCharge(string shopType)
	{
		GameDefine.ShopItemType type = (GameDefine.ShopItemType)Enum.Parse(typeof(GameDefine.ShopItemType), shopType);
		RMBCharge(type);
	}

	/// <summary>
	/// Always writes 1 to the given record. It then closes the given menu only if that menu exists
	/// and is active, refreshing the main menu. The return value tells the caller whether a close
	/// happened, and the DoubleCoin case uses it to decide whether to credit coins.
	/// </summary>
	bool setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType type,GameMenu menu)
	{
        GameAttrDataMgr.Instance.SetRecordAttrInt(type, 1);
        KMenuBase m_Menu = KMenuMgr.Instance.GetMenu(menu);
        if (m_Menu != null && m_Menu.gameObject.activeSelf)
        {
            m_Menu.Close();
			GameCore.Instance.refreshMainMenu();

			return true;

        }
		return false;	

	}

	/// <summary>
	/// Applies the reward for one paid item. Every path, including an unrecognised type, ends with
	/// LazyForceSaveData so the changes are queued for saving.
	/// </summary>
	public void RMBCharge(GameDefine.ShopItemType shopType)
	{
		switch (shopType)
		{
        case GameDefine.ShopItemType.Gold_Bag_Little:
        case GameDefine.ShopItemType.Gold_Bag_Small:
        case GameDefine.ShopItemType.Gold_Bag_Medium:
        case GameDefine.ShopItemType.Gold_Bag_Large:
            // The four gold bags map onto ChargeExchangeGold by subtracting 14 from the enum
            // value. A member whose value is 14 reads index 0 and one whose value is 15 reads
            // index 1, so changing the enum's values shifts these indices.
            int goldIndex = (int)shopType - 14;
            int gold = DataDefine.ChargeExchangeGold[goldIndex];
            GameCore.Instance.addGold(gold);
            break;

        case GameDefine.ShopItemType.Coin_Bag_Little:
        case GameDefine.ShopItemType.Coin_Bag_Small:
        case GameDefine.ShopItemType.Coin_Bag_Medium:
        case GameDefine.ShopItemType.Coin_Bag_Large:
            // Coin bags use the same scheme with an offset of 10 into ChargeExchangeCoin; for
            // example, enum value 12 reads index 2.
            int coinIndex = (int)shopType - 10;
            int coin = DataDefine.ChargeExchangeCoin[coinIndex];
            GameCore.Instance.addCoin(coin);
            break;
		case GameDefine.ShopItemType.Relive_Skill:
			setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.Relive_Skill,GameMenu.QuickBuyRelieveSkill);
			break;
		case GameDefine.ShopItemType.RewardPackage_BuyFlag:
			GameCore.Instance.addIntRecord(GameAttrDataMgr.RecordType.UseItem_ProtectItem,6);
			GameCore.Instance.addIntRecord(GameAttrDataMgr.RecordType.UseItem_RocketStart,6);
			GameCore.Instance.addIntRecord(GameAttrDataMgr.RecordType.UseItem_DeathRun,6);
			GameCore.Instance.addCoin(10000);
			GameCore.Instance.addGold(8);
			setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.RewardPackage_BuyFlag,GameMenu.QuickBuyGift);
			break;
		case GameDefine.ShopItemType.DeluxPackage_BuyFlag:
			GameCore.Instance.addGold(20);
			GameCore.Instance.addCoin(30000);
			setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.DeluxPackage_BuyFlag,GameMenu.QuickBuyDeluxPackage);
			break;
		case GameDefine.ShopItemType.MisteryCharacter_BuyFlag:
			KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_GotNewCharacter,1,null);
			GameCore.Instance.purchaseCharacter(4);
			GameCore.Instance.purchaseCharacterSkin(4,GameAttrDataMgr.RecordType.Char_Skin_2_Flag_Data);
			setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.MisteryCharacter_BuyFlag,GameMenu.QuickBuyCharacter);
			break;
		case GameDefine.ShopItemType.CharacterPackage_BuyFlag:
			KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_GotNewCharacter,1,null);
			GameCore.Instance.purchaseAllCharacters();

			setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.CharacterPackage_BuyFlag,GameMenu.QuickBuyAllCharacters);
			break;
		case GameDefine.ShopItemType.NewbieGift_BuyFlag:
			GameCore.Instance.addCoin(10000);
			GameCore.Instance.addGold(6);
			GameCore.Instance.addIntRecord(GameAttrDataMgr.RecordType.UseItem_ProtectItem,10);
			setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.NewbieGift_BuyFlag,GameMenu.QuickBuyNewbie);
			GameCore.Instance.refreshMainMenu();
			break;

		case GameDefine.ShopItemType.DoubleCoin_BuyFlag:
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DoubleCoin_BuyFlag, 1);

			bool succ = setRecordAndCloseQuickBuyMenu(GameAttrDataMgr.RecordType.DoubleCoin_BuyFlag,GameMenu.QuickBuyDoubleCoin);
			// The running-result menu is updated, and the run's coins credited, only when the
			// helper found the quick-buy menu open and closed it. For example, 500 coins from the
			// run plus 2000 owned stores 2500 in OwnCoin.
			if(succ)
			{
				//menu setting
				KMenuRunningResult result = (KMenuRunningResult)KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
				result.UpdateDoubleCoinComponent();

				int coinData = GameAttrDataMgr.Instance.GetRunningGetCoin();
				GameAttrDataMgr.RecordType ownCoinType = GameAttrDataMgr.RecordType.OwnCoin;
				int arrCoinData = coinData + GameAttrDataMgr.Instance.GetRecordAttrInt(ownCoinType);
				GameAttrDataMgr.Instance.SetRecordAttrInt(ownCoinType, arrCoinData);
			}
			break;

		case GameDefine.ShopItemType.LuckyGift_BuyFlag:
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.LuckyGift_BuyFlag, 1);
			GameCore.Instance.addCoin( 10 * 10000);
			// Ten normal-box awards are passed through GameCore one at a time, on top of the
			// 100000 coins, before SPHintMenuMgr.Show is called.
			for (int i = 0; i < 10; i++)
			{
				GameCore.Instance.EatAwardBox(GameDefine.AwardChestType.NormalBox);
			}
            SPHintMenuMgr.Instance.Show();
			break;
		// Unlike most flag items, this one sets its flag directly and closes no quick-buy menu.
		case GameDefine.ShopItemType.ValuableGift_BuyFlag:
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.ValuableGift_BuyFlag, 1);
			GameCore.Instance.addGold(2);
			GameCore.Instance.addIntRecord(GameAttrDataMgr.RecordType.UseItem_ProtectItem,2);
			GameCore.Instance.refreshMainMenu();
			break;
				
           // Unknown types only log an error; the save request after the switch still runs.
           default:
			UnityEngine.Debug.LogError("RMBCharge type illegal!");
                break;
		
		}
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}
	


}



/// <summary>
/// Menu that plays an award chest opening. The chest model, item and trophy models and the labels
/// are scene references assigned in the inspector.
/// </summary>
public class KSPHintMenu_AwardChest : KMenuBase {

    /// <summary>
    /// Shown 0.5 s after the open click by DelayPlayFx; its renderers are moved to render queue
    /// 4000.
    /// </summary>
    public GameObject awardLight;

    public GameObject item_CoinPack;
    public GameObject item_Gold;

    public GameObject item_RocketStart;
    public GameObject item_ScoreBoots;
    public GameObject item_ProtectItem;
	public GameObject item_DeathRun;

	
    public GameObject trophy_Gold;
    public GameObject trophy_Bronze;
    public GameObject trophy_Silver;





    public GameObject chestObj;
	public GameObject chestObj_normal;
    public GameObject boxComponentParent;
    public GameObject awardComponentParent;
	public UILabel clickOpenLabel;
	[HideInInspector]
	public GameObject nowModel;
	/// <summary>
	/// Chest model picked in Open: chestObj_normal for NormalBox chests, chestObj for any other
	/// type.
	/// </summary>
	public GameObject nowChest;
    public UILabel itemNumLabel;
    public UILabel detailLabel;
    public UILabel clickToCloseLabel;

    /// <summary>
    /// Stage driven by Update: 0 waits for the open click, 1 reveals the item text, and 2 waits for
    /// the close click.
    /// </summary>
    int state = 0;
    /// <summary>
    /// Seconds since the last reset. It is reset in Open and on the open click, but not when moving
    /// from stage 1 to stage 2.
    /// </summary>
    float clickDelay = 0;

    GameDefine.AwardChestData chestData;
    GameDefine.AwardItemData awardItemData;

    /// <summary>
    /// Expects sysObj to be a GameDefine.AwardChestData; the cast throws if it is another type.
    /// Puts the menu back at stage 0 with the box view shown and both hint labels hidden.
    /// </summary>
    public override void Open(float blackMask, object sysObj) {
        base.Open(blackMask, sysObj);



        boxComponentParent.SetActive(true);
        awardComponentParent.SetActive(false);
		clickOpenLabel.gameObject.SetActive(false);
		clickToCloseLabel.gameObject.SetActive(false);

		



        state = 0;

        clickDelay = 0;

        chestData = (GameDefine.AwardChestData)sysObj;

		GameObject nowChest = chestObj;

		// Both chest models are hidden first, so only the one picked below becomes visible. That
		// model's position tween is rewound and disabled until the open click plays it.
		chestObj.gameObject.SetActive(false);
		chestObj_normal.gameObject.SetActive(false);
		if(chestData.type == GameDefine.AwardChestType.NormalBox)
		{
			nowChest = chestObj_normal;

			chestObj.gameObject.SetActive(false);
		}
		nowChest.gameObject.SetActive(true);
		nowChest.animation.Play("idle");
		this.nowChest = nowChest;
		TweenPosition nowChestTweenPosition = nowChest.GetComponent<TweenPosition>();
		nowChestTweenPosition.ResetToBeginning();
		nowChestTweenPosition.enabled = false;

		// Each item and trophy model is activated, has all its UITweeners rewound and disabled,
		// and is then hidden again. This way, whichever one is revealed later starts its tweens
		// from the beginning.
		GameObject[] trophyList = new GameObject[]{item_Gold,item_CoinPack,item_DeathRun,item_ProtectItem,item_RocketStart,item_ScoreBoots,
			trophy_Bronze,trophy_Silver,trophy_Gold};
		foreach(GameObject pickItem in trophyList)
		{
			pickItem.gameObject.SetActive(true);
		
			UITweener[] uiTweeners = pickItem.GetComponents<UITweener>();
			for(int i=0;i<uiTweeners.Length;++i)
			{
				uiTweeners[i].ResetToBeginning();
				uiTweeners[i].enabled = false;
			}
			pickItem.gameObject.SetActive(false);

		}
		awardLight.gameObject.SetActive(false);


    }

	void Update () {
        // The timer runs in every stage; each stage compares it against its own threshold.
        clickDelay += Time.deltaTime;

        switch (state) { 
            case 0://before open box
                // The click label appears only after 0.5 s. A press is accepted only while the
                // HConfirmQuit menu is not showing, so a click meant for that dialog does not open
                // the chest.
                if (clickDelay >= 0.5f)
                {
					if(!this.clickOpenLabel.gameObject.activeSelf)
						this.clickOpenLabel.gameObject.SetActive(true);



					KMenuBase confirmQuitMenu = KMenuMgr.Instance.GetMenu(GameMenu.HConfirmQuit);
					bool quitMenuHidden = true;
					if(confirmQuitMenu != null && confirmQuitMenu.gameObject.activeSelf)
					{
						quitMenuHidden = false;
					}
				
                    if (Input.GetMouseButtonDown(0) && quitMenuHidden)
                    {
                        clickDelay = 0;
                        state = 1;
                        boxComponentParent.SetActive(false);
						this.clickToCloseLabel.gameObject.SetActive(false);
                        awardComponentParent.SetActive(true);

						this.itemNumLabel.gameObject.SetActive( false);
						this.clickToCloseLabel.gameObject.SetActive( false);
                        this.detailLabel.gameObject.SetActive( false);

                        // The chest is opened here, on the click, and the returned item decides
                        // which model and text are shown.
                        awardItemData = GameCore.Instance.OpenAwardChest(chestData);
						GameObject nowChest = chestObj;
						if(chestData.type == GameDefine.AwardChestType.NormalBox)
						{
							nowChest = chestObj_normal;
						}




						nowChest.animation.Play("open");
						TweenPosition nowChestTweenPosition = nowChest.GetComponent<TweenPosition>();
						nowChestTweenPosition.enabled = true;
						nowChestTweenPosition.ResetToBeginning();
						nowChestTweenPosition.Play(true);


                        GameObject pickItemObj = null;
						// Achievement chests show a trophy chosen by finishCount: 1 gives bronze,
						// 2 gives silver, and any other value gives gold.
						if(chestData.type==GameDefine.AwardChestType.AchievementBox)
						{
							KAchievementMgr.AchievementData achievementData = (KAchievementMgr.AchievementData)chestData.sysObj;

							int finishIndex = achievementData.finishCount;
							switch(finishIndex)
							{
							case 1:
								pickItemObj = this.trophy_Bronze;
								break;
							case 2:
								pickItemObj = this.trophy_Silver;
								break;
							default:
								pickItemObj = this.trophy_Gold;
								break;

							}
						}else{
                        	// Other chests show the model that matches the awarded item type.
                        	switch (awardItemData.type) { 
                        	    case GameDefine.AwardItemType.Coin:
                        	        pickItemObj = this.item_CoinPack;
                        	        break;
                        	    case GameDefine.AwardItemType.Gold:
                        	        pickItemObj = this.item_Gold;
                        	        break;
                        	    case GameDefine.AwardItemType.UseItem_DeathRun:
                        	        pickItemObj = this.item_DeathRun;
                        	        break;
                        	    case GameDefine.AwardItemType.UseItem_ProtectItem:
                        	        pickItemObj = this.item_ProtectItem;
                        	        break;
                        	    case GameDefine.AwardItemType.UseItem_RocketStart:
                        	        pickItemObj = this.item_RocketStart;
                        	        break;
                        	    case GameDefine.AwardItemType.UseItem_ScoreBooster:
                        	        pickItemObj = this.item_ScoreBoots;
                        	        break;

                        	}
						}
						this.nowModel = pickItemObj;
						pickItemObj.gameObject.SetActive(true);

						// The revealed model's tweeners are rewound, enabled and played forward,
						// undoing the disabled state Open left them in.
						UITweener[] uiTweeners = pickItemObj.GetComponents<UITweener>();
						for(int i=0;i<uiTweeners.Length;++i)
						{
							uiTweeners[i].ResetToBeginning();
							uiTweeners[i].enabled = true;
							uiTweeners[i].Play(true);
						}

                        // Starts the delayed light effect; the coroutine runs on its own, apart
                        // from the stage switch.
                        StartCoroutine(DelayPlayFx());


                        // Gold and normal chests share one sound, achievement chests use another,
                        // and any other chest type plays none.
                        switch (chestData.type) {
                            case GameDefine.AwardChestType.AchievementBox:
                                SoundManager.instance.PlaySE("achievement_01", 1.0f);
                                break;
                            case GameDefine.AwardChestType.GoldBox:
                                SoundManager.instance.PlaySE("open_chest", 1.0f);
                                break;
                            case GameDefine.AwardChestType.NormalBox:
                                SoundManager.instance.PlaySE("open_chest", 1.0f);
                                break;
                        }
                    }
                }
                break;
            case 1:

                // After 1.5 s the description appears and the stage advances. Because clickDelay
                // is not reset here, stage 2's one-second check is already met on the next frame.
                if (clickDelay >= 1.5f) {
                    state = 2;
                    this.detailLabel.gameObject.SetActive(true);

                  // A coin award takes this first text form even from an achievement chest,
                  // because this test comes first. The other forms show the item name from
                  // AwardItemTypeString, with the count added only for achievement chests or when
                  // the count exceeds 1.
                  if (awardItemData.type == GameDefine.AwardItemType.Coin)
                  {
                      detailLabel.text = "获得金币 " + awardItemData.num + "个";
                  }else if(chestData.type == GameDefine.AwardChestType.AchievementBox)
                  {
                  	KAchievementMgr.AchievementData achievementData  = (KAchievementMgr.AchievementData)chestData.sysObj;
					// finishCount is turned into an index from 0 to 2 for missionDataList; for
					// example, finishCount 1 reads index 0 and finishCount 5 reads index 2.
					int addIndex = achievementData.finishCount-1;
					if(addIndex<0) addIndex = 0;
					else if(addIndex>2) addIndex = 2;
					KMissionMgr.MissionData missionData = achievementData.missionDataList[addIndex];
					string missionDescLabel = missionData.GetMissionDescription();
                  	detailLabel.text = missionDescLabel+ "\n获得物品:" + GameDefine.AwardItemTypeString[(int)awardItemData.type] +  awardItemData.num + "个";
                  }
                  else if (awardItemData.num> 1)
                  {
                      detailLabel.text = "获得物品:" + GameDefine.AwardItemTypeString[(int)awardItemData.type] + awardItemData.num + "个";
                  }
                  else
                  {
                      detailLabel.text = "获得物品:" + GameDefine.AwardItemTypeString[(int)awardItemData.type];
                  }
                  
                }


                break;
            case 2:
                if (clickDelay >= 1f) {
					if(!this.clickToCloseLabel.gameObject.activeSelf)
						this.clickToCloseLabel.gameObject.SetActive(true);


                    // Stage 2 closes on mouse-button release, whereas stage 0 reacts to the press.
                    if (Input.GetMouseButtonUp(0))
                    {
                        this.Close();
                    }
                }
                break;
        }
    
    }

    /// <summary>
    /// Waits 0.5 s after the open click before showing awardLight and raising its render queue.
    /// </summary>
    IEnumerator DelayPlayFx()
    {
        yield return new WaitForSeconds(0.5f);
        awardLight.gameObject.SetActive(true);
        SetRenderQueue(awardLight);//temp hack
    }

    //temp hack
    void SetRenderQueue(GameObject lightFx)
    {
        // 4000 is Unity's Overlay queue, so these materials draw after the default geometry and
        // transparent queues. It is written to the sharedMaterial of this object and, through
        // recursion, of every child.
        int renderQueue = 4000;
        if (lightFx.renderer != null && lightFx.renderer.sharedMaterial != null)
        {
            lightFx.renderer.sharedMaterial.renderQueue = renderQueue;
        }

        if (lightFx.transform.childCount != 0)
        {
            foreach (Transform child in lightFx.transform)
			{
				SetRenderQueue(child.gameObject);
			}
        }

    }

}
