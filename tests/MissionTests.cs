using Xunit;

public class MissionTests
{
	[Fact]
	public void FinishingTheLevelsThreeMissionsRaisesTheLevelAndTheRate()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "Now_Mission_1_Count", "100", "Now_Mission_2_Count", "10", "Now_Mission_3_Count", "9");
		string output = player.Play("wait 4", "tap Anchor_Center/Offset/PressAnyCollider", "wait 3", "key S", "wait 4", "screen", "wait 3", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("TopHint-MissionFinish(Clone)/Anchor_Center/Offset/Banner/Label  \"累计翻滚10次\n完成\"", screens[0]);
		Assert.Contains("Banner/Label  \"任务等级提升到 2 级\"", screens[1]);
		Assert.Contains("TopRight/Score/Rate  \"x2\"", screens[1]);
		Assert.Equal("1", player.Pref("MissionPart"));
		Assert.Equal("0", player.Pref("Now_Mission_3_Count"));
		string menu = player.Play("wait 4", "tap Bottom/Challenge", "tap Tabs/Mission", "wait 1", "screen");
		Assert.Contains("MissionState/Level  \"任务等级 2\"", menu);
		Assert.Contains("mission_0/Label_Description  \"单局得分达到1000, 还剩下1000\"", menu);
	}

	[Fact]
	public void AReachedAchievementIsClaimedForGold()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1", "MissionData_A_RunningGetGold_1", "10");
		string output = player.Play("wait 4", "tap Bottom/Challenge", "tap Tabs/Achievement", "wait 1", "screen", "tap Take", "wait 1", "swipe up", "wait 2", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("MenuModel_Achievement(Clone)/Take  [btn_lingqu] (tap)", screens[0]);
		Assert.Contains("Award/Detail  \"跑酷中累计获得10个钻石\n获得物品:钻石5个\"", screens[1]);
		Assert.Contains("Award/TrophyBronze  [icon_trophy_bronze]", screens[1]);
		Assert.DoesNotContain("/Take  ", screens[1]);
		Assert.Equal("5", player.Pref("OwnGold"));
		Assert.Equal("1", player.Pref("MissionData_A_RunningGetGold_FinishCount"));
	}
}
