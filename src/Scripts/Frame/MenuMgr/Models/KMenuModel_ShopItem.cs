/*
 * Base template for one shop entry. Init stores the item data and sets the icon from the shop
 * type, with a title-based override for skip-mission items. It then fills the labels through the
 * virtual UpdateComponent and makes a click anywhere on the entry call the supplied callback with
 * the item data and the owning menu. Subclasses override both Init and UpdateComponent to add
 * their own controls.
 */
using UnityEngine;


using LitJson;

/// <summary>
/// 商店物品的模板
/// </summary>
public class KMenuModel_ShopItem : MonoBehaviour
{


    public UISprite iconSpr;
    public UILabel titleLabel;
    public UILabel detailLabel;
    public UILabel priceLabel;
    public UIDragScrollView scrollView;
    [HideInInspector]
    public GameDefine.ShopItemData shopItemData;


    public virtual void Init(
        GameDefine.ShopItemData shopItemData,
        CommCallbackWithTwoSysObj callback,
        KMenuBase kmenuBase)
    {
        this.shopItemData = shopItemData;

        iconSpr.spriteName = GameCore.GetIconSprByShopType(shopItemData.shopType);


        //跳过任务物品的图片根据标题中的编号获取，需单独修改
        if (shopItemData.shopType == GameDefine.ShopItemType.SkipMission) {

            // The number is parsed from the title from its sixth character on; a remainder of "2"
            // gives icon_2. Values other than 1 to 3 fall back to icon_1. A title shorter than
            // five characters, or one whose remainder is not an integer, throws here.
            int tagNum = int.Parse(shopItemData.title.Substring(5));
            switch (tagNum) {
                case 1 :
                    iconSpr.spriteName = "icon_1";
                    break;
                case 2 :
                    iconSpr.spriteName = "icon_2";
                    break;
                case 3 :
                    iconSpr.spriteName = "icon_3";
                    break;
                default:
                    iconSpr.spriteName = "icon_1";
                break;
            }
        }


        // UpdateComponent is virtual, so a subclass override already runs from this call.
        UpdateComponent();

        // Assigning onClick replaces any earlier handler, so calling Init again does not stack
        // clicks.
        UIEventListener.Get(gameObject).onClick = delegate(GameObject obj)
        {
            callback(shopItemData, kmenuBase);

        };
    }

    /// <summary>
    /// 更新组件
    /// </summary>
    public virtual void UpdateComponent()
    {
        // Each label is optional; an unassigned label is skipped, so a prefab can leave fields
        // out.
        if (titleLabel != null)
        {
            titleLabel.text = shopItemData.title;
        }

        if (detailLabel != null)
        {

            detailLabel.text = shopItemData.GetDetail();
        }

        if(priceLabel!=null)
        {
            priceLabel.text = shopItemData.GetPriceString();
        }
    }
}
