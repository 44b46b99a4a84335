/*
 * Drives the character menu through the host and checks both the printed screens and the saved
 * records. It covers buying a character with coins, buying a skin with gold, a refused purchase,
 * the discount pop-up and its price, the activity of the day and the login-day count. Each test
 * seeds a settings folder with NewPlayer and plays typed lines in a fresh host process. It then
 * splits the output at its screen lines and reads the records back, so a later Play starts from
 * what the earlier one saved.
 */
using System;
using Xunit;

public class CharacterTests
{
	const string Grid = "Carousel/Grid/";

	// The records of a day's activity and discount already drawn today, so that a start does not draw them at random.
	static Player NewPlayer(params string[] records)
	{
		var player = new Player();
		DateTime now = DateTime.Now;
		player.SetPrefs("TutorialFlag", "1", "MisteryCharacter_BuyFlag", "1", "WeekEndIDList", "0123456",
			"DailyActivityYear", "" + now.Year, "DailyActivityMonth", "" + now.Month, "DailyActivityDay", "" + now.Day, "DailyActivityCharid", "0",
			"HDiscountYear", "" + now.Year, "HDiscountMonth", "" + now.Month, "HDiscountDay", "" + now.Day, "HDiscountCharid", "6", "HDiscountSkinid", "0", "HDiscountState", "0");
		// Written after the defaults, so a record given here replaces the default of the same
		// name: SetPrefs reads the file back and assigns each key in turn.
		player.SetPrefs(records);
		return player;
	}

