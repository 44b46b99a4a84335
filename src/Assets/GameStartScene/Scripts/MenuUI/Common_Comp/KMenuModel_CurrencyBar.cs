/*
 * Lays out a currency bar from right to left (coin count, coin icon, gold buy button, gold count,
 * gold icon) and sizes its frame to fit, reading both balances from the saved attributes. Each bar
 * adds itself to a static list on its first InitByData and removes itself in OnDestroy, so
 * UpdateAllCurrencyBar can redraw every live bar after a balance changes. The coin button opens
 * the shop as an overlay and passes this bar's object along. The gold button buys the medium gold
 * bag directly. Both buttons first hide the player model if the character or result menu is
 * showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KMenuModel_CurrencyBar : MonoBehaviour
{

    //用作插入数字加号的底图
    public UISprite plusButtonSpr;

    public UISprite frameSpr;

    /// <summary>
    /// Shared list; a bar that has never run InitByData is not refreshed by UpdateAllCurrencyBar.
    /// </summary>
    public static List<KMenuModel_CurrencyBar> allCurrencyBar = new List<KMenuModel_CurrencyBar>();

    public UILabel coinLabel;
    public UISprite coinSpr;
    public UILabel goldLabel;
    public UISprite goldSpr;

    public UIButton buyCoin;
    public UIButton buyGold;
    void Awake()
    {
        // Handlers are set once in Awake, so both button references must be assigned before the
        // object wakes.
        UIEventListener.Get(buyCoin.gameObject).onClick = delegate(GameObject go) {
            closeEffectedMenus();
            KMenuMgr.Instance.OpenMenu(GameMenu.Shop, true, 0.5f, this.gameObject); };
        UIEventListener.Get(buyGold.gameObject).onClick = delegate(GameObject go) {
            closeEffectedMenus();
            purchaseGoldBagMedium();
        };
    }

    //Init by data
    public void InitByData()
    {
        // Shows again any buttons that DisableBuyButtonAtBuyMenu hid.
        ensureBuyButtonShowing();
        int ownGoldValue = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold);
        int ownCoinValue = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnCoin);

        //获取底图长度，作为起点
        int totalSpace = plusButtonSpr.width;
        //金币的Icon作为参照 ， 金币用于购买，设置一个金额估计的差值
        int eachCharWidth = (int)(coinLabel.fontSize * 0.5f);
        // Gap in pixels between neighbouring elements.
        int textSpace = 3;
        //实际上是负方向
        string coinString = ownCoinValue.ToString();
        // Text width is estimated as digit count times half the font size. For example, a 24-point
        // font and a balance of 1250 give 4 * 12 = 48 pixels.
        int coinNumLength = (coinString).Length;
        //初始化金币数量
        //金币数量
        coinLabel.text = coinString;
        Vector3 tempPos = coinLabel.transform.localPosition;
        // X positions are negated so elements extend leftward from the anchor; totalSpace is the
        // running offset.
        tempPos.x = -totalSpace;
        coinLabel.transform.localPosition = tempPos;
        //更新间距
        totalSpace += coinNumLength * eachCharWidth;
        totalSpace += textSpace;

        //金币符号
        tempPos = coinSpr.transform.localPosition;
        tempPos.x = -totalSpace;
        coinSpr.transform.localPosition = tempPos;
        //更新间距
        totalSpace += coinSpr.width;
        totalSpace += textSpace;

        tempPos = buyGold.transform.localPosition;
        // The buy button is nudged a further 15 pixels left, and 20 pixels more than the plus base
        // width are reserved for it.
        tempPos.x = -totalSpace-15;
        buyGold.transform.localPosition = tempPos;
        totalSpace += plusButtonSpr.width+20;

        //金元数量
        int goldNumLength = ownGoldValue.ToString().Length;
        goldLabel.text = ownGoldValue.ToString();
        tempPos = goldLabel.transform.localPosition;
        tempPos.x = -totalSpace;
        goldLabel.transform.localPosition = tempPos;
        //更新间距
        totalSpace += goldNumLength * eachCharWidth;
        totalSpace += textSpace;

        //金元符号
        tempPos = goldSpr.transform.localPosition;
        tempPos.x = -totalSpace;
        goldSpr.transform.localPosition = tempPos;
        //更新间距
        totalSpace += goldSpr.width;
        // After the gold icon, totalSpace is the whole width, and the frame is set to that plus 4
        // minus 32.
        totalSpace += textSpace;

        //设置边框宽度
        frameSpr.width = totalSpace+4 - 32;

        // The Contains check stops repeated refreshes from adding the same bar twice.
        if (!allCurrencyBar.Contains(this))
            allCurrencyBar.Add(this);
    }

    void OnDestroy()
    {
        allCurrencyBar.Remove(this);
    }

    public static void UpdateAllCurrencyBar()
    {
        for (int i = 0; i < allCurrencyBar.Count; i++)
        {
            // InitByData adds nothing new for bars already in the list, so the list length stays
            // fixed during this loop.
            allCurrencyBar[i].InitByData();
        }
    }


    /// <summary>
    /// Hides the player model if either the character-change menu or the running-result menu is
    /// currently visible.
    /// </summary>
    private void closeEffectedMenus() {
        KMenuBase temp = KMenuMgr.Instance.GetMenu(GameMenu.ChangeCharacter);
        if (temp != null && temp.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
        }
        temp = KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
        if (temp != null && temp.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(false);
        }
    }

    /// <summary>
    /// Passes the medium gold bag item to the shared purchase routine with no callback.
    /// </summary>
    private void purchaseGoldBagMedium() {
        GameDefine.ShopItemData bag1 = GameDataMgr.Instance.shopItemData_Gold_Bag_Medium;
        GameCore.Instance.BuyItemCallback(bag1, null);
    }

    /// <summary>
    /// The null checks let a bar work with either button left unassigned.
    /// </summary>
    public void DisableBuyButtonAtBuyMenu() {
        if (buyCoin != null)
            if (buyCoin.gameObject.activeSelf)
                buyCoin.gameObject.SetActive(false);
        if (buyGold != null)
            if (buyGold.gameObject.activeSelf)
                buyGold.gameObject.SetActive(false);
    }
    void ensureBuyButtonShowing() {
        if (buyCoin != null)
            if (!buyCoin.gameObject.activeSelf)
                buyCoin.gameObject.SetActive(true);
        if (buyGold != null)
            if (!buyGold.gameObject.activeSelf)
                buyGold.gameObject.SetActive(true);
    }
}
