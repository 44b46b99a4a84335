/*
 * Checks shop purchases by running Player scripts on fresh prefs and comparing the dumped screens
 * with the saved coin, gold and item records. NewPlayer seeds the coin balance that each test
 * measures prices from. After cuts the output down to what follows a command's last echo. The last
 * test runs Host.Run inside this process, with AnySdkPay.TestPaid switched on and reset in
 * finally.
 */
using System.Linq;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// LastIndexOf takes the last echo when a command repeats. If the command never appears it
	/// returns -1, and Substring throws ArgumentOutOfRangeException.
	/// </summary>
	static string After(string output, string line)
	{
		return output.Substring(output.LastIndexOf("> " + line));
	}

	static Player NewPlayer(string coins)
	{
		var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "OwnCoin", coins);
		return player;
	}

	[Fact]
	public void ProtectBoughtWithCoinsFromTheMainMenu()
	{
		using var player = NewPlayer("5000");
		// From 5000 coins down to 2000, one protect costs 3000. The count goes from the 1 a new
		// player holds to 2.
		string output = player.Play("wait 4", "tap ProtectGroup/QuickBuyProtect", "tap Content/Buy", "screen", "tap Content/Close", "screen");
		Assert.Contains("Menu-QuickBuyItem(Clone)/Anchor_Center/Offset/Content/Num  \"2\"", output);
		Assert.Contains("Menu-QuickBuyItem(Clone)/Anchor_Center/Offset/CurrencyPos/MenuModel-CurrencyBar(Clone)/CoinLabel  \"2000\"", output);
		string menu = After(output, "screen");
		Assert.Contains("ProtectGroup/QuickBuyProtect/Num  \"2\"", menu);
		Assert.DoesNotContain("Menu-QuickBuyItem", menu);
		Assert.Equal("2000", player.Pref("OwnCoin"));
		Assert.Equal("2", player.Pref("UseItem_ProtectItem"));
	}

	[Fact]
	public void MagnetLevelsUpInTheShop()
	{
		using var player = NewPlayer("5000");
		// The #4 suffix picks among the same-named Buy buttons. Here it is the magnet's.
		string output = player.Play("wait 4", "tap Bottom/Shop", "wait 1", "tap Content/Close", "tap Tabs/ItemLevelUp", "wait 1",
			"tap MenuModel_ShopItem_ItemLevelUp(Clone)/Buy#4", "screen");
		// 5000 falling to 4500 puts the first magnet level at 500. The next level's price of 1500
		// and one star show afterwards.
		string shop = After(output, "screen");
		Assert.Contains("\"每次使用磁铁的持续时间延长到11.8秒\"", shop);
		Assert.Contains("Buy/Price  \"1500\"", shop);
		Assert.Contains("MenuModel_ShopItem_ItemLevelUp(Clone)/Levels/1  [icon_star]", shop);
		Assert.Equal("1", player.Pref("ItemLevel_Magnet"));
		Assert.Equal("4500", player.Pref("OwnCoin"));
	}

	[Fact]
	public void MysteryBoxOpensAChestAndGivesItsAward()
	{
		using var player = NewPlayer("5000");
		// the unpaid lucky gift (row 2) must leave no chests of its own behind the box's one
		string output = player.Play("wait 4", "tap Bottom/Shop", "wait 1", "tap Content/Close", "tap MenuModel_ShopItem_CoinBuy(Clone)/Buy#2",
			"tap MenuModel_ShopItem_CoinBuy(Clone)/Buy#8", "wait 1", "screen", "swipe up", "wait 2", "screen", "wait 1", "swipe up", "wait 1", "screen");
		Assert.Contains("Box/ClickOpen  \"点击打开宝箱\"", output);
		Assert.Contains("Award/Detail  \"获得", After(output, "wait 2"));
		Assert.DoesNotContain("Menu-SPHintMenu_AwardChest", After(output, "screen"));
		// The sum is zero for a player who paid 1000 and got nothing, because a new player already
		// holds one protect. For example, 4000 coins with counts summing to 1 gives 4000 - 4000 -
		// 1 + 1 = 0.
		int award = int.Parse(player.Pref("OwnCoin")) - 4000 - 1 + new[] { "OwnGold", "UseItem_ProtectItem", "UseItem_RocketStart",
			"UseItem_DeathRun", "UseItem_ScoreBooster" }.Sum(record => int.Parse(player.Pref(record)));
		Assert.True(award > 0);
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsShowsTheHintThatLeadsToTheRMBShop()
	{
		using var player = NewPlayer("100");
		// With 100 coins the Buy only shows the hint. Its Confirm opens the RMB shop, and coins
		// and the protect count stay as they were.
		string output = player.Play("wait 4", "tap ProtectGroup/QuickBuyProtect", "tap Content/Buy", "screen", "tap Content/Confirm", "wait 1", "screen");
		Assert.Contains("Menu-HintMenu(Clone)/Anchor_Center/Offset/Content/Detail  \"金币不足！\"", output);
		Assert.Contains("Content/Confirm/Label  \"前往购买\"", output);
		Assert.Contains("Menu-RMBShop(Clone)/Anchor_Center/Offset/Content/List/Table/MenuModel_ShopCurrency(Clone)/Title  \"小金钱包\"", After(output, "screen"));
		Assert.Equal("100", player.Pref("OwnCoin"));
		Assert.Equal("1", player.Pref("UseItem_ProtectItem"));
	}

	[Fact]
	public void SkippingAMissionCostsFifteenHundredAndFiveHundredAMissionLevelAndFinishesItButWithoutEnoughCoinsOnlyHints()
	{
		using var player = NewPlayer("4000");
		// Mission 2 starts at 7 so the test can show that skipping the first mission leaves it
		// alone.
		player.SetPrefs("MissionPart", "2", "Now_Mission_2_Count", "7");
		// a skipped mission's row leaves the list: row 9 is the first mission's, then the second's
		string output = player.Play("wait 4", "tap Bottom/Shop", "wait 1", "tap Content/Close", "screen", "tap MenuModel_ShopItem_CoinBuy(Clone)/Buy#9", "screen",
			"tap MenuModel_ShopItem_CoinBuy(Clone)/Buy#9", "screen");
		string[] screens = Player.Screens(output);
		// 1500 plus 500 for each of MissionPart's 2 levels is 2500, leaving 1500. That is too
		// little for a second skip at 2500, which only shows the hint.
		int left = 4000 - (1500 + 500 * 2);
		Assert.Contains("MenuModel_ShopItem_CoinBuy(Clone)/Detail  \"累计收集500个金币\"", screens[0]);
		Assert.DoesNotContain("累计收集500个金币", screens[1]);
		Assert.Contains("Menu-Shop(Clone)/Anchor_Center/Offset/CurrencyPos/MenuModel-CurrencyBar(Clone)/CoinLabel  \"" + left + "\"", screens[1]);
		Assert.Contains("Menu-HintMenu(Clone)/Anchor_Center/Offset/Content/Detail  \"金币不足！\"", screens[2]);
		// Skipping sets the first mission's count to its 500 target.
		Assert.Equal("500", player.Pref("Now_Mission_1_Count"));
		Assert.Equal("7", player.Pref("Now_Mission_2_Count"));
		Assert.Equal("" + left, player.Pref("OwnCoin"));
	}

	[Fact]
	public void RealMoneyItemsGiveNothingWithoutPayment()
	{
		using var player = NewPlayer("5000");
		// Content/Buy on the dialog the shop opens with asks for payment. Unpaid, the dialog stays
		// open, as its price in the dump shows, and gold, coins and the buy flag keep their
		// values.
		string output = player.Play("wait 4", "tap Bottom/Shop", "wait 1", "tap Content/Buy", "tap Tabs/RMB", "wait 1",
			"tap MenuModel_ShopCurrency(Clone)", "wait 1", "screen");
		string shop = After(output, "screen");
		Assert.Contains("Menu-QuickBuyDeluxPackage(Clone)/Anchor_Center/Offset/Content/Buy/Price  \"￥15\"", shop);
		Assert.Contains("Menu-Shop(Clone)/Anchor_Center/Offset/CurrencyPos/MenuModel-CurrencyBar(Clone)/GoldLabel  \"0\"", shop);
		Assert.Equal("0", player.Pref("DeluxPackage_BuyFlag"));
		Assert.Equal("0", player.Pref("OwnGold"));
		Assert.Equal("5000", player.Pref("OwnCoin"));
	}

	// The one run inside the test process (the game's singletons live as long as the process): the test itself switches
	// the billing stand-in to paid, so the SDK delivers the purchase to PurchaseMgr.RMBCharge.
	[Fact]
	public void PaidDeluxPackageIsGrantedAndItsDialogCloses()
	{
		using var player = NewPlayer("5000");
		// Host.Run reads the prefs directory and server address from these variables instead of
		// from a Player.
		System.Environment.SetEnvironmentVariable("RUNNER_PREFS_DIR", player.PrefsDir);
		System.Environment.SetEnvironmentVariable("RUNNER_SERVER_ADDRESS", player.ServerAddress);
		var output = new System.IO.StringWriter();
		// Reset in finally so it is off again even if Host.Run throws.
		AnySdkPay.TestPaid = true;
		try
		{
			// Commands go in one per line, the same as the scripts that Player.Play sends.
			Host.Run(new System.IO.StringReader("wait 4\ntap Bottom/Shop\nwait 1\nscreen\ntap Content/Buy\nwait 1\nscreen\n"), output);
		}
		finally
		{
			AnySdkPay.TestPaid = false;
		}
		string[] screens = Player.Screens(output.ToString());
		Assert.Contains("Menu-QuickBuyDeluxPackage", screens[0]);
		Assert.DoesNotContain("Menu-QuickBuyDeluxPackage", screens[1]);
		Assert.Contains("GoldLabel  \"20\"", screens[1]);
		Assert.Equal("1", player.Pref("DeluxPackage_BuyFlag"));
		Assert.Equal("20", player.Pref("OwnGold"));
		// The package adds 20 gold and 30000 coins to the 5000 start, and sets the buy flag so it
		// counts as bought.
		Assert.Equal("35000", player.Pref("OwnCoin"));
	}
}
