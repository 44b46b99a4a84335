/// <summary>
/// 以金币购买的物品
/// </summary>
using UnityEngine;


/// <summary>
/// Shop entry bought with coins. It adds an owned-count label, a coin icon and a separate buy
/// button to the base template.
/// </summary>
public class KMenuModel_ShopItem_CoinBuy : KMenuModel_ShopItem {

    public UILabel ownNumLabel;
    public UISprite coinSprite;
    public UIButton buyButton;

    public override void Init(GameDefine.ShopItemData shopItemData, CommCallbackWithTwoSysObj callback, KMenuBase kmenuBase)
    {
        base.Init(shopItemData, callback, kmenuBase);

        UpdateComponent();

        // The buy button gets the same callback as the whole-entry click set by the base Init.
        UIEventListener.Get(buyButton.gameObject).onClick = delegate(GameObject go)
        {
            callback(shopItemData, kmenuBase);
        };


    }

    public override void UpdateComponent()
    {
        base.UpdateComponent();

        // Unavailable entries are deactivated rather than removed, so a later UpdateComponent can
        // show them again.
        if(shopItemData.CheckAvailable())
        {
             gameObject.SetActive(true);
        }else
        {
             gameObject.SetActive(false);
        }

        switch(shopItemData.shopType)
		{
			// Consumable items show how many the player owns, read from GameAttrDataMgr on every
			// refresh.
			case GameDefine.ShopItemType.UseItem_ProtectItem:
			case GameDefine.ShopItemType.UseItem_RocketStart:
			case GameDefine.ShopItemType.UseItem_DeathRun:
			case GameDefine.ShopItemType.UseItem_ScoreBooster:
			
				ownNumLabel.gameObject.SetActive(true);
			
				int num = GameAttrDataMgr.Instance.GetItemNumByShopItemType(shopItemData.shopType);
				ownNumLabel.text="你拥有 :" + num;
			break;
			
			// Buy-flag items hide both the count and the coin icon. The default branch hides only
			// the count and never reactivates the coin icon.
			case GameDefine.ShopItemType.DoubleCoin_BuyFlag:
			case GameDefine.ShopItemType.LuckyGift_BuyFlag:
			case GameDefine.ShopItemType.ValuableGift_BuyFlag:
			
			    ownNumLabel.gameObject.SetActive(false);
				coinSprite.gameObject.SetActive(false);

			break;
			
			default:

				ownNumLabel.gameObject.SetActive(false);
				
			break;
		}
    }
}
