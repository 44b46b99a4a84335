/// <summary>
/// Shop entry for upgradable items. It writes title, detail and price directly instead of calling
/// the base refresh, so the availability check and owned-count handling of the coin-buy entry do
/// not run here. All three labels must be assigned, and the data must be a
/// GameDataMgr.ShopItemData_ItemLevelUp or the cast throws. The sprites under the level grid are
/// cached on first use, and one is shown per level reached: with level 2 and five sprites, sprites
/// 0 and 1 are active and sprites 2 to 4 are hidden.
/// </summary>
public class KMenuModel_ShopItem_ItemLvelUp : KMenuModel_ShopItem_CoinBuy
{
    public UIGrid levelUpGrid;
    UISprite[] levelUpSprites;

    UISprite[] GetLevelUpSprites()
    {
        if (levelUpSprites == null)
        {
            levelUpSprites = levelUpGrid.GetComponentsInChildren<UISprite>();
        }
        return levelUpSprites;
    }


    public override void UpdateComponent()
    {
        titleLabel.text = shopItemData.title;
        detailLabel.text = shopItemData.GetDetail();
        priceLabel.text = shopItemData.GetPriceString();

        GameDataMgr.ShopItemData_ItemLevelUp levelUpData
            = (GameDataMgr.ShopItemData_ItemLevelUp)shopItemData;

        int nowLevel = levelUpData.GetNowLevel();
        GetLevelUpSprites();
        for (int i = 0; i < levelUpSprites.Length; i++)
        {
            if (nowLevel >= i + 1)
            {
                levelUpSprites[i].gameObject.SetActive(true);
            }
            else
            {
                levelUpSprites[i].gameObject.SetActive(false);
            }
        }

        priceLabel.text = shopItemData.GetPriceString();
    }
}
