// Plays the game the way a player does: the host program with typed lines, each run in its own process and settings folder.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Player : IDisposable
{
	public readonly string PrefsDir = Directory.CreateTempSubdirectory("runner-prefs-").FullName;
	public string ServerAddress = "http://127.0.0.1:9/EndlessRunnerServer/entrance.jsp";
	public string Platform = "WindowsPlayer";

	public static string Beside(string file)
	{
		return Path.Combine(AppContext.BaseDirectory, file);
	}

	// Runs the host with these lines and returns all it printed.
	public string Play(params string[] lines)
	{
		var start = new ProcessStartInfo("dotnet", "\"" + Beside("Host.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		start.Environment["RUNNER_PREFS_DIR"] = PrefsDir;
		start.Environment["RUNNER_SERVER_ADDRESS"] = ServerAddress;
		start.Environment["RUNNER_PLATFORM"] = Platform;
		using var host = Process.Start(start);
		var error = host.StandardError.ReadToEndAsync();
		host.StandardInput.Write(string.Join("\n", lines) + "\n");
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		Assert.True(host.WaitForExit(300000), "the host did not end");
		return output + error.Result;
	}

	public string Pref(string key)
	{
		var prefs = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(PrefsDir, "prefs.json")));
		return prefs.RootElement.GetProperty("strings").TryGetProperty(key, out var value) ? value.GetString() : null;
	}

	public void Dispose()
	{
		Directory.Delete(PrefsDir, true);
	}
}
