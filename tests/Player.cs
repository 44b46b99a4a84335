// Plays the game the way a player does: the host program with typed lines, each run in its own process and settings folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each Player owns one temporary prefs folder, deleted on Dispose. Play may be called many times,
/// and each start sees what the one before saved.
/// </summary>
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
		// Stderr is drained asynchronously while stdout is read to its end. Reading them one after
		// the other could stall once the other pipe's buffer fills.
		var error = host.StandardError.ReadToEndAsync();
		host.StandardInput.Write(string.Join("\n", lines) + "\n");
		// Every line is written up front and stdin is closed, so the host reaches end of input
		// after the last line.
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		// Five minutes covers one long run of about 200 seconds of play.
		Assert.True(host.WaitForExit(300000), "the host did not end");
		// Stderr is appended after stdout, so checks for "Exception" see both streams.
		return output + error.Result;
	}

	// What each `screen` line of the output printed, in order.
	public static string[] Screens(string output)
	{
		// Splits on the echoed "> screen" prompt and drops what came before the first one. Each
		// part is cut at the next echoed prompt: "x> screen\nA\n> wait 1" gives ["A"].
		return output.Split("> screen\n").Skip(1).Select(part => part.Split("\n> ")[0]).ToArray();
	}

	// Sets saved records before a start, as an earlier game would have left them.
	public void SetPrefs(params string[] keyValues)
	{
		string file = Path.Combine(PrefsDir, "prefs.json");
		// A missing file starts empty, with both sections present.
		var prefs = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : new JsonObject { ["ints"] = new JsonObject(), ["strings"] = new JsonObject() };
		// Values are always written under "strings". A key repeated in one call keeps its last
		// value, and an odd count of arguments throws.
		for (int i = 0; i < keyValues.Length; i += 2) prefs["strings"][keyValues[i]] = keyValues[i + 1];
		File.WriteAllText(file, prefs.ToJsonString());
	}

	public string Pref(string key)
	{
		var prefs = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(PrefsDir, "prefs.json")));
		// Returns null for a key never saved. Reading throws if no prefs.json exists yet.
		return prefs.RootElement.GetProperty("strings").TryGetProperty(key, out var value) ? value.GetString() : null;
	}

	public void Dispose()
	{
		Directory.Delete(PrefsDir, true);
	}
}

// The game server stand-in (stubs/Server), started on a free port of this machine for one test.
public class GameServer : IDisposable
{
	readonly Process server;
	public readonly string Address;

	public GameServer()
	{
		// Port 0 lets the OS pick a free loopback port. The listener is stopped so the server
		// process can bind that port itself.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port + "/EndlessRunnerServer/entrance.jsp";
		// BaseDirectory is trimmed of its trailing separator so the parent of the framework folder
		// is the build configuration: ".../bin/Debug/net10.0/" gives Debug.
		string configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
		string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/Server/bin", configuration, "net10.0/Server.dll"));
		server = new Process { StartInfo = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + Address) { RedirectStandardOutput = true, UseShellExecute = false } };
		var listening = new System.Threading.ManualResetEventSlim();
		// Waits up to 60 s for the "listening on" line, so no test sends a request before the
		// server is up.
		server.OutputDataReceived += (sender, line) => { if (line.Data != null && line.Data.StartsWith("listening on")) listening.Set(); };
		server.Start();
		server.BeginOutputReadLine();
		Assert.True(listening.Wait(60000), "the server stand-in did not start");
	}

	public void Dispose()
	{
		// The server is killed and then awaited, so it has ended before the next test starts one.
		server.Kill();
		server.WaitForExit();
	}
}
