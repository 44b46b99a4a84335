/*
 * Lists purchasable items as rows in a scroll table and keeps them refreshed. Init builds the rows
 * once through LoadOtherModel, adds a currency bar and lays out the table. Open replays the open
 * tween, decides from sysObj whether it is in a pause context, hides the tail rows in that case
 * and calls NotifyShopComponent. NotifyShopComponent binds the last three rows to the current
 * missions, refreshes every row and the currency bar, and repositions the table only when
 * resetTableFlag is set. AsInnerMenu and AsNormalMenu toggle the frame, close button, currency bar
 * and collider so the menu can be embedded in KShopMenu.
 */
using System.Collections.Generic;
using UnityEngine;

public class KUseItemShop : KMenuBase
{
	public BoxCollider boxCollider;
	public Transform currencyBarTransform;
	public UIButton closeButtn;
	public Transform frameParent;
	public UIScrollView scrollView;
	public UITable scrollViewTable;
	public TweenScale openfx;
	[HideInInspector]
	public List<KMenuModel_ShopItem> shopItemCoinBuyList = new List<KMenuModel_ShopItem>();
	[HideInInspector]
	public KMenuModel_CurrencyBar currencyBar;
	/// <summary>
	/// Counts how many of the first three one-time items are already bought and so left out of
	/// shopItemCoinBuyList. Open uses it to map item-array indices to list indices.
	/// </summary>
	private int startIndex;
	/// <summary>
	/// When true, the next NotifyShopComponent repositions the table and scroll. It is cleared
	/// there, so later updates keep the scroll position.
	/// </summary>
	private bool resetTableFlag;
	private bool isPauseMenu;

	public void SetResetTableFlag(bool flag)
	{
		resetTableFlag = flag;
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(closeButtn.gameObject).onClick = delegate
		{
			Close();
		};
		// Reset before LoadOtherModel, which increments it for each skipped item.
		startIndex = 0;
		LoadOtherModel();
		scrollViewTable.padding = new Vector2(0f, 4f);
		string fromPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
		GameObject currencyBarObj = CommTools.CreatePrefabFromResources(fromPath);
		CommTools.SetToChild(currencyBarObj.transform, currencyBarTransform);
		CommTools.ResetTransformZ(currencyBarObj.transform, -50f);
		currencyBar = currencyBarObj.GetComponent<KMenuModel_CurrencyBar>();
		scrollViewTable.Reposition();
		scrollView.ResetPosition();
	}

	public virtual void LoadOtherModel()
	{
		shopItemCoinBuyList.Clear();
		string path = "Prefab/MenuModel/MenuModel_ShopItem_CoinBuy";
		GameObject shopItemPrefab = (GameObject)Resources.Load(path);
		if (shopItemPrefab != null)
		{
			GameDefine.ShopItemData[] itemDataArray = new GameDefine.ShopItemData[11]
			{
				GameDataMgr.Instance.shopItemData_DoubleCoin,
				GameDataMgr.Instance.shopItemData_LuckyGift,
				GameDataMgr.Instance.shopItemData_ValuableGift,
				GameDataMgr.Instance.shopItemData_UseItem_ProtectItem,
				GameDataMgr.Instance.shopItemData_UseItem_RocketStart,
				GameDataMgr.Instance.shopItemData_UseItem_DeathRun,
				GameDataMgr.Instance.shopItemData_UseItem_ScoreBooster,
				GameDataMgr.Instance.shopItemData_MysteryBox,
				GameDataMgr.Instance.shopItemData_SkipMission_1,
				GameDataMgr.Instance.shopItemData_SkipMission_2,
				GameDataMgr.Instance.shopItemData_SkipMission_3
			};
			// The first three items are listed only while not yet bought, and each skipped one
			// bumps startIndex. For example, if two are bought, the list holds 9 rows instead of
			// 11.
			if (!GameDataMgr.Instance.shopItemData_DoubleCoin.CheckBought())
			{
				KMenuModel_ShopItem doubleCoinItem = CreateShopItemButton(GameDataMgr.Instance.shopItemData_DoubleCoin, shopItemPrefab);
				shopItemCoinBuyList.Add(doubleCoinItem);
				CommTools.SetToChild(doubleCoinItem.transform, scrollViewTable.transform);
				CommTools.ResetTransformZ(doubleCoinItem.transform, -10f);
			}
			else
			{
				startIndex++;
			}
			if (!GameDataMgr.Instance.shopItemData_LuckyGift.CheckBought())
			{
				KMenuModel_ShopItem luckyGiftItem = CreateShopItemButton(GameDataMgr.Instance.shopItemData_LuckyGift, shopItemPrefab);
				shopItemCoinBuyList.Add(luckyGiftItem);
				CommTools.SetToChild(luckyGiftItem.transform, scrollViewTable.transform);
				CommTools.ResetTransformZ(luckyGiftItem.transform, -10f);
			}
			else
			{
				startIndex++;
			}
			if (!GameDataMgr.Instance.shopItemData_ValuableGift.CheckBought())
			{
				Debug.Log("shopItemData_ValuableGift not bought");
				KMenuModel_ShopItem valuableGiftItem = CreateShopItemButton(GameDataMgr.Instance.shopItemData_ValuableGift, shopItemPrefab);
				shopItemCoinBuyList.Add(valuableGiftItem);
				CommTools.SetToChild(valuableGiftItem.transform, scrollViewTable.transform);
				CommTools.ResetTransformZ(valuableGiftItem.transform, -10f);
			}
			else
			{
				startIndex++;
			}
			// Items from index 3 on are always listed, so the list ends with the three
			// skip-mission rows that NotifyShopComponent reads from the tail.
			for (int i = 3; i < itemDataArray.Length; i++)
			{
				KMenuModel_ShopItem shopItem = CreateShopItemButton(itemDataArray[i], shopItemPrefab);
				shopItemCoinBuyList.Add(shopItem);
				CommTools.SetToChild(shopItem.transform, scrollViewTable.transform);
				CommTools.ResetTransformZ(shopItem.transform, -10f);
			}
		}
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		openfx.enabled = true;
		openfx.ResetToBeginning();
		AsNormalMenu();
		// Any non-null sysObj counts as the pause context.
		if (sysObj == null)
		{
			isPauseMenu = false;
		}
		else
		{
			isPauseMenu = true;
		}
		// Unless sysObj is a boxed 0, the list is hidden and shown again 0.3 s later by
		// ShowShopItem. Invoke finds that method by its name string, so renaming it breaks the
		// reveal.
		if (sysObj == null || (int)sysObj != 0)
		{
			scrollView.gameObject.SetActive(false);
			Invoke("ShowShopItem", 0.3f);
		}
		// This is an exact type check, so subclasses skip this step. The loop maps item-array
		// indices 7 to 10 to list indices; with startIndex 2 these are rows 5 to 8, which are
		// hidden in the pause context.
		if (base.GetType() == typeof(KUseItemShop))
		{
			for (int i = 7 - startIndex; i <= 10 && i < shopItemCoinBuyList.Count; i++)
			{
				shopItemCoinBuyList[i].gameObject.SetActive(!isPauseMenu);
			}
		}
		SetResetTableFlag(true);
		NotifyShopComponent();
	}

