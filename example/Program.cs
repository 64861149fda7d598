// The example host: plays Unity's part for the game's scripts. It builds the scenes and prefabs (Scenes.cs),
// starts scene 0, and turns the commands read from standard input into frames, touches, keys and UI clicks.
//   dotnet run --project example -- [--rank-url URL] [--scene NAME] [--seed N]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Arguments are read in pairs, so a flag with no value after it is dropped, and an unknown
	/// flag is skipped along with its value. Scenes.Register runs before LoadScene, which starts
	/// the named scene, "Start" unless --scene gives another.
	/// </summary>
	public static void Main(string[] args)
	{
		string scene = "Start";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--rank-url") Scenes.RankUrl = args[i + 1];
			else if (args[i] == "--scene") scene = args[i + 1];
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
		}
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scenes.Register();
		Engine.LoadScene(scene);
		Run(Console.In);
	}

	/// <summary>
	/// Commands end at end of input, at "quit", or when the game asks to quit. An
	/// ArgumentException, which Find throws for an object that is not there, is only logged and the
	/// next line still runs. Every object is destroyed before "exit" is logged.
	/// </summary>
	public static void Run(TextReader input)
	{
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try { Exec(line); }
			catch (ArgumentException e) { Engine.Log(e.Message); }
		}
		Engine.DestroyAll();
		Engine.Log("exit");
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any LANG setting. A malformed number
	/// throws FormatException, which Run does not catch.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frames(float seconds)
	{
		// Seconds are rounded to whole frames: with a FrameTime of 0.02, "wait 1" runs 50 steps,
		// and a wait under half a frame runs none.
		for (int n = (int)Math.Round(seconds / Engine.FrameTime); n > 0 && !Engine.QuitRequested; n--) Engine.Step();
	}

	/// <summary>Runs one command; what it starts plays out in the frames that follow.</summary>
	public static void Exec(string line)
	{
		string[] w = line.Split(' ');
		switch (w[0])
		{
			case "wait":
				Frames(Num(w[1]));
				break;
			case "hold":
			// "tap" keeps the touch down for one frame and "hold" for the given seconds. One more
			// frame then runs with the touch released.
			case "tap":
				Input.SetTouch(true);
				Frames(w[0] == "tap" ? Engine.FrameTime : Num(w[1]));
				Input.SetTouch(false);
				Engine.Step();
				break;
			// Escape is pressed whatever words follow "key".
			case "key":
				Input.PressKey(KeyCode.Escape);
				Engine.Step();
				break;
			case "background":
			case "foreground":
				// "background" sends true and "foreground" sends false.
				Engine.BroadcastAll("OnApplicationPause", w[0] == "background");
				Engine.Step();
				break;
			case "click":
				// Substring(6) drops "click ", so the path may contain spaces.
				Click(line.Substring(6));
				Engine.Step();
				break;
			case "type":
				string[] t = Split(line.Substring(5));
				Find(t[0]).GetComponent<UIInput>().label.text = t[1];
				Engine.Step();
				break;
			case "move":
				string[] m = line.Substring(5).Split(' ');
				// The last two words are x and y, and every word before them is the path. So "move
				// Panel/Name Box 10 20" places "Panel/Name Box" at (10, 20, 0).
				string path = string.Join(" ", m.Take(m.Length - 2));
				Find(path).transform.localPosition = new Vector3(Num(m[m.Length - 2]), Num(m[m.Length - 1]), 0);
				Engine.Step();
				break;
			case "show":
				Show();
				break;
			default:
				Engine.Log("unknown command: " + line);
				break;
		}
	}

	// "type" takes a path and a text: the path is the longest prefix that names an object.
	static string[] Split(string rest)
	{
		// The longest prefix is tried first. For "Name Box hello world", where an object "Name
		// Box" exists, the text is "hello world". When no prefix names an object, the whole rest
		// becomes the path with empty text, so Find then throws.
		string[] w = rest.Split(' ');
		for (int n = w.Length - 1; n > 0; n--)
		{
			string path = string.Join(" ", w.Take(n));
			if (GameObject.Find(path) != null) return new[] { path, string.Join(" ", w.Skip(n)) };
		}
		return new[] { rest, "" };
	}

	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) throw new ArgumentException("no active object " + path);
		return go;
	}

	/// <summary>
	/// A UI click, as NGUI delivers it: only to an active object whose collider is on, whose scripts get the
	/// OnClick message (a button then runs what its On Click list names).
	/// </summary>
	static void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) { Engine.Log("click " + path + ": no active object"); return; }
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled) { Engine.Log("click " + path + ": ignored, " + (col == null ? "it has no collider" : "its collider is off")); return; }
		Engine.Log("click " + path);
		go.SendMessage("OnClick");
	}

	/// <summary>
	/// Fill and Alpha print nothing at full value, so only partly filled or faded widgets show
	/// them.
	/// </summary>
	static string Fill(float f) { return f < 1f ? " fill " + f.ToString("0.00", CultureInfo.InvariantCulture) : ""; }

	static string Alpha(float a) { return a < 1f ? " alpha " + a.ToString("0.00", CultureInfo.InvariantCulture) : ""; }

	/// <summary>
	/// Recurses to the root, so the path reads root first.
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static void Show()
	{
		// Output order matters: a summary line, then per-object widget and audio lines, GUI
		// labels, the role position, and "objects" last. Game.Show reads up to the "objects "
		// line.
		var user = Singleton<UserData>.Instance;
		Console.WriteLine("scene " + Engine.LoadedLevelName + " | state " + GlobalManager.GloCurrentGameState + " | distance " + GlobalManager.GloCurrentDistance
			+ " | ephemera " + user.EphemeraCount + " | season " + GlobalManager.GloCurrentSeason + " | best " + user.BestDistance + " | role " + user.CurrentRoleId);
		foreach (GameObject go in Engine.Live().Where(g => g.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.text != "") Console.WriteLine("label " + PathOf(go.transform) + " = " + label.text);
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && sprite.spriteName != "") Console.WriteLine("sprite " + PathOf(go.transform) + " = " + sprite.spriteName + Fill(sprite.fillAmount));
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && (texture.fillAmount < 1f || texture.alpha < 1f)) Console.WriteLine("texture " + PathOf(go.transform) + Fill(texture.fillAmount) + Alpha(texture.alpha));
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null) Console.WriteLine("audio " + go.name + " = " + (audio.clip == null ? "none" : audio.clip.name) + " volume " + audio.volume.ToString("0.##") + (audio.isPlaying ? " playing" : ""));
		}
		foreach (string text in GUI.labels) Console.WriteLine("gui " + text);
		GameObject role = GameObject.Find("Role(Clone)");
		Console.WriteLine(role == null ? "role none" : string.Format(CultureInfo.InvariantCulture, "role {0:F2} {1:F2}", role.transform.position.x, role.transform.position.y));
		// Active objects are grouped by name, so three "Coin" objects print as "Coin x3".
		Console.WriteLine("objects " + string.Join(", ", Engine.Live().Where(g => g.activeInHierarchy).GroupBy(g => g.name)
			.Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
	}
}
