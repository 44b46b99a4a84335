/*
 * Drives the game through Player command scripts against a local GameServer, then checks the
 * dumped screens and the saved prefs that result. Each test creates its own server and players
 * with using, so nothing carries over between tests. Known registers players and NextWeek moves
 * the server's week before the scripted steps run. Play returns the echoed output, Player.Screens
 * splits it so screens[i] is the dump of the i-th screen command, and Pref reads a record back
 * afterwards. The last test gives the player no server address and checks each menu's failure
 * state.
 */
using System.Linq;
using System.Net.Http;
using Xunit;

// The game server jobs, played against the server stand-in: register, ranks, week trophy, friends, uploads after a run.
public class ServerTests
{
	/// <summary>
	/// Shared script: boot, tap the start collider, an early screen, a long wait, then close the
	/// quick-buy relieve-skill menu. Tests pick steps by index, so leaving out Run[2] and Run[3]
	/// drops the early screen and keeps screens[0] at the end state.
	/// </summary>
	static readonly string[] Run = { "wait 4", "tap Anchor_Center/Offset/PressAnyCollider", "wait 3", "screen", "wait 200",
		"tap Menu-QuickBuyRelieveSkill(Clone)/Anchor_Center/Offset/Content/Close", "wait 10" };

	// A player the server doesn't know yet: the first start registers the saved name and high score.
	static Player Known(GameServer server, string name, string highScore)
	{
		var player = new Player { ServerAddress = server.Address };
		// Prefs are given as key, value pairs and must be set before Play, because the start reads
		// them.
		player.SetPrefs("TutorialFlag", "1", "RegisterName", name, "SelfHistoryHighScore", highScore);
		// The output is discarded; the caller owns the returned player and disposes it with using.
		player.Play("wait 4");
		return player;
	}

	/// <summary>
	/// Asks the server, through the week_offset query, to move to the following week, so scores
	/// made earlier count as last week's.
	/// </summary>
	static void NextWeek(GameServer server)
	{
		// Wait blocks until the request completes, so the next Play already sees the new week.
		new HttpClient().GetAsync(server.Address + "?week_offset=1").Wait();
	}

