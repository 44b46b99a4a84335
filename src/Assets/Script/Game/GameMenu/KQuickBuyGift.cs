/*
 * Shows a one-item purchase panel for the ShopItemData passed to Open, along with a currency bar
 * built beneath currencyBarTrans. Init builds that bar and binds the buy button once. Open stores
 * the item, restarts the open tween and refreshes the labels through NotifyComponentUpdate. When
 * the item has a payment id that GameCore.Instance.isRed accepts, the price label is replaced by
 * fixed text and a second label is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class KQuickBuyGift : KMenuBase
{
    public UIButton buyButton;
    public UILabel itemTitleLabel;
    public UILabel itemPriceLabel;
    public UISprite items;
    GameDefine.ShopItemData shopItemData;
    public Transform currencyBarTrans;
    KMenuModel_CurrencyBar currencyBar;
    public TweenScale openfx;
    public UILabel itemPriceLabel_ForRed;

    public override void Init()
    {
		base.Init ();
		// Init must run before Open, because Open calls InitByData on the currencyBar cached here;
		// the bar is placed at Z -50 under currencyBarTrans.
		string modelPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
		GameObject model = CommTools.CreatePrefabFromResources (modelPath);
		CommTools.SetToChild(model.transform, currencyBarTrans);
		CommTools.ResetTransformZ(model.transform, -50);
		currencyBar = model.GetComponent<KMenuModel_CurrencyBar> ();
        UIEventListener.Get(buyButton.gameObject).onClick = delegate(GameObject go)
        {
            // The handler reads shopItemData at click time, so a click before the first Open does
            // nothing.
            if (shopItemData != null)
            {
                GameCore.Instance.BuyItemCallback(shopItemData,this);
            }
        };
        //关闭按钮
        InitCloseButton();
    }
    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);
        openfx.enabled = true;
        openfx.ResetToBeginning();
        currencyBar.InitByData();
        // sysObj must be a non-null ShopItemData: another type makes the cast throw, and null
        // makes the log line below throw.
        shopItemData = (GameDefine.ShopItemData)sysObj;
        Debug.Log("sysObj:" + sysObj.ToString());
        Debug.Log("shopItemData:" + shopItemData.ToString());
        if (items != null)
        {
            items.Invalidate(true);
        }

        NotifyComponentUpdate();
    }
    
   

    //动态添加组件调用好函数之后，在动态添加组件末尾调用该函数
    public override void NotifyComponentUpdate()
    {
        if (itemTitleLabel != null)
        {
            itemTitleLabel.text = shopItemData.title;
        }
        int ShopItemPaymentID = getPaymentIdBuyShopItem(shopItemData);


        // A value of -1 means there is no payment id, so isRed is only asked about real ids; the
        // extra red label appears only when both checks pass.
        if (ShopItemPaymentID != -1 && GameCore.Instance.isRed(ShopItemPaymentID))
        {
            itemPriceLabel.text = "获取";
            itemPriceLabel_ForRed.gameObject.SetActive(true);
        }
        else
        {
            itemPriceLabel.text = "￥" + shopItemData.GetPrice();
            itemPriceLabel_ForRed.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Looks up the payment id for the item's shopType in GameCore's purchase table, returning -1
    /// for null data or for a type with no entry.
    /// </summary>
    private int getPaymentIdBuyShopItem(GameDefine.ShopItemData data)
    {
        if (data == null)
        {
            return -1;
        }
        int id = -1;
        Dictionary<GameDefine.ShopItemType, int> item2id = GameCore.Instance.getPurchaseItem2Id();
        if (item2id.ContainsKey(data.shopType))
        {
            item2id.TryGetValue(data.shopType, out id);
        }
        return id;
    }
}
