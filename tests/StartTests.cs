/*
 * Checks boot, main-menu buttons, the command host's handling of bad lines and the Android quit
 * dialog. Each test uses a fresh Player whose prefs hold only what the test sets. After returns
 * the output that follows a command's last echo, and Player.Screens splits it per screen command.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	static string After(string output, string line)
	{
		return output.Substring(output.LastIndexOf("> " + line));
	}

	[Fact]
	public void BootShowsTheLoadingHintThenTheMainMenu()
	{
		using var player = new Player();
		string output = player.Play("screen", "wait 4", "screen");
		// Output before the wait 4 echo is the screen taken at boot.
		string loading = output.Substring(0, output.IndexOf("> wait 4"));
		Assert.Contains("Menu-Loading", loading);
		// Any one hint from GameDefine.LoadingHintStringArr showing on the loading screen is
		// enough.
		Assert.Contains(GameDefine.LoadingHintStringArr, hint => loading.Contains(hint));
		string menu = After(output, "wait 4");
		Assert.Contains("Menu-MainMenu", menu);
		Assert.DoesNotContain("Menu-Loading", menu);
		// With no prefs set, the first start records character 3 as selected.
		Assert.Equal("3", player.Pref("Char_Select_ID"));
	}

	[Fact]
	public void SoundButtonSwitchesTheIconAndTheRecord()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		string output = player.Play("wait 4", "tap Sound", "screen");
		Assert.Contains("Sound  [icon_shengyin_off]", After(output, "screen"));
		Assert.Equal("1", player.Pref("SoundSwitch"));
		// Each Play is a new start from the saved prefs, so SoundSwitch goes 0 to 1 and back to 0,
		// and the icon follows it.
		output = player.Play("wait 4", "tap Sound", "screen");
		Assert.Contains("Sound  [icon_shengyin_on]", After(output, "screen"));
		Assert.Equal("0", player.Pref("SoundSwitch"));
	}

	[Fact]
	public void AboutOpensTheSettingAndItsCloseButtonClosesIt()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		string output = player.Play("wait 4", "tap About", "screen", "tap Menu-Setting(Clone)/Anchor_Center/Offset/Content/Close", "screen");
		Assert.Contains("Menu-Setting", After(output, "tap About"));
		Assert.DoesNotContain("Menu-Setting", After(output, "screen"));
	}

	[Fact]
	public void TheHostReportsALineItCannotDoAndGoesOn()
	{
		using var player = new Player();
		player.SetPrefs("TutorialFlag", "1");
		string output = player.Play("wait 4", "type", "type Sound 1", "wait x", "tap Sound#x", "screen");
		// Each of the four bad lines is reported on a line starting with "! ". Splitting on that
		// marker gives one piece more than there are reports, and the later screen still runs.
		Assert.Equal(4, output.Split("\n! ").Length - 1);
		Assert.Contains("Menu-MainMenu", After(output, "screen"));
	}

	[Fact]
	public void EscapeOnAndroidAsksBeforeQuittingAndQuittingSavesTheRecords()
	{
		using var player = new Player { Platform = "Android" };
		// No closes the dialog. Escape again, followed by yes, quits, so the screen after it never
		// runs.
		string output = player.Play("wait 4", "key Escape", "screen", "tap btn_no", "screen", "key Escape", "tap btn_yes", "screen");
		string[] screens = Player.Screens(output);
		Assert.Contains("Menu-HConfirmQuit", screens[0]);
		Assert.DoesNotContain("Menu-HConfirmQuit", screens[1]);
		Assert.DoesNotContain("> screen", After(output, "tap btn_yes"));
		// the first launch's protect item is only set in memory: the quit saved it, and the next start shows it
		Assert.Equal("1", player.Pref("UseItem_ProtectItem"));
		player.SetPrefs("TutorialFlag", "1");
		output = player.Play("wait 4", "screen");
		Assert.Contains("QuickBuyProtect/Num  \"1\"", output);
	}
}