	[Fact]
	public void FirstRunEndsInTheRegisterMenuWhichChecksAndTakesTheName()
	{
		using var server = new GameServer();
		using var player = new Player { ServerAddress = server.Address };
		player.SetPrefs("TutorialFlag", "1");
		// The first name has 6 characters and fails the 1 to 4 range. The hint's Confirm must be
		// tapped before the input can be typed into again.
		string output = player.Play(Run[0], Run[1], Run[4], Run[5], Run[6], "screen", "type Content/Input 名字太长了啊", "tap Content/Confirm", "screen",
			"tap Menu-HintMenu(Clone)/Anchor_Center/Offset/Content/Confirm", "type Content/Input 小明", "tap Content/Confirm", "wait 1", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("Menu-RegisterMenu", screens[0]);
		Assert.Contains("Detail  \"请输入有效的名字(1~4个文字)\"", screens[1]);
		Assert.DoesNotContain("Menu-RegisterMenu", screens[2]);
		Assert.Equal("小明", player.Pref("RegisterName"));
		Assert.Equal("1", player.Pref("RegisterSuccess"));
		// The week rank shown after the menu closes already lists the newly registered name.
		Assert.Contains("MenuModel_WeekHighScoreRank(Clone)/Name  \"小明\"", screens[2]);
	}

	[Fact]
	public void TwoPlayersSeeEachOthersScoresInTheTotalAndWeekRanks()
	{
		using var server = new GameServer();
		// The two scores, 500 and 800, are sent by each player's first start in Known.
		using var first = Known(server, "甲", "500");
		using var second = Known(server, "乙", "800");
		foreach (Player player in new[] { first, second })
		{
			// The same script runs for both players, so each one must see both entries in the
			// total rank and in the week rank.
			string[] screens = Player.Screens(player.Play("wait 4", "tap Bottom/Friends", "wait 1", "screen", "tap Tabs/Back", "tap WeekGroup/HotWeekMatch", "wait 1", "screen"));
			Assert.Contains("HighScoreRank(Clone)/Name  \"甲\"", screens[0]);
			Assert.Contains("HighScoreRank(Clone)/Score  \"500\"", screens[0]);
			Assert.Contains("HighScoreRank(Clone)/Name  \"乙\"", screens[0]);
			Assert.Contains("HighScoreRank(Clone)/Score  \"800\"", screens[0]);
			// With 800 above 500, 乙 lands in the gold group and 甲 in bronze.
			Assert.Contains("01_gold/Table/MenuModel_WeekHighScoreRank(Clone)/Name  \"乙\"", screens[1]);
			Assert.Contains("03_bronze/Table/MenuModel_WeekHighScoreRank(Clone)/Name  \"甲\"", screens[1]);
		}
		// a best kept on this device above the server's is what a lower run sends as the high score
		first.SetPrefs("SelfHistoryHighScore", "900000");
		// The run is paused and sent home after a few seconds. The second player's next start then
		// reads the uploaded value from the server.
		first.Play(Run[0], Run[1], "wait 2", "tap TopLeft/Pause", "tap Content/Home", "wait 2");
		Assert.Contains("HighScoreRank(Clone)/Score  \"900000\"", second.Play("wait 4", "tap Bottom/Friends", "wait 1", "screen"));
	}

	[Fact]
	public void AFriendIsAddedByIdItsLevelAwardTakenThenItIsRemoved()
	{
		using var server = new GameServer();
		using var first = Known(server, "甲", "900000");
		using var second = Known(server, "乙", "800");
		// MissionPart is set before the run, so the result that sends the level is built from it.
		first.SetPrefs("MissionPart", "15");
		// a swipe opens and another closes the award chest of a mail picked up on the way, which holds back the result that sends the level
		first.Play(Run.Concat(Enumerable.Repeat(new[] { "swipe up", "wait 2.5" }, 4).SelectMany(l => l)).ToArray());
		// Ids follow the order of registration: 甲 registered first and is found as 100001, and 乙
		// shows its own id as 100002.
		string output = second.Play("wait 4", "tap Bottom/Friends", "tap Tabs/Friend", "wait 1", "tap NoFriend/AddFriend", "type Content/FriendId 100001",
			"tap Search", "wait 1", "screen", "tap GetInfo/Invite", "tap btn_yes", "wait 1", "screen", "tap HasFriend/ChangeList", "tap Lead", "wait 1", "screen",
			"tap HasFriend/DelFriend", "tap MenuModel_FriendAwardRank(Clone)/Del", "tap btn_yes", "wait 1", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("MyId/Id  \"100002\"", screens[0]);
		Assert.Contains("GetInfo/Name  \"甲\"", screens[0]);
		Assert.Contains("ScoreView/Table/MenuModel_FriendScoreRank(Clone)/Name  \"甲\"", screens[1]);
		Assert.Contains("ScoreView/Table/MenuModel_FriendScoreRank(Clone)/Score  \"900000\"", screens[1]);
		Assert.Contains("GoldLabel  \"3\"", screens[2]);
		Assert.Contains("MenuModel_FriendAwardRank(Clone)/Award1/Label  \"x5\"", screens[2]);
		Assert.Contains("NoFriend/Label", screens[3]);
		Assert.DoesNotContain("\"甲\"", screens[3]);
		// The award's gold is written to the prefs, and deleting the only friend leaves
		// FriendCount at 0.
		Assert.Equal("3", second.Pref("OwnGold"));
		Assert.Equal("0", second.Pref("FriendCount"));
	}

	[Fact]
	public void InANewWeekLastWeeksTrophyIsTakenOnce()
	{
		using var server = new GameServer();
		using var player = Known(server, "甲", "500");
		// After this, the 500 sent by Known is last week's score, which is what the trophy screen
		// reports.
		NextWeek(server);
		string output = player.Play("wait 4", "tap WeekGroup/HotWeekMatch", "wait 1", "screen", "tap PrevWeek/TakeTrophy", "wait 1", "screen", "tap CloseCollider", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("PrevWeek/TakeTrophy", screens[0]);
		Assert.Contains("Title  \"获得周赛金杯\"", screens[1]);
		Assert.Contains("Score  \"周最高分 500\"", screens[1]);
		Assert.DoesNotContain("PrevWeek", screens[2]);
		Assert.Contains("WeekRemain/Week", screens[2]);
		Assert.Equal("1", player.Pref("CharUnlock_Count_BlackMan"));
		// A second start no longer offers the button, so the trophy can be taken only once.
		Assert.DoesNotContain("PrevWeek/TakeTrophy", player.Play("wait 4", "tap WeekGroup/HotWeekMatch", "wait 1", "screen"));
	}

	[Fact]
	public void ARunShowsTheRivalAndUploadsTheWeekScore()
	{
		using var server = new GameServer();
		using var rival = Known(server, "乙", "900000");
		using var player = Known(server, "甲", "800000");
		// The new week starts empty, so the run's score is the only week entry and sits in the
		// gold group.
		NextWeek(server);
		string[] screens = Player.Screens(player.Play(Run[0], Run[1], Run[2], Run[3], Run[4], Run[5], Run[6], "screen"));
		Assert.Contains("Rival/Name  \"乙\"", screens[0]);
		Assert.Contains("Rival/List  \"高分榜\"", screens[0]);
		// The week score must be nonzero before it is looked up in the gold table, or an empty
		// upload could pass.
		Assert.NotEqual("0", player.Pref("SelfWeekHighScore"));
		Assert.Contains("01_gold/Table/MenuModel_WeekHighScoreRank(Clone)/Score  \"" + player.Pref("SelfWeekHighScore") + "\"", screens[1]);
	}

	[Fact]
	public void WithoutTheServerTheRankAndFriendMenusShowTheirFailState()
	{
		// No ServerAddress is set, so every request the menus make fails.
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "RegisterName", "甲");
		string output = player.Play("wait 4", "tap Bottom/Friends", "wait 1", "screen", "tap Tabs/Friend", "wait 1", "screen",
			"tap Tabs/Back", "tap WeekGroup/HotWeekMatch", "wait 1", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("Menu-HighScore(Clone)/Anchor_Center/Offset/Content/NetFail/Label", screens[0]);
		Assert.Contains("Menu-HFriend(Clone)/Anchor_Center/Offset/Content/NetFail/Label", screens[1]);
		Assert.DoesNotContain("AddFriend", screens[1]);
		Assert.Contains("Menu-WeekHighScore(Clone)/Anchor_Center/Offset/Content/NetFail/Label", screens[2]);
		// Every request fails, yet no exception text may reach the output.
		Assert.DoesNotContain("Exception", output);
	}
}
