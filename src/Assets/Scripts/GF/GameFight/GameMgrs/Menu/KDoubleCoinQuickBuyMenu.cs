/*
 * Shows a single purchasable double-coin shop entry. Init loads and instantiates the shop item
 * prefab once, binds it to the double-coin data and the core purchase callback, and places it
 * under doubleCoinBuyPos. Open replays the opening tween, and NotifyComponentUpdate refreshes that
 * one entry.
 */
using UnityEngine;

public class KDoubleCoinQuickBuyMenu : KMenuBase {
	public Transform doubleCoinBuyPos;
	KMenuModel_ShopItem shopItemScript;
	public TweenScale openfx;
	
	
	public override void Init() {
		base.Init();
		
		#region 初始化ShopItemEntry
		string shopPrefabPath = "Prefab/MenuModel/MenuModel_ShopItem";
		Object shopPrefab = Resources.Load(shopPrefabPath);
		CommCallbackWithTwoSysObj callback = new CommCallbackWithTwoSysObj(GameCore.Instance.BuyItemCallback);
		
		GameObject instance_shop = Instantiate(shopPrefab) as GameObject;
		shopItemScript = instance_shop.GetComponent<KMenuModel_ShopItem>();
		
		GameDefine.ShopItemData data = GameDataMgr.Instance.shopItemData_DoubleCoin;
		shopItemScript.Init(data, callback,this);
		CommTools.SetToChild(shopItemScript.transform, doubleCoinBuyPos);
		CommTools.ResetTransformZ(shopItemScript.transform, -50);
		
		#endregion
		
		InitCloseButton();
	}
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		
		// Enabling the tween before rewinding it makes the scale effect play again from its start
		// on every open, not only the first.
		openfx.enabled=true;
		openfx.ResetToBeginning();
	}
	
	public override void NotifyComponentUpdate() {
		
		shopItemScript.UpdateComponent();
	}
}
