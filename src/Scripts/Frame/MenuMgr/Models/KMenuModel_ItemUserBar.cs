/*
 * Drives one item-in-use bar on the running screen. Init stores the item data and a progress
 * callback, picks the icon and draws the initial cooldown. UpdateFrame must then be called each
 * frame to poll that callback. For protect items, the bar shows the owned count and passes each
 * progress value to the running menu. For other items, the bar closes itself once progress reaches
 * 1. Close clears the callback, so later UpdateFrame calls do nothing, and tells the running menu
 * that the bar was removed.
 */
using UnityEngine;

public class KMenuModel_ItemUserBar : MonoBehaviour
{

    public GameObject componentParent;
    public UISprite iconSpr;
    public UILabel itemNum;
    public UISprite cooldownSpr;

    private GameDefine.RunningItemData useItemData;
    private CommCallbackReturnFloat progressCallback;
    private KRunningMenu runningMenu;

    public void Init(GameDefine.RunningItemData useItemData,CommCallbackReturnFloat progressCallback)
    {
        this.useItemData = useItemData;
        this.progressCallback = progressCallback;
        componentParent.SetActive(true);

        iconSpr.spriteName = GameCore.GetIconSprByShopType(useItemData.shopItemType);

       if(useItemData.shopItemType == GameDefine.ShopItemType.UseItem_ProtectItem)
       {
            // The running menu is cached only for protect items; UpdateFrame reads it only on the
            // protect-item branch.
            runningMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
            itemNum.text = "" + GameAttrDataMgr.Instance.GetItemNumByShopItemType(useItemData.shopItemType);
       }else
       {
            runningMenu = null;
            itemNum.gameObject.SetActive(false);
       }

        UpdateComponent(progressCallback());
    }

    private void UpdateComponent(float progress)
    {
        // The cooldown overlay shrinks as progress grows. At progress 0.25, fillAmount is 0.75 and
        // width is (int)(0.75 * 163) = 122.
        cooldownSpr.fillAmount = 1f - progress;
        // 163 是 为了解决fillAmount机型兼容性的HACK
        int ucFillAmountHackNumber = 163; 
        cooldownSpr.width = (int)((1f-progress) * ucFillAmountHackNumber);
    }

    public void UpdateFrame()
    {
        if(progressCallback!= null)
        {
            float progress = progressCallback();
            UpdateComponent(progress);

            if(useItemData.shopItemType == GameDefine.ShopItemType.UseItem_ProtectItem)
            {
                runningMenu.UpdateProtectedItemBar(this, progress);
            }else
            {
                // Non-protect items remove their own bar once progress reaches 1. Protect items
                // leave that decision to the running menu.
                if(progress >= 1f)
                {
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// 开始闪烁
    /// </summary>
    public void StartFlicker()
    {
        // This only hides the inner component parent. Init is what makes it active again.
        componentParent.SetActive(false);
    }

    public void Close()
    {
        //关闭双倍得分道具时，还原得分倍率
        //后续如果还有类似修改得分倍率的道具，也需要加在这个方法中
        gameObject.SetActive(false);
        // With the callback cleared, UpdateFrame skips all work from now on.
        this.progressCallback = null;
        KRunningMenu runMenu = (KRunningMenu)KMenuMgr.Instance.GetMenu(GameMenu.Running);
           // Only the double-score item resets the running menu's score-rate flag and label. The
           // null check covers a bar closed before Init.
           if (useItemData != null && useItemData.shopItemType == GameDefine.ShopItemType.ItemLevel_DoubleScore)
           {
               runMenu.eatScoreDoubleItem = false;
               runMenu.UpdateScoreRateLabel();
           }
           runMenu.NotifyRemoveItemUseBar(this.useItemData);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }
}