	private void ShowShopItem()
	{
		scrollView.gameObject.SetActive(true);
	}

	public virtual void AsInnerMenu()
	{
		frameParent.gameObject.SetActive(false);
		closeButtn.gameObject.SetActive(false);
		currencyBarTransform.gameObject.SetActive(false);
		boxCollider.enabled = false;
	}

	public virtual void AsNormalMenu()
	{
		frameParent.gameObject.SetActive(true);
		closeButtn.gameObject.SetActive(true);
		currencyBarTransform.gameObject.SetActive(true);
		boxCollider.enabled = true;
	}

	public KMenuModel_ShopItem CreateShopItemButton(GameDefine.ShopItemData itemData, GameObject prefabGameObj)
	{
		// Each row gets GameCore's buy callback and this menu as its owner.
		CommCallbackWithTwoSysObj callback = GameCore.Instance.BuyItemCallback;
		KMenuModel_ShopItem component = ((GameObject)Object.Instantiate(prefabGameObj)).GetComponent<KMenuModel_ShopItem>();
		component.Init(itemData, callback, this);
		return component;
	}

	public override void NotifyComponentUpdate()
	{
		NotifyShopComponent();
	}

	public virtual void NotifyShopComponent()
	{
		// The last three rows are the skip-mission items that LoadOtherModel adds last.
		GameDataMgr.ShopItemData_SkipMission skipMission1 = (GameDataMgr.ShopItemData_SkipMission)shopItemCoinBuyList[shopItemCoinBuyList.Count - 3].shopItemData;
		GameDataMgr.ShopItemData_SkipMission skipMission2 = (GameDataMgr.ShopItemData_SkipMission)shopItemCoinBuyList[shopItemCoinBuyList.Count - 2].shopItemData;
		GameDataMgr.ShopItemData_SkipMission skipMission3 = (GameDataMgr.ShopItemData_SkipMission)shopItemCoinBuyList[shopItemCoinBuyList.Count - 1].shopItemData;
		// Outside the pause context the rows are bound to missions 0, 1 and 2 of the current list,
		// which must then hold at least three entries. With no missions, or in the pause context,
		// they are initialised without a mission.
		if (!isPauseMenu)
		{
			List<KMissionMgr.MissionData> missionList = KMissionMgr.Instance.nowMissionList;
			if (missionList == null || missionList.Count <= 0)
			{
				skipMission1.InitMission();
				skipMission2.InitMission();
				skipMission3.InitMission();
			}
			else
			{
				skipMission1.InitMission(missionList[0]);
				skipMission2.InitMission(missionList[1]);
				skipMission3.InitMission(missionList[2]);
			}
		}
		else
		{
			skipMission1.InitMission();
			skipMission2.InitMission();
			skipMission3.InitMission();
		}
		for (int i = 0; i < shopItemCoinBuyList.Count; i++)
		{
			shopItemCoinBuyList[i].UpdateComponent();
		}
		currencyBar.InitByData();
		if (resetTableFlag)
		{
			scrollViewTable.repositionNow = true;
			scrollView.ResetPosition();
			resetTableFlag = false;
		}
	}
}
