/*
 * Checks missions, achievements, the daily letter quest and the week mission by playing runs in
 * the host and reading the printed screens and saved records. RunUntil is the shared driver for
 * anything placed at random, and RunTests also uses it. It reseeds the records and replays a long
 * run until the caller's predicate holds on the output.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MissionTests
{
	static int Rate(string screen)
	{
		// Takes the digits after the x of the HUD multiplier, so "x7" gives 7; with no match Value
		// is empty and int.Parse throws.
		return int.Parse(Regex.Match(screen, "TopRight/Score/Rate  \"x(\\d+)\"").Groups[1].Value);
	}

	// Letters and week items lie in random lanes of the patterns: long runs (rocket start, screens, revives) are played until one is picked up.
	internal static string RunUntil(Player player, Func<string, bool> done, params string[] seeds)
	{
		// One life is ten pairs of a two-second wait and a screen, followed by taps that close the
		// relive offer and revive. A death therefore ends one life and starts the next.
		string[] life = Enumerable.Repeat(new[] { "wait 2", "screen" }, 10).SelectMany(l => l)
			.Concat(new[] { "tap Menu-QuickBuyRelieveSkill(Clone)/Anchor_Center/Offset/Content/Close", "tap DeadChoice/Revive" }).ToArray();
		// Ten lives after the rocket start give up to 200 seconds of waiting and 100 screens in
		// one run.
		string[] lines = new[] { "wait 4", "tap Anchor_Center/Offset/PressAnyCollider", "wait 0.5", "tap RocketStart" }
			.Concat(Enumerable.Repeat(life, 10).SelectMany(l => l)).ToArray();
		string output;
		int run = 0;
		do
		{
			// Records are set again before every run. Seeds come after the defaults, so a seed of
			// the same name wins, and OwnCoin restarts at 0 each run.
			player.SetPrefs(new[] { "TutorialFlag", "1", "RegisterName", "甲", "UseItem_RocketStart", "1", "OwnCoin", "0", "OwnGold", "1000" }.Concat(seeds).ToArray());
			output = player.Play(lines);
		} while (!done(output) && ++run < 30);
		Assert.True(done(output), "nothing was picked up in 30 runs");
		return output;
	}

	[Fact]
	public void CoinsCollectedInARunAdvanceTheCollectCoinsMission()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "RegisterName", "甲", "UseItem_RocketStart", "1");
		string output = player.Play("wait 4", "tap Anchor_Center/Offset/PressAnyCollider", "wait 0.5", "tap RocketStart", "wait 12",
			"tap TopLeft/Pause", "wait 0.5", "screen", "tap Content/Home", "wait 2", "tap Buttons/Home", "wait 2",
			"tap Bottom/Challenge", "tap Tabs/Mission", "wait 1", "screen");
		string[] screens = Player.Screens(output);
		// Coins shown in the paused HUD. The mission text counts down from 100, so 37 coins reads
		// 还剩下63个 in both the pause menu and the mission tab.
		int coins = int.Parse(Regex.Match(screens[0], "TopRight/Coin/Label  \"(\\d+)\"").Groups[1].Value);
		Assert.True(coins > 0);
		string progress = "MenuModel_NowMissionList(Clone)/mission_0/Label_Description  \"累计收集100个金币, 还剩下" + (100 - coins) + "个\"";
		Assert.Contains("Menu-Pause(Clone)/Anchor_Center/Offset/Content/MissionState/NowMissionPos/" + progress, screens[0]);
		Assert.Contains("Menu-Mission(Clone)/Anchor_Center/Offset/Content/NowMissionPos/" + progress, screens[1]);
	}

	[Fact]
	public void FinishingTheLevelsThreeMissionsRaisesTheLevelAndTheRate()
	{
		using var player = new Player();
		// The third counter is one short of the ten rolls its banner names, so the single key S
		// finishes it. The level then rises to 2, the rate by one, MissionPart becomes 1 and the
		// third counter restarts at 0.
		player.SetPrefs("TutorialFlag", "1", "Now_Mission_1_Count", "100", "Now_Mission_2_Count", "10", "Now_Mission_3_Count", "9");
		string output = player.Play("wait 4", "tap Anchor_Center/Offset/PressAnyCollider", "wait 3", "screen", "key S", "wait 4", "screen", "wait 3", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("TopHint-MissionFinish(Clone)/Anchor_Center/Offset/Banner/Label  \"累计翻滚10次\n完成\"", screens[1]);
		Assert.Contains("Banner/Label  \"任务等级提升到 2 级\"", screens[2]);
		Assert.Equal(Rate(screens[0]) + 1, Rate(screens[2]));
		Assert.Equal("1", player.Pref("MissionPart"));
		Assert.Equal("0", player.Pref("Now_Mission_3_Count"));
		// The new level's first mission starts from nothing, with all 1000 points still to go.
		string menu = player.Play("wait 4", "tap Bottom/Challenge", "tap Tabs/Mission", "wait 1", "screen");
		Assert.Contains("MissionState/Level  \"任务等级 2\"", menu);
		Assert.Contains("mission_0/Label_Description  \"单局得分达到1000, 还剩下1000\"", menu);
	}

	[Fact]
	public void AReachedAchievementIsClaimedForGoldAndItsNextTierStartsAtZero()
	{
		using var player = new Player();
		// Ten diamonds meets the first tier, so Take is offered at once. Claiming it sets the
		// unseeded OwnGold to 5 and opens the tier of 50 at 0%.
		player.SetPrefs("TutorialFlag", "1", "MissionData_A_RunningGetGold_1", "10");
		string output = player.Play("wait 4", "tap Bottom/Challenge", "tap Tabs/Achievement", "wait 1", "screen", "tap Take", "wait 1", "swipe up", "wait 2", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("MenuModel_Achievement(Clone)/Take  [btn_lingqu] (tap)", screens[0]);
		Assert.Contains("Award/Detail  \"跑酷中累计获得10个钻石\n获得物品:钻石5个\"", screens[1]);
		Assert.Contains("Award/TrophyBronze  [icon_trophy_bronze]", screens[1]);
		Assert.DoesNotContain("/Take  ", screens[1]);
		// the first row, now at its next tier, starts from nothing
		Assert.Equal("跑酷中累计获得50个钻石", Regex.Match(screens[1], "MenuModel_Achievement\\(Clone\\)/Detail  \"(.*)\"").Groups[1].Value);
		Assert.Equal("0%", Regex.Match(screens[1], "MenuModel_Achievement\\(Clone\\)/ProgressBar/Label  \"(.*)\"").Groups[1].Value);
		Assert.Equal("5", player.Pref("OwnGold"));
		Assert.Equal("1", player.Pref("MissionData_A_RunningGetGold_FinishCount"));
	}

	[Fact]
	public void SingleRunAchievementProgressEndsWithTheRun()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "RegisterName", "甲");
		// Leaving through Home after five seconds ends a scored run, yet the single-run
		// achievement record stays 0, so its progress is not kept past the run.
		player.Play("wait 4", "tap Anchor_Center/Offset/PressAnyCollider", "wait 5", "tap TopLeft/Pause", "tap Content/Home", "wait 3");
		Assert.NotEqual("0", player.Pref("SelfHistoryHighScore"));
		Assert.Equal("0", player.Pref("MissionData_A_SingleRunNoRollNoJumpGetScore_1"));
	}

	[Fact]
	public void ACollectedLetterAdvancesTheDailyQuestAndItsBannerShows()
	{
		using var player = new Player();
		string coinBanner = "TopHint-ItemIconLabelWithText(Clone)/Anchor_Center/Offset/Banner/Label  \"每日挑战完成\n获得金币1000个\"";
		// Three of the four letters of jump are already eaten today, so the next letter, P,
		// completes JUMP 4/4. That pays 1000 coins, which OwnCoin, reset to 0 by RunUntil, must
		// reach.
		string output = RunUntil(player, o => o.Contains(coinBanner), "DailyQuest_TodayWord", "jump", "DailyQuest_TodayEatCharCount", "3",
			"DailyQuest_TodayIsSuccess", "0", "DailyQuest_ContinuousFinish", "0", "DailyQuest_RecordTimestamp", "" + DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		Assert.Contains("TopHint-DailyMissionWordGet(Clone)/Anchor_Center/Offset/Banner/Label  \"每日挑战 获得字母 P\nJUMP  4/4\"", output);
		Assert.Equal("4", player.Pref("DailyQuest_TodayEatCharCount"));
		Assert.Equal("1", player.Pref("DailyQuest_TodayIsSuccess"));
		Assert.True(int.Parse(player.Pref("OwnCoin")) >= 1000);
		// a finished day counts towards the streak only when the next start is the day after it
		player.SetPrefs("DailyQuest_ContinuousFinish", "2", "DailyQuest_RecordTimestamp", "" + DateTimeOffset.UtcNow.AddDays(-2).ToUnixTimeSeconds());
		// The last finished day lies two days back rather than one, so this start drops the streak
		// of 2 to 0.
		player.Play("wait 4");
		Assert.Equal("0", player.Pref("DailyQuest_ContinuousFinish"));
	}

	[Fact]
	public void ACollectedWeekItemAdvancesTheWeekStage()
	{
		using var player = new Player();
		// Whole weeks between the fixed date and today, so the seeded week is the current one; 20
		// days after that date gives 2.
		string week = "" + (DateTime.Today - new DateTime(2000, 1, 3)).Days / 7;
		// Stage 1 holds 9 of its 10 items, so one picked-up item passes the week; the daily quest
		// is seeded as already at 4 of its 4 letters.
		RunUntil(player, o => player.Pref("WeekMission_PassWeek") == "1", "WeekMission_RecordWeekOfDay", week,
			"WeekMission_Award_Part_Index", "0", "WeekMission_PassWeek", "0", "WeekMission_Week_1_CollectItemNum", "9", "WeekMission_Week_2_CollectItemNum", "0",
			"DailyQuest_TodayWord", "JUMP", "DailyQuest_TodayEatCharCount", "4", "DailyQuest_RecordTimestamp", "" + DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		Assert.Equal("10", player.Pref("WeekMission_Week_1_CollectItemNum"));
		Assert.True(int.Parse(player.Pref("OwnCoin")) >= 2000);
		// Items picked up after the pass may count towards stage 2, so the expected text is built
		// from the saved record rather than a fixed number.
		string stage2 = player.Pref("WeekMission_Week_2_CollectItemNum") + "/30";
		string[] screens = Player.Screens(player.Play("wait 4", "screen", "tap WeekGroup/HotWeekMatch", "tap Tabs/WeekMission", "wait 1", "screen"));
		Assert.Contains("WeekGroup/WeekItem/Label  \"" + stage2 + "\"", screens[0]);
		Assert.Contains("Table/Week1/Progress  \"10/10\"", screens[1]);
		Assert.Contains("Table/Week1/AwardBG  [yuan_04]", screens[1]);
		Assert.Contains("Table/Week2/NowSelect  [kuang_select]", screens[1]);
		Assert.Contains("Table/Week2/Progress  \"" + stage2 + "\"", screens[1]);
	}
}
