/*
 * Pop-up with a single shop item for the newbie gift. Init creates the item once from a Resources
 * prefab, places it under doubleCoinBuyPos and wires it to GameCore's buy callback. Open replays
 * the scale tween, and NotifyComponentUpdate refreshes that one item.
 */
using UnityEngine;

public class kNewbieGiftQuickBuyMenu : KMenuBase
{
	public Transform doubleCoinBuyPos;
	private KMenuModel_ShopItem shopItemScript;
	public TweenScale openfx;

	public override void Init()
	{
		base.Init();
		string path = "Prefab/MenuModel/MenuModel_ShopItem";
		Object original = Resources.Load(path);
		CommCallbackWithTwoSysObj callback = GameCore.Instance.BuyItemCallback;
		GameObject shopItemObj = (GameObject)Object.Instantiate(original);
		shopItemScript = shopItemObj.GetComponent<KMenuModel_ShopItem>();
		shopItemScript.Init(GameDataMgr.Instance.shopItemData_NewbieGift, callback, this);
		CommTools.SetToChild(shopItemScript.transform, doubleCoinBuyPos);
		CommTools.ResetTransformZ(shopItemScript.transform, -50f);
		InitCloseButton();
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		openfx.enabled = true;
		openfx.ResetToBeginning();
	}

	public override void NotifyComponentUpdate()
	{
		shopItemScript.UpdateComponent();
	}
}
