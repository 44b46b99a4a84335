using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheLoadingHintThenTheMainMenu()
	{
		using var player = new Player();
		string output = player.Play("screen", "wait 4", "screen");
		string first = output.Substring(0, output.IndexOf("> wait 4"));
		Assert.Contains("Menu-Loading", first);
		Assert.Contains(GameDefine.LoadingHintStringArr, hint => first.Contains(hint));
		string menu = output.Substring(output.IndexOf("> wait 4"));
		Assert.Contains("Menu-MainMenu", menu);
		Assert.DoesNotContain("Menu-Loading", menu);
		Assert.Equal("3", player.Pref("Char_Select_ID"));
	}
}
