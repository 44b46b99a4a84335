/*
 * Plays whole runs through the host and checks the HUD, the runner's position and the saved
 * records. It covers steering, scoring, start items, pick-ups, hits, pause and resume, death,
 * revives, the result and the tutorial. Play fails a test as soon as the output shows an
 * exception. Label, Number, Runner and LifeBars pull single values out of a printed screen, so
 * assertions can compare numbers across screens taken at known waits.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The run, played through the host: start, steer, collect, get hit, pause, die, revive, result, tutorial.
// The patterns ahead are drawn at random: a run that is not steered dies within about a minute; the first 40 m are free.
public class RunTests
{
	/// <summary>
	/// Taps the main menu's press-anywhere collider, which starts the run.
	/// </summary>
	const string Start = "tap Anchor_Center/Offset/PressAnyCollider";
	/// <summary>
	/// At death the relive quick-buy offer opens first; closing it shows the DeadChoice buttons.
	/// </summary>
	const string CloseReliveOffer = "tap Menu-QuickBuyRelieveSkill(Clone)/Anchor_Center/Offset/Content/Close";
	const string Result = "Menu-RunningResult(Clone)/Anchor_Center/Offset/";

	static string Label(string screen, string path)
	{
		// Regex.Escape keeps the (Clone) parentheses of paths literal. With no match the group's
		// Value is empty, and Number then throws on it.
		return Regex.Match(screen, Regex.Escape(path) + "  \"([^\"]*)\"").Groups[1].Value;
	}

	static int Number(string screen, string path)
	{
		return int.Parse(Label(screen, path));
	}

	// Where the runner is: x, y, z.
	static float[] Runner(string screen)
	{
		// Parsed with the invariant culture, so the printed dot decimals read the same on any
		// machine; a screen without the runner line throws.
		Match at = Regex.Match(screen, @"runner  \S+ at \((\S+), (\S+), (\S+)\)");
		return Enumerable.Range(1, 3).Select(i => float.Parse(at.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	// Plays the lines and returns the screens; no script of the game may throw on the way.
	static string[] Play(Player player, params string[] lines)
	{
		string output = player.Play(lines);
		Assert.DoesNotContain("Exception", output);
		return Player.Screens(output);
	}

	static int LifeBars(string screen)
	{
		// Counts the filled segments; a full bar is 4, as the first test asserts.
		return Regex.Matches(screen, @"LifeBar/Fill_\d  \[life_bar\]").Count;
	}

	[Fact]
	public void StartingARunOpensTheHudAndTheScoreRisesWithTheDistance()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		// Screens at 2, 4, 10 and 12 seconds after the start.
		string[] screens = Play(player, "wait 4", Start, "wait 2", "screen", "wait 2", "screen", "wait 6", "screen", "wait 2", "screen");
		Assert.DoesNotContain("Menu-MainMenu", screens[0]);
		Assert.Contains("Menu-Running(Clone)/TopLeft/Pause  [btn_pause] (tap)", screens[0]);
		Assert.Equal(4, LifeBars(screens[0]));
		int rate = int.Parse(Label(screens[0], "Score/Rate").Substring(1));
		float[] z = screens.Select(s => Runner(s)[2]).ToArray();
		int[] score = screens.Select(s => Number(s, "Score/Label")).ToArray();
		// One point per metre times the rate: at rate 5 and z 30.7 the score lies between 145 and
		// 150.
		Assert.InRange(score[0], rate * ((int)z[0] - 1), rate * (int)z[0]);
		Assert.True(score[1] > score[0]);
		// The last two seconds must cover more than a metre beyond the first two.
		Assert.True(z[3] - z[2] > z[1] - z[0] + 1, "the runner speeds up");
	}

	[Fact]
	public void KeysAndSwipesSteerTheRunner()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		// D and A, and the two swipes, move one lane of 2 units, giving x of 2, 0, -2 and back to
		// 0. W then lifts the runner above 1, and S shortly after a swipe-up jump brings it back
		// to the ground.
		string[] screens = Play(player, "wait 4", Start, "wait 0.5", "key D", "wait 0.5", "screen", "key A", "wait 0.5", "screen",
			"swipe left", "wait 0.5", "screen", "swipe right", "wait 0.5", "key W", "wait 0.3", "screen", "wait 1",
			"swipe up", "wait 0.1", "key S", "wait 0.25", "screen");
		Assert.Equal(new[] { 2f, 0f, -2f, 0f }, screens.Take(4).Select(s => Runner(s)[0]));
		Assert.True(Runner(screens[3])[1] > 1, "W jumps");
		Assert.Equal(0, Runner(screens[4])[1]);
	}

	[Fact]
	public void StartItemsSprintAndRaiseTheRateAndTheShieldRunsDownOnItsBar()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "UseItem_RocketStart", "1", "UseItem_ScoreBooster", "1", "UseItem_ProtectItem", "1");
		// The rate must grow by 5 and z pass 40 within two seconds. The shield's cooldown value
		// must also shrink between the last two screens.
		string[] screens = Play(player, "wait 4", Start, "wait 0.3", "screen", "tap Protect", "tap ScoreBooster", "tap RocketStart",
			"wait 2", "screen", "wait 3", "screen");
		Assert.Equal("2", Label(screens[0], "Protect/Num"));
		Assert.Equal("x" + (int.Parse(Label(screens[0], "Score/Rate").Substring(1)) + 5), Label(screens[1], "Score/Rate"));
		Assert.True(Runner(screens[1])[2] > 40, "the rocket sprints");
		Assert.Contains("ItemBarTable/MenuModel_ItemUseBar(Clone)/Comp/Icon  [icon_baohuzhao]", screens[1]);
		Assert.Equal("1", Label(screens[1], "ItemBarTable/MenuModel_ItemUseBar(Clone)/Comp/Num"));
		string bar = @"Comp/Cooldown  \[itembar_cooldown (\S+)\]";
		Assert.True(float.Parse(Regex.Match(screens[2], bar).Groups[1].Value) < float.Parse(Regex.Match(screens[1], bar).Groups[1].Value));
		// The booster and rocket records drop from 1 to 0 while the protect record stays 1.
		Assert.Equal("0", player.Pref("UseItem_RocketStart"));
		Assert.Equal("0", player.Pref("UseItem_ScoreBooster"));
		Assert.Equal("1", player.Pref("UseItem_ProtectItem"));
	}

	// Double scores lie at random in the patterns: runs are replayed until one is picked up between two screens.
	[Fact]
	public void APickedUpDoubleScoreShowsItsIconOnTheHudAndDoublesTheRate()
	{
		const string bread = "ItemBarTable/MenuModel_ItemUseBar(Clone)/Comp/Icon  [icon_bread]";
		// Index of the first screen showing the bread icon right after one without it. The range
		// starts at 1, so 0 means no pick-up was seen.
		int Picked(string[] s) => Enumerable.Range(1, s.Length - 1).FirstOrDefault(i => s[i].Contains(bread) && !s[i - 1].Contains(bread));
		using var player = new Player();
		string output = MissionTests.RunUntil(player, o => Picked(Player.Screens(o)) > 0);
		Assert.DoesNotContain("Exception", output);
		string[] screens = Player.Screens(output);
		int got = Picked(screens);
		// The rate right after the pick-up is twice the one before, so x6 becomes x12.
		Assert.Equal(2 * int.Parse(Label(screens[got - 1], "Score/Rate").Substring(1)), int.Parse(Label(screens[got], "Score/Rate").Substring(1)));
	}

	[Fact]
	public void AnObstacleHitLowersTheLifeBar()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		// Sixty screens one second apart with no steering, so an obstacle is met.
		string[] screens = Play(player, new[] { "wait 4", Start }.Concat(Enumerable.Repeat(new[] { "wait 1", "screen" }, 60).SelectMany(l => l)).ToArray());
		int hit = System.Array.FindIndex(screens, s => LifeBars(s) < 4);
		Assert.True(hit >= 0, "no obstacle was hit");
		// One hit costs one or two segments but does not open the dead choice, and the run must
		// still move forward a second later.
		Assert.Contains(LifeBars(screens[hit]), new[] { 2, 3 });
		Assert.DoesNotContain("DeadChoice", screens[hit]);
		Assert.True(Runner(screens[hit + 1])[2] > Runner(screens[hit])[2], "the run goes on");
	}

	[Fact]
	public void TouchingARunnerScoresAHundredTimesTheRate()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		// The A key moves to the left lane, where the touch has happened by 1.7 seconds.
		string[] screens = Play(player, "wait 4", Start, "wait 1", "key A", "wait 1.7", "screen");
		int rate = int.Parse(Label(screens[0], "Score/Rate").Substring(1));
		Assert.Equal("+" + 100 * rate, Label(screens[0], "MenuModel_MiniScore(Clone)"));
		// The bonus of 100 times the rate adds to the distance score: at rate 3 and z 20.4 the
		// score lies between 357 and 360.
		Assert.InRange(Number(screens[0], "Score/Label"), rate * (99 + (int)Runner(screens[0])[2]), rate * (100 + (int)Runner(screens[0])[2]));
	}

	[Fact]
	public void PauseStopsTheRunResumeCountsDownAndHomeEndsItInTheResultWhoseBootsOpenTheShop()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "RegisterName", "甲");
		// The screens are, in order: paused, paused two seconds later, the resume countdown at 2,
		// running, the result after Home, then the shop. The shop comes after the new-record
		// pop-up is tapped and Boots opened.
		string[] screens = Play(player, "wait 4", Start, "wait 2", "tap TopLeft/Pause", "screen", "wait 2", "screen",
			"tap Content/Resume", "wait 1.2", "screen", "wait 3", "screen", "tap TopLeft/Pause", "tap Content/Home", "screen",
			"wait 2.5", "tap Menu-SPHintMenu_NewHighScore(Clone)/Anchor_Center/Offset/Score", "tap Buttons/Boots", "screen");
		Assert.Contains("Menu-Pause(Clone)/Anchor_Center/Offset/Content/Resume  [btn_lv] (tap)", screens[0]);
		Assert.Contains("mission_0/Label_Description", screens[0]);
		// While paused, and during the countdown, z keeps the value it had when Pause was tapped.
		Assert.Equal(Runner(screens[0])[2], Runner(screens[1])[2]);
		Assert.DoesNotContain("Menu-Pause", screens[2]);
		Assert.Equal("2", Label(screens[2], "Wait3/Label"));
		Assert.Equal(Runner(screens[0])[2], Runner(screens[2])[2]);
		Assert.DoesNotContain("Wait3", screens[3]);
		Assert.True(Runner(screens[3])[2] > Runner(screens[2])[2] + 5);
		Assert.Contains("Menu-RunningResult", screens[4]);
		Assert.Contains("Menu-Shop", screens[5]);
		Assert.DoesNotContain("Menu-RunningResult", screens[5]);
	}

	[Fact]
	public void DeathLeadsThroughTheDeadChoiceToTheResultWhichIsSavedAndReplayRunsAgain()
	{
		using var player = new Player();
		// DoubleCoin_BuyFlag pays the run's coins twice, so 100 seeded coins become 100 + 2 ×
		// coins + chest coins, checked at the end.
		player.SetPrefs("TutorialFlag", "1", "RegisterName", "甲", "DoubleCoin_BuyFlag", "1", "OwnCoin", "100");
		// a swipe closes each pop-up before the result: the new record, and the award chest of a mail picked up on the way (open, close)
		string[] screens = Play(player, new[] { "wait 4", Start, "wait 200", "screen", CloseReliveOffer, "screen", "wait 3.6", "screen" }
			.Concat(Enumerable.Repeat(new[] { "wait 2.5", "screen", "swipe up" }, 3).SelectMany(l => l))
			.Concat(new[] { "wait 2", "screen", "tap Buttons/Replay", "wait 1", "screen" }).ToArray());
		const string record = "Menu-SPHintMenu_NewHighScore(Clone)/Anchor_Center/Offset/Score";
		// the score the game records, which the HUD showed at death up to a frame's run
		int score = Number(screens.First(s => s.Contains(record)), record), coins = Number(screens[0], "TopRight/Coin/Label");
		// Coins from award chests opened on the way, summed over every screen.
		int chestCoins = screens.Sum(s => Regex.Matches(s, "Award/Detail  \"获得金币 (\\d+)个\"").Sum(m => int.Parse(m.Groups[1].Value)));
		// The recorded score may exceed the HUD's at death by at most one rate step.
		Assert.InRange(score - Number(screens[0], "TopRight/Score/Label"), 0, int.Parse(Label(screens[0], "Score/Rate").Substring(1)));
		Assert.Contains("Menu-QuickBuyRelieveSkill", screens[0]);
		Assert.Equal("1", Label(screens[1], "DeadChoice/Revive/Gold"));
		Assert.Contains("DeadChoice/ToResult  (tap)", screens[1]);
		Assert.DoesNotContain("DeadChoice", screens[2]);
		// Screen 6 is the result after the swipes closed the pop-ups. Its score and coins equal
		// those at death, and the extra line repeats the coin count.
		Assert.Equal(score, Number(screens[6], Result + "Score"));
		Assert.Equal(coins, Number(screens[6], Result + "Coin"));
		Assert.Equal("额外获得:" + coins, Label(screens[6], Result + "DoubleCoin/Label"));
		Assert.Contains("Menu-Running", screens[7]);
		// Replay restarts the run from its beginning, so z is under 15 a second later.
		Assert.True(Runner(screens[7])[2] < 15);
		Assert.Equal("" + (100 + 2 * coins + chestCoins), player.Pref("OwnCoin"));
		Assert.Equal("" + score, player.Pref("SelfHistoryHighScore"));
		Assert.Equal("" + score, player.Pref("SelfWeekHighScore"));
	}

	[Fact]
	public void RevivesTakeOneTwoThenFourGoldAndTheDeathSprintRunsOn()
	{
		using var player = new Player();
		// the diamond achievement at its last tier counts every diamond picked up on the way
		player.SetPrefs("TutorialFlag", "1", "RegisterName", "甲", "OwnGold", "10", "UseItem_DeathRun", "1", "MissionData_A_RunningGetGold_FinishCount", "2");
		// Three unsteered deaths: the first two are revived, and the third uses the death sprint
		// given by the item record.
		string[] screens = Play(player, "wait 4", Start, "wait 200", CloseReliveOffer, "screen", "tap DeadChoice/Revive", "wait 1", "screen",
			"wait 200", CloseReliveOffer, "screen", "tap DeadChoice/Revive", "wait 200", CloseReliveOffer, "screen", "tap DeadChoice/DeathRun", "wait 1", "screen");
		Assert.Equal(new[] { "1", "2", "4" }, new[] { screens[0], screens[2], screens[3] }.Select(s => Label(s, "DeadChoice/Revive/Gold")));
		// Gold shown at each death, then the saved gold. Diamonds picked up between deaths can
		// only raise it, hence the >= after each price.
		int[] own = new[] { screens[0], screens[2], screens[3] }.Select(s => Number(s, "DeadChoice/OwnGold")).Append(int.Parse(player.Pref("OwnGold"))).ToArray();
		Assert.True(own[1] >= own[0] - 1 && own[2] >= own[1] - 2 && own[3] >= own[2], string.Join(", ", own));
		// Final gold is the 10 seeded plus every diamond the achievement counted, less the two
		// revives; the death sprint takes no gold.
		Assert.Equal(10 + int.Parse(player.Pref("MissionData_A_RunningGetGold_1")) - 1 - 2, own[3]);
		Assert.DoesNotContain("DeadChoice", screens[1]);
		// A revive refills the life bar to 4.
		Assert.Equal(4, LifeBars(screens[1]));
		Assert.Contains("DeathRunHint/Bar", screens[4]);
		Assert.True(Runner(screens[4])[2] > Runner(screens[3])[2] + 20, "the death sprint runs on");
		Assert.Equal("0", player.Pref("UseItem_DeathRun"));
	}

	[Fact]
	public void TheFirstRunIsTheTutorial()
	{
		using var player = new Player();
		// With no TutorialFlag the first start plays the tutorial, whose guides the jumps, rolls,
		// lane changes and final swipe here follow on cue.
		string[] screens = Play(player, "wait 4", Start, "wait 5.5", "screen", "key W", "wait 2", "key W", "wait 2", "key S", "wait 2.4",
			"key S", "wait 2", "screen", "wait 6", "screen", "wait 1", "screen", "swipe right", "wait 8", "screen", "key A", "wait 3", "screen",
			"swipe up", "wait 12", "screen");
		Assert.Contains("Guide/ArrowUp", screens[0]);
		Assert.DoesNotContain("TopLeft/Pause", screens[0]);
		Assert.Contains("Guide/Damage", screens[1]);
		Assert.Contains("Guide/ArrowRight", screens[2]);
		Assert.Contains("Guide/Heal", screens[2]);
		// Three segments remain after the damage guide, and the next second, the slow motion,
		// moves the runner under a metre.
		Assert.Equal(3, LifeBars(screens[2]));
		Assert.True(Runner(screens[3])[2] - Runner(screens[2])[2] < 1, "slow motion");
		Assert.Equal(2, Runner(screens[4])[0]);
		Assert.Contains("Guide/ArrowLeft", screens[4]);
		Assert.Equal("向在投篮区域内向上滑动屏幕投篮", Label(screens[5], "Guide/Info"));
		// Once the tutorial ends the pause button appears and TutorialFlag is saved as 1.
		Assert.Contains("TopLeft/Pause  [btn_pause] (tap)", screens[6]);
		Assert.Equal("1", player.Pref("TutorialFlag"));
	}

	// The run goes on at random after the tutorial: it is paused there, or, where it died first, the dead choice leads on;
	// three swipes close the pop-ups before the result (the new record, an award chest from a mail picked up on the way).
	[Fact]
	public void TheTutorialsBasketScoresAShotOrADunkAndTheResultCountsIt()
	{
		using var player = new Player();
		player.SetPrefs("RegisterName", "甲");
		// The same tutorial lines, then a screen 0.3 seconds after the basket swipe, a pause and
		// Home, and three swipes with waits to reach the result.
		string[] screens = Play(player, new[] { "wait 4", Start, "wait 5.5", "key W", "wait 2", "key W", "wait 2", "key S", "wait 2.4", "key S", "wait 9",
			"swipe right", "wait 8", "key A", "wait 3", "swipe up", "wait 0.3", "screen", "wait 7", "tap TopLeft/Pause", "tap Content/Home", CloseReliveOffer, "wait 6" }
			.Concat(Enumerable.Repeat(new[] { "swipe up", "wait 2.5" }, 3).SelectMany(l => l)).Append("screen").ToArray());
		int shots = Number(screens[1], Result + "Shot"), dunks = Number(screens[1], Result + "Dunk"), basket = Number(screens[1], Result + "BasketScore");
		// Exactly one of a shot or a dunk happened.
		Assert.Equal(1, shots + dunks);
		Assert.Contains("MenuModel_MiniScore(Clone)  \"+" + basket + "\"", screens[0]);
		// The basket score is a multiple of the base of what happened, 450 for a shot or 300 for a
		// dunk, so a dunk could give 900.
		Assert.Equal(0, basket % (450 * shots + 300 * dunks));
	}
}
