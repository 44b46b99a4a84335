/*
 * Shows a purchase panel for one ShopItemData with its icon, owned count, title, detail text and
 * price, plus a currency bar built in Init. Each Open recomputes isRed from the item's payment id
 * and picks one of two layouts. The usual layout has the ordinary close button. In the red layout,
 * the Close child and hugeBoxColliderForRed trigger the buy callback, while closeButtonForRed
 * closes the panel. NotifyComponentUpdate then fills the labels from shopItemData and the owned
 * count from GameAttrDataMgr, reading isRed, so Open must set both first.
 */
using System.Collections.Generic;
using UnityEngine;

public class KQuickBuyItem : KMenuBase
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

    public UIButton closeButtonForRed;
    public UILabel itemPriceLabelForRed;
    public GameObject hugeBoxColliderForRed;

    /// <summary>
    /// Set on every Open and read by NotifyComponentUpdate; it stays false until the first Open.
    /// </summary>
    bool isRed = false;

    public override void Init()
    {
		base.Init ();
		// Open uses the currencyBar cached here, so Init has to run first.
		string modelPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
		GameObject model = CommTools.CreatePrefabFromResources (modelPath);
		CommTools.SetToChild(model.transform, currencyBarTrans);
		CommTools.ResetTransformZ(model.transform, -50);
		currencyBar = model.GetComponent<KMenuModel_CurrencyBar> ();
    }
    public override void Open(float blackMask, object sysObj)
    {
        base.Open(blackMask, sysObj);
        currencyBar.InitByData();
        shopItemData = (GameDefine.ShopItemData)sysObj;
        Debug.Log("shopItemData:" + shopItemData.ToString());
        // Example: a shopType missing from the purchase table gives -1, so isRed is false without
        // GameCore.Instance.isRed being consulted.
        int ShopItemPaymentID = getPaymentIdBuyShopItem(shopItemData);
        isRed = ((ShopItemPaymentID != -1) && GameCore.Instance.isRed(ShopItemPaymentID));
        // Assigned on each Open rather than in Init; assigning onClick replaces any earlier
        // handler instead of adding another one.
        UIEventListener.Get(buyButton.gameObject).onClick = delegate(GameObject go)
        {
            if (shopItemData != null)
            {
                GameCore.Instance.BuyItemCallback(shopItemData, this);
            }
            else
            {
                Debug.LogError(" Shop Item Data is NULL! ");
            }
        };

        if (isRed)
        {
            // The red-only objects are switched on here and off in the other branch, so a panel
            // reused across items does not keep the previous item's layout.
            if (hugeBoxColliderForRed != null && !hugeBoxColliderForRed.activeSelf)
            {
                hugeBoxColliderForRed.SetActive(true);
            }
            if (closeButtonForRed != null && !closeButtonForRed.gameObject.activeSelf)
            {
                closeButtonForRed.gameObject.SetActive(true);
            }
            InitCloseButtonForRed();
        }
        else
        {
            InitCloseButton();
            if (hugeBoxColliderForRed != null && hugeBoxColliderForRed.activeSelf)
            {
                hugeBoxColliderForRed.SetActive(false);
            }
            if (closeButtonForRed != null && closeButtonForRed.gameObject.activeSelf)
            {
                closeButtonForRed.gameObject.SetActive(false);
            }
        }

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
        // Runs after Open has set shopItemData and isRed; a null shopItemData would throw here.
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
        // When a currency icon sprite is present the price is left bare, otherwise the ￥ sign is
        // prefixed: if GetPrice yields 6, the label reads 6 or ￥6.
        string pricePrefix = itemPriceIconSpr == null ? "￥" : string.Empty;
        // In red mode the main label gets the fixed text and the price moves to
        // itemPriceLabelForRed; both labels are used without null checks in either branch.
        if (isRed)
        {
            itemPriceLabel.text = "获取";
            itemPriceLabelForRed.text = pricePrefix + shopItemData.GetPrice();
            itemPriceLabelForRed.gameObject.SetActive(true);
        }
        else
        {
            itemPriceLabel.text = pricePrefix + shopItemData.GetPrice();
            itemPriceLabelForRed.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Rewires the panel for red mode: the Close child found by path and hugeBoxColliderForRed both
    /// call BuyItemCallback, and closeButtonForRed is the control that calls Close.
    /// </summary>
    private void InitCloseButtonForRed()
    {
        // If this path is missing from the hierarchy, only a warning is logged, and the remaining
        // bindings below still run.
        Transform closeTransform = transform.FindChild("Anchor_Center/Offset/Content/Close");
        if (closeTransform == null)
        {
            Debug.LogWarning("Cannot Find Close Button :" + this.GetType().ToString());
        }
        else
        {
            UIEventListener.Get(closeTransform.gameObject).onClick = delegate(GameObject go)
            {
                GameCore.Instance.BuyItemCallback(shopItemData, this);
            };
        }

        if (closeButtonForRed != null)
        {
            UIEventListener.Get(closeButtonForRed.gameObject).onClick = delegate(GameObject go)
            {
                Close();
            };
        }

        if (hugeBoxColliderForRed != null)
        {
            hugeBoxColliderForRed.SetActive(true);
            UIEventListener.Get(hugeBoxColliderForRed).onClick = delegate(GameObject go)
            {
                GameCore.Instance.BuyItemCallback(shopItemData, this);
            };
        }
    }

    /// <summary>
    /// Returns the payment id for the shopType, or -1 when data is null or the type has no entry in
    /// GameCore's purchase table.
    /// </summary>
    private int getPaymentIdBuyShopItem(GameDefine.ShopItemData data)
    {
        if (data == null)
        {
            return -1;
        }
        int id = -1;
        Dictionary<GameDefine.ShopItemType,int> item2id = GameCore.Instance.getPurchaseItem2Id();
        if (item2id.ContainsKey(data.shopType))
        {
            item2id.TryGetValue(data.shopType, out id);
        }
        return id;
    }
}