	[Fact]
	public void BuyCharacterZeroWithCoinsSelectItAndTheRunAndTheNextStartUseIt()
	{
		using var player = NewPlayer("OwnCoin", "100000");
		// The first screen shows the price before buying. After two taps on SelectOrBuy the label
		// reads selected, and 100000 coins minus the 100000 price leaves 0.
		string output = player.Play("wait 4", "tap Bottom/Me", "tap " + Grid + "char_0", "screen", "tap SelectOrBuy", "tap SelectOrBuy", "screen",
			"tap Tabs/Menu", "tap PressAnyCollider", "wait 1", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("Content/Name  \"A4妹\"", screens[0]);
		Assert.Contains("SelectOrBuy/Label  \"100000\"", screens[0]);
		Assert.Contains("Price/Currency  [icon_money01]", screens[0]);
		Assert.Contains("SelectOrBuy/Label  \"已选\"", screens[1]);
		Assert.Contains("CoinLabel  \"0\"", screens[1]);
		Assert.Contains(Grid + "char_0/Have  [icon_have]", screens[1]);
		Assert.Contains("Menu-Running", screens[2]);
		Assert.Contains("runner  Player_0(Clone)", screens[2]);
		Assert.DoesNotContain("Error", output);
		Assert.Equal("0", player.Pref("OwnCoin"));
		// The flags record goes from 8, which the refused purchase below keeps, to 9 once
		// character 0 is bought.
		Assert.Equal("9", player.Pref("Char_Available_Flag_Data"));
		Assert.Equal("0", player.Pref("Char_Select_ID"));

		// A new host process starts from the saved records, so the menu still shows character 0 as
		// selected.
		output = player.Play("wait 4", "tap Bottom/Me", "screen");
		Assert.Contains("Content/Name  \"A4妹\"", output);
		Assert.Contains("SelectOrBuy/Label  \"已选\"", output);
	}

	[Fact]
	public void BuySkinTwoWithGold()
	{
		using var player = NewPlayer("OwnGold", "15");
		// the carousel centred again on the same character keeps the skin shown
		string output = player.Play("wait 4", "tap Bottom/Me", "tap Skin_2", "tap " + Grid + "char_3", "screen", "tap SelectOrBuy", "tap SelectOrBuy", "screen");
		string[] screens = Player.Screens(output);
		// The skin costs 15 gold, the whole seeded amount, so OwnGold ends at 0 and the selected
		// skin record becomes 2.
		Assert.Contains("SelectOrBuy/Label  \"15\"", screens[0]);
		Assert.Contains("Price/Currency  [icon_money06]", screens[0]);
		Assert.Contains("SelectOrBuy/Label  \"已选\"", screens[1]);
		Assert.Equal("0", player.Pref("OwnGold"));
		Assert.Equal("8", player.Pref("Char_Skin_2_Flag_Data"));
		Assert.Equal("2", player.Pref("Char_Select_Skin_ID"));
	}

	[Fact]
	public void NotEnoughCoinsOpensTheHintAndBuysNothing()
	{
		using var player = NewPlayer("OwnCoin", "99999");
		// 99999 is one coin short of the 100000 price, so the tap opens the hint and both records
		// keep their values.
		string output = player.Play("wait 4", "tap Bottom/Me", "tap " + Grid + "char_0", "tap SelectOrBuy", "screen");
		Assert.Contains("Menu-HintMenu(Clone)/Anchor_Center/Offset/Content/Detail  \"金币不足！\"", output);
		Assert.Equal("99999", player.Pref("OwnCoin"));
		Assert.Equal("8", player.Pref("Char_Available_Flag_Data"));
	}

	[Fact]
	public void DiscountPopupShowsTheDiscountOfTheDayAndThePriceHasIt()
	{
		using var player = NewPlayer("HDiscountCharid", "0", "HDiscountState", "2");
		// Thirty pairs of tab taps reopen the change menu thirty times. At one opening in three,
		// all thirty miss with chance (2/3)^30, about 5 in a million.
		var lines = new System.Collections.Generic.List<string> { "wait 4", "tap Bottom/Me" };
		// the change menu opens the pop-up at one opening in three
		for (int i = 0; i < 30; i++) lines.AddRange(new[] { "tap Tabs/Achievement", "tap Tabs/ChangeCharacter" });
		lines.AddRange(new[] { "screen", "tap Menu-HDiscount(Clone)/Anchor_Center/Offset/Content/btn_close", "tap " + Grid + "char_0", "screen" });
		string[] screens = Player.Screens(player.Play(lines.ToArray()));
		Assert.Contains("Menu-HDiscount(Clone)/Anchor_Center/Offset/Content/Title  \"A4妹    7折优惠\"", screens[0]);
		Assert.DoesNotContain("Menu-HDiscount", screens[1]);
		// 7折 is 70 percent of the price: 100000 becomes 70000.
		Assert.Contains("SelectOrBuy/Label  \"70000\"", screens[1]);
	}

	[Fact]
	public void TheActivityOfTheDayOpensFromTheMainMenuAndCloses()
	{
		using var player = NewPlayer();
		string output = player.Play("wait 4", "tap btn_close", "tap Bottom/Activity", "screen", "tap btn_close", "screen");
		string[] screens = Player.Screens(output);
		DayOfWeek day = DateTime.Now.DayOfWeek;
		// On Saturday and Sunday the activity shows a character offer. On other days it shows the
		// weekday: DayOfWeek runs from Monday 1 to Friday 5, so Wednesday, 3, picks index 2 of the
		// five numerals.
		if (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday)
		{
			Assert.Contains("Hint/Label  \"和A4妹一起跑酷！\"", screens[0]);
			Assert.Contains("btn_sele/Not/Price  \"100000\"", screens[0]);
		}
		else
			Assert.Contains("Content/Weekday  \"星期" + "一二三四五"[(int)day - 1] + "\"", screens[0]);
		Assert.DoesNotContain("Activity(Clone)", screens[1]);
		// a week already drawn whose order of characters was not kept draws one and keeps it
		using var unkept = NewPlayer("WeekEndIDList", "");
		Assert.Contains("Menu-MainMenu", unkept.Play("wait 4", "screen"));
		// Seven characters, as many as the default order 0123456 seeded by NewPlayer.
		Assert.Equal(7, unkept.Pref("WeekEndIDList").Length);
	}

	[Fact]
	public void AStartOnANewDayCountsALoginDayOnceAndTheSeventhUnlocksCharacterFoursSkin()
	{
		// Yesterday's date in the activity records makes this start the first of a new day, which
		// lifts the count from 6 to 7 and writes 16 into the skin unlock record.
		DateTime yesterday = DateTime.Now.AddDays(-1);
		using var player = NewPlayer("DailyActivityYear", "" + yesterday.Year, "DailyActivityMonth", "" + yesterday.Month, "DailyActivityDay", "" + yesterday.Day,
			"CharUnlock_Count_Girl", "6");
		player.Play("wait 4");
		Assert.Equal("7", player.Pref("CharUnlock_Count_Girl"));
		Assert.Equal("16", player.Pref("Char_Skin_1_Unlock_Flag_Data"));
		// A second start on the same day finds today's date already saved and leaves the count at
		// 7.
		player.Play("wait 4");
		Assert.Equal("7", player.Pref("CharUnlock_Count_Girl"));
	}
}
