// The host example: does Unity's part. It creates the first scene's object, runs the frame loop, and turns typed lines
// (standard input or a file) into the player's hands and eyes: tap, key, swipe, type, wait, screen, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	public static int Main(string[] args)
	{
		bool log = args.Contains("--log");
		// The first argument without a leading "--" is read as a script file; with none, lines
		// come from standard input.
		string file = args.FirstOrDefault(a => !a.StartsWith("--"));
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		Run(input, Console.Out, log);
		return 0;
	}

	// Starts the game as the first scene did, then plays the typed lines; returns when they end or the game quits.
	public static void Run(TextReader input, TextWriter output, bool log = false)
	{
		UnityEngine.Debug.Quiet = !log;
		EngineLoop.Reset();
		new GameObject("GameStartScene").AddComponent<GameStartScene>();
		// Two frames pass after the scene object is created and before the first typed line is
		// run.
		EngineLoop.Frame();
		EngineLoop.Frame();
		string line;
		// QuitRequested is checked before each read, so a quit raised by the game stops the script
		// without reading another line.
		while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped and not echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			output.WriteLine("> " + line);
			try
			{
				// Do returns false only for "quit", which ends the loop.
				if (!Do(line, output)) break;
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				// Only argument and format errors are printed as "! message", and the script goes
				// on. Unknown key names fall here, since Enum.Parse throws ArgumentException. Bad
				// numbers also fall here. Any other exception ends the run.
				output.WriteLine("! " + e.Message);
			}
		}
		// The game is asked to quit only if it hasn't already, and "quit" is printed once either
		// way.
		if (!EngineLoop.QuitRequested) Application.Quit();
		output.WriteLine("quit");
	}

	static bool Do(string line, TextWriter output)
	{
		// The line splits into at most three pieces, so the text of "type" keeps its spaces: "type
		// a/b hi there" gives the text "hi there".
		string[] word = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = word.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
		switch (word[0])
		{
			case "tap":
				// The target is looked up before any input is sent, so an unknown path changes
				// nothing.
				GameObject tapped = Find(arg);
				Input.HostMouse(new Vector3(640, 360, 0), true);
				EngineLoop.Frame();
				Input.HostMouse(new Vector3(640, 360, 0), false);
				// OnClick is sent straight to the found object, not hit-tested at the pressed
				// point. Objects without an OnClick handler are not an error.
				tapped.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				EngineLoop.Frame();
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Input.HostKeyDown(key);
				EngineLoop.Frame();
				Input.HostKeyUp(key);
				EngineLoop.Frame();
				break;
			case "swipe":
				Swipe(arg);
				break;
			case "type":
				UIInput field = word.Length > 1 ? Find(word[1]).GetComponent<UIInput>() : null;
				if (field == null) throw new ArgumentException("type <input path> <text>: no input field there");
				field.value = word.Length > 2 ? word[2] : "";
				EngineLoop.Frame();
				break;
			case "wait":
				// Invariant culture, so "0.5" parses the same under any system locale.
				EngineLoop.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "screen":
				output.Write(Screen());
				break;
			case "quit":
				return false;
			default:
				throw new ArgumentException("unknown command: " + word[0] + " (tap, key, swipe, type, wait, screen, quit)");
		}
		return true;
	}

	static void Swipe(string direction)
	{
		Vector3 from = new Vector3(640, 360, 0);
		Vector3 by;
		switch (direction)
		{
			case "left": by = new Vector3(-200, 0, 0); break;
			case "right": by = new Vector3(200, 0, 0); break;
			case "up": by = new Vector3(0, 200, 0); break;
			case "down": by = new Vector3(0, -200, 0); break;
			default: throw new ArgumentException("swipe left|right|up|down");
		}
		// The press, the 200-pixel move while held, and the release each get their own frame.
		Input.HostMouse(from, true);
		EngineLoop.Frame();
		Input.HostMouse(from + by, true);
		EngineLoop.Frame();
		Input.HostMouse(from + by, false);
		EngineLoop.Frame();
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// An active object whose path ends with the given path; where several match, the one on the top-most panel;
	// `path#n` takes the n-th of the objects with the same path (rows of a list), in the order `screen` prints them.
	public static GameObject Find(string path)
	{
		// A "#" at index 0 is part of the name, not an index. A non-number after "#" throws
		// FormatException.
		int nth = 1, at = path.LastIndexOf('#');
		if (at > 0)
		{
			nth = int.Parse(path.Substring(at + 1));
			path = path.Substring(0, at);
		}
		var found = EngineLoop.AllObjects()
			.Where(go => go.activeInHierarchy && ("/" + PathOf(go.transform)).EndsWith("/" + path))
			.OrderByDescending(go => PanelDepth(go.transform)).ToList();
		if (found.Count == 0) throw new ArgumentException("nothing on screen is called " + path);
		// The n-th copy is counted only among objects with exactly the full path of the top-most
		// match.
		var same = found.Where(go => PathOf(go.transform) == PathOf(found[0].transform)).ToList();
		if (nth > same.Count) throw new ArgumentException("there are only " + same.Count + " of " + path);
		return same[nth - 1];
	}

	static int PanelDepth(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) return panel.depth;
		}
		// int.MinValue means no panel above; Screen uses it to leave out non-UI objects.
		return int.MinValue;
	}

	static bool Tappable(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		return (collider != null && collider.enabled) || go.GetComponent<UIEventListener>() != null;
	}

	// The active UI (what NGUI panels draw): each label with its text, each sprite with its name (and fill), and what can be tapped;
	// then the runner in the world.
	public static string Screen()
	{
		var text = new StringBuilder();
		foreach (GameObject go in EngineLoop.AllObjects().Where(o => o.activeInHierarchy && PanelDepth(o.transform) != int.MinValue)
			.OrderBy(o => PathOf(o.transform), StringComparer.Ordinal))
		{
			var parts = new List<string>();
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled) parts.Add("\"" + label.text + "\"");
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
				parts.Add("[" + sprite.spriteName + (sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.00") : "") + "]");
			if (Tappable(go)) parts.Add("(tap)");
			if (parts.Count > 0) text.AppendLine(PathOf(go.transform) + "  " + string.Join(" ", parts));
		}
		// and in the world, the runner: its character model and where it is
		foreach (GameObject go in EngineLoop.AllObjects().Where(o => o.activeInHierarchy && o.GetComponent<PlayerController>() != null))
		{
			PlayerAnimation model = go.GetComponentInChildren<PlayerAnimation>();
			Vector3 at = go.transform.position;
			text.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "runner  {0} at ({1:0.0}, {2:0.0}, {3:0.0})",
				model != null ? model.name : "-", at.x, at.y, at.z));
		}
		return text.ToString();
	}
}
