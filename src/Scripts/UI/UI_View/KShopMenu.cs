/*
 * Hosts a tabbed shop frame that embeds one of three other menus (use-item shop, RMB shop,
 * item-level-up shop) as an inner page, with its own currency bar. Init builds the bar once, and
 * Open refreshes it and picks the starting tab from the sysObj it is given. Each Open…Shop method
 * swaps the tab sprites, closes the other two inner menus through KMenuMgr, opens the chosen one
 * and strips its frame with AsInnerMenu. Click handlers exist only while the object is active.
 */
using UnityEngine;

public class KShopMenu : KMenuBase
{
	public Transform currencyModelTrans;
	public UIButton backToMenuButton;
	public UIButton bootsShopButton;
	public UIButton itemLevelUpButton;
	public UIButton rmbShopButton;
	private KMenuModel_CurrencyBar currencyBar;

	private void OnEnable()
	{
		// Back closes all three inner menus before this frame, because they are opened as separate
		// menus through KMenuMgr.
		UIEventListener.Get(backToMenuButton.gameObject).onClick = delegate
		{
			KMenuMgr.Instance.CloseMenu(GameMenu.UseItemShop);
			KMenuMgr.Instance.CloseMenu(GameMenu.RMBShop);
			KMenuMgr.Instance.CloseMenu(GameMenu.ItemLevelUpShop);
			Close();
		};
		UIEventListener.Get(bootsShopButton.gameObject).onClick = delegate
		{
			OpenUseItemShop();
		};
		UIEventListener.Get(rmbShopButton.gameObject).onClick = delegate
		{
			OpenRMBShop();
		};
		UIEventListener.Get(itemLevelUpButton.gameObject).onClick = delegate
		{
			OpenItemLevelUpShop();
		};
	}

	private void OnDisable()
	{
		UIEventListener.Get(backToMenuButton.gameObject).onClick = null;
		UIEventListener.Get(bootsShopButton.gameObject).onClick = null;
		UIEventListener.Get(rmbShopButton.gameObject).onClick = null;
		UIEventListener.Get(itemLevelUpButton.gameObject).onClick = null;
	}

	public override void Init()
	{
		base.Init();
		// Open relies on currencyBar being set here.
		string fromPath = "Prefab/MenuModel/MenuModel-CurrencyBar";
		GameObject currencyBarObj = CommTools.CreatePrefabFromResources(fromPath);
		CommTools.SetToChild(currencyBarObj.transform, currencyModelTrans);
		CommTools.ResetTransformZ(currencyBarObj.transform, -550f);
		currencyBar = currencyBarObj.GetComponent<KMenuModel_CurrencyBar>();
		CommTools.ResetTransformZ(backToMenuButton.transform.parent, -550f);
	}

	public override void Open(float blackMask, object sysObj)
	{
		currencyBar.InitByData();
		currencyBar.DisableBuyButtonAtBuyMenu();
		base.Open(blackMask, sysObj);
		// The tab is chosen by substring match on the calling GameObject's name, tested in this
		// order, and a name that matches none of them opens no inner shop. Any other sysObj, null
		// included, opens the use-item tab and also opens the quick-buy package menu.
		if (sysObj is GameObject)
		{
			string name = ((GameObject)sysObj).name;
			if (name.Contains("WeekHighScore") || name.Contains("ItemLevelUpShop"))
			{
				OpenItemLevelUpShop();
			}
			else if (name.Contains("Pause") || name.Contains("Boots"))
			{
				OpenUseItemShop();
			}
			else if (name.Contains("Currency"))
			{
				OpenRMBShop();
			}
		}
		else
		{
			OpenUseItemShop();
			KMenuDefine.OpenQuickBuyDeluxPackageMenu();
		}
	}

	public void OpenRMBShop()
	{
		// The active tab gets "btn_lv" and the other buttons get "btn_hui". The other two inner
		// shops are closed first so only one is open.
		backToMenuButton.normalSprite = "btn_hui";
		bootsShopButton.normalSprite = "btn_hui";
		itemLevelUpButton.normalSprite = "btn_hui";
		rmbShopButton.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.ItemLevelUpShop);
		KMenuMgr.Instance.CloseMenu(GameMenu.UseItemShop);
		KMenuMgr.Instance.OpenMenu(GameMenu.RMBShop, true);
		KRMBShopMenu kRMBShopMenu = (KRMBShopMenu)KMenuMgr.Instance.GetMenu(GameMenu.RMBShop);
		kRMBShopMenu.AsInnerMenu();
	}

	public void OpenUseItemShop()
	{
		backToMenuButton.normalSprite = "btn_hui";
		rmbShopButton.normalSprite = "btn_hui";
		itemLevelUpButton.normalSprite = "btn_hui";
		bootsShopButton.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.ItemLevelUpShop);
		KMenuMgr.Instance.CloseMenu(GameMenu.RMBShop);
		KMenuMgr.Instance.OpenMenu(GameMenu.UseItemShop, true);
		KUseItemShop kUseItemShop = (KUseItemShop)KMenuMgr.Instance.GetMenu(GameMenu.UseItemShop);
		kUseItemShop.AsInnerMenu();
	}

	public void OpenItemLevelUpShop()
	{
		backToMenuButton.normalSprite = "btn_hui";
		bootsShopButton.normalSprite = "btn_hui";
		rmbShopButton.normalSprite = "btn_hui";
		itemLevelUpButton.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.UseItemShop);
		KMenuMgr.Instance.CloseMenu(GameMenu.RMBShop);
		KMenuMgr.Instance.OpenMenu(GameMenu.ItemLevelUpShop, true);
		// The level-up shop is fetched as a KUseItemShop, so its menu component is expected to be
		// that type or a subclass.
		KUseItemShop kUseItemShop = (KUseItemShop)KMenuMgr.Instance.GetMenu(GameMenu.ItemLevelUpShop);
		kUseItemShop.AsInnerMenu();
	}
}
