/*
 * Fills the level-up shop with one entry for each item in a fixed four-entry list. Each entry is
 * built from the level-up prefab and appended to the inherited coin-buy list. On notification,
 * those entries and the currency bar are refreshed.
 */
using UnityEngine;

public class KItemLevelUpShop : KUseItemShop {
	
	public override void LoadOtherModel(){
		string levelPrefabPath = "Prefab/MenuModel/MenuModel_ShopItem_ItemLevelUp";
		Object levelPrefab = Resources.Load(levelPrefabPath);
		
		// If the prefab cannot be loaded, no entries are added and the list stays as the base
		// class left it.
		if (levelPrefab != null) {
			GameDefine.ShopItemData[] dataList = new GameDefine.ShopItemData[]{
				GameDataMgr.Instance.shopItemData_ItemLevel_DoubleJump,
				GameDataMgr.Instance.shopItemData_ItemLevel_DoubleScore,
				GameDataMgr.Instance.shopItemData_ItemLevel_Fly,
				GameDataMgr.Instance.shopItemData_ItemLevel_Magnet
			};
			for (int i = 0 ; i < dataList.Length; i++) {
				KMenuModel_ShopItem shopItem = CreateShopItemButton(dataList[i], (GameObject)levelPrefab);
				shopItemCoinBuyList.Add(shopItem);
				
				CommTools.SetToChild(shopItem.transform, scrollViewTable.transform);
				CommTools.ResetTransformZ(shopItem.transform, -10);
			}
		}
	}
	
	public override void NotifyShopComponent() {
		for (int i = 0 ; i < shopItemCoinBuyList.Count ; i ++ ) {
			shopItemCoinBuyList[i].UpdateComponent();
		}
		currencyBar.InitByData();
	}
}
