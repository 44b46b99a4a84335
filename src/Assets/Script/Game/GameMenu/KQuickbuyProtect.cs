/*
 * Shows a purchase panel for one ShopItemData with icon, owned count, title, detail and price,
 * plus a currency bar created under currencyBarTrans. Init builds the bar and binds the buy and
 * close buttons once. Each Open stores the item, sets the icon from the shop type and refreshes
 * the labels through NotifyComponentUpdate. The price is always shown as a plain value, with no
 * alternate layout.
 */
using UnityEngine;

public class KQuickbuyProtect : KMenuBase
{
    public UISprite itemIconSpr;
    public UISprite itemPriceIconSpr;
    public UIButton buyButton;
    public UILabel itemTitleLabel;
    public UILabel itemNumLabel;
    public UILabel itemDetailLabel;
    public UILabel itemPriceLabel;
    GameDefine.ShopItemData shopItemData;
    public Transform currencyBarTrans;
    KMenuModel_CurrencyBar currencyBar;
    public TweenScale openfx;
    public UISprite items;

    public override void Init()
    {
        base.Init();
        string modelPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
        GameObject model = CommTools.CreatePrefabFromResources(modelPath);
        CommTools.SetToChild(model.transform, currencyBarTrans);
        CommTools.ResetTransformZ(model.transform, -50);
        currencyBar = model.GetComponent<KMenuModel_CurrencyBar>();
        // Bound once in Init; the handler reads shopItemData at click time and logs an error
        // instead of buying when Open has not yet supplied an item.
        UIEventListener.Get(buyButton.gameObject).onClick = delegate(GameObject go)
        {
            if (shopItemData != null)
            {
                GameCore.Instance.BuyItemCallback(shopItemData,this);
            }
            else
            {
                Debug.LogError(" Shop Item Data is NULL! ");
            }
        };
        InitCloseButton();
    }
    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);
        currencyBar.InitByData();
        // sysObj must be a non-null ShopItemData; otherwise the cast or the log line below throws.
        shopItemData = (GameDefine.ShopItemData)sysObj;
        Debug.Log("sysObj:" + sysObj.ToString());
        Debug.Log("shopItemData:" + shopItemData.ToString());
        if (itemIconSpr != null)
        {
            itemIconSpr.spriteName = GameCore.GetIconSprByShopType(shopItemData.shopType);
        }
        if (items != null)
        {
            items.Invalidate(true);
        }
        NotifyComponentUpdate();
    }
    //动态添加组件调用好函数之后，在动态添加组件末尾调用该函数
    public override void NotifyComponentUpdate()
    {
        // Relies on Open having stored shopItemData first; the owned count comes from
        // GameAttrDataMgr by shop type.
        int hasItem = GameAttrDataMgr.Instance.GetItemNumByShopItemType(shopItemData.shopType);
        if (itemNumLabel != null)
        {
            itemNumLabel.text = string.Empty + hasItem;
        }
        if (itemTitleLabel != null)
        {
            itemTitleLabel.text = shopItemData.title;
        }
        if (itemDetailLabel != null)
        {
            itemDetailLabel.text = shopItemData.GetDetail();
        }
        // No currency sign or alternate text is added: if GetPrice yields 6, the label reads 6.
        // Unlike the other labels, itemPriceLabel is used without a null check.
        itemPriceLabel.text = string.Empty + shopItemData.GetPrice();
    }

}
