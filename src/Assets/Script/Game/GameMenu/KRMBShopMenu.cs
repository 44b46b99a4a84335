/*
 * Builds the currency shop's list of nine purchase entries (four gold bags, four coin bags and a
 * revive item), refreshes them on notification, and on close decides whether to show the player
 * character model again. LoadOtherModel loads one prefab and creates a shop-item button per data
 * entry inside the scroll table. NotifyShopComponent later walks the same shopItemCoinBuyList to
 * refresh each entry. Close shows the model when the character-change menu is active, or when the
 * running-result menu is active and none of three other shop or activity menus is.
 */
using UnityEngine;

public class KRMBShopMenu : KUseItemShop
{

    public override void LoadOtherModel()
    {
        string modelPath = "Prefab/MenuModel/MenuModel_ShopCurrency";
        // If the prefab is missing, the load returns null and no entries are created, so
        // shopItemCoinBuyList is left unchanged.
        GameObject model = (GameObject)Resources.Load(modelPath);
        if (model != null)
        {
            // Entries are created and appended to shopItemCoinBuyList in this array order.
            GameDefine.ShopItemData[] itemData = {
                GameDataMgr.Instance.shopItemData_Gold_Bag_Little,
                     GameDataMgr.Instance.shopItemData_Gold_Bag_Small, GameDataMgr.Instance.shopItemData_Gold_Bag_Medium,
                     GameDataMgr.Instance.shopItemData_Gold_Bag_Large,GameDataMgr.Instance.shopItemData_Coin_Bag_Little,
                     GameDataMgr.Instance.shopItemData_Coin_Bag_Small,  GameDataMgr.Instance.shopItemData_Coin_Bag_Medium,
                     GameDataMgr.Instance.shopItemData_Coin_Bag_Large,GameDataMgr.Instance.shopItemData_Relive};
            for (int i = 0; i < itemData.Length; i++)
            {
                KMenuModel_ShopItem model_ShopItemBigLittle = CreateShopItemButton(itemData[i], model);
                shopItemCoinBuyList.Add(model_ShopItemBigLittle);
                CommTools.SetToChild(model_ShopItemBigLittle.transform, scrollViewTable.transform);
                CommTools.ResetTransformZ(model_ShopItemBigLittle.transform, -10);
            }
        }
    }
    public override void NotifyShopComponent()
    {
        for (int i = 0; i < shopItemCoinBuyList.Count; i++)
        {
            shopItemCoinBuyList[i].UpdateComponent();
        }
        currencyBar.InitByData();
        // Setting repositionNow makes the table lay out its children again, so entries changed by
        // UpdateComponent are arranged afresh.
        scrollViewTable.repositionNow = true;
    }
    public override void Close()
    {
        base.Close();
        KMenuBase changeSkinMenu = KMenuMgr.Instance.GetMenu(GameMenu.ChangeCharacter);
        if (changeSkinMenu != null && changeSkinMenu.gameObject.activeSelf)
        {
            KPlayerCharMgr.Instance.SetPlayerModelActive(true);
        }
        //判断是否有菜单打开，否则显示角色
        //有两种情况 resultmenu  或者在选角色的时候打开然后关闭了菜单。
        //判断resultmenu
        KMenuBase resultMenu = KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
        if (resultMenu != null && resultMenu.gameObject.activeSelf)
        {
            KMenuBase usemenu = KMenuMgr.Instance.GetMenu(GameMenu.UseItemShop);
            KMenuBase levelUpMenu = KMenuMgr.Instance.GetMenu(GameMenu.ItemLevelUpShop);
            KMenuBase weekEndActivity = KMenuMgr.Instance.GetMenu(GameMenu.HWeekEndActivity);
            // If none of the three menus has been created, the model is shown at once; otherwise
            // it is shown only when every one that exists is inactive. Example: usemenu exists but
            // is hidden and the other two are null, so noOtherMenuOpen stays true and the model is
            // shown.
            if (usemenu == null && levelUpMenu == null && weekEndActivity == null)
            {
                KPlayerCharMgr.Instance.SetPlayerModelActive(true);
            }
            else
            {
                bool noOtherMenuOpen = true;
                if (usemenu != null && usemenu.gameObject.activeSelf)
                {
                    noOtherMenuOpen = false;
                }
                if (levelUpMenu != null && levelUpMenu.gameObject.activeSelf)
                {
                    noOtherMenuOpen = false;
                }
                if (weekEndActivity != null && weekEndActivity.gameObject.activeSelf)
                {
                    noOtherMenuOpen = false;
                }
                if (noOtherMenuOpen)
                {
                    KPlayerCharMgr.Instance.SetPlayerModelActive(true);
                }
            }
        }

    }
}
