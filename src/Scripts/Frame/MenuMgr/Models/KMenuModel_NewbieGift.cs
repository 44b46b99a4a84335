/// <summary>
/// Fills the title and price labels from the shop item's data.
/// </summary>
public class KMenuModel_NewbieGift : KMenuModel_ShopItem
{

    public override void UpdateComponent()
    {
        titleLabel.text = shopItemData.title;
        priceLabel.text = shopItemData.GetPriceString();
    }
}
