/*
 * Main registers all scenes and prints the output of loading MainMenu. It then passes each console
 * line to Host.Run until input ends or a line reads quit. Run turns one command into mouse
 * changes, frames, timed runs, scene loads, pref writes or a printout. The mouse position lives in
 * a static field between commands, so press, move and release act on the same point. After each
 * command Run reports script errors raised during it and any change of loaded scene.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// Console host: registers every scene, loads MainMenu and plays typed commands, one a line.
public static class Program
{
	public static void Main()
	{
		Scenes.RegisterAll();
		Console.Write(Host.Start());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Host.Run(line));
	}
}

public static class Scenes
{
	public static void RegisterAll()
	{
		MenuScenes.Register();
		GameScenes.Register();
		EndScenes.Register();
	}
}

public static class Host
{
	static Vector3 mouse;
	static string scene;

	// Loads the first scene and runs one frame, as the player starting the game.
	public static string Start()
	{
		return Run("load MainMenu");
	}

	public static string Run(string commandLine)
	{
		// Repeated spaces are dropped; a blank line returns an empty string without running a
		// frame.
		var a = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		var o = new StringBuilder();
		// Errors are counted before the command, so only new ones are reported below.
		int errors = Engine.Errors.Count;
		try {
			switch (a[0]) {
				// A click is a press frame followed by a release frame; the release is skipped
				// when the object was not found.
				case "click": if (Press(Rest(a), o)) Frame(false); break;
				case "press": Press(Rest(a), o); break;
				case "move":
					// The offset is spread over five held frames: "move 100 0" adds 20 to x on
					// each.
					var step = new Vector3(F(a[1]), F(a[2]), 0) / 5;
					for (int i = 0; i < 5; i++) { mouse += step; Frame(true); }
					break;
				case "release": Frame(false); break;
				case "wait": Engine.RunSeconds(F(a[1])); break;
				case "load": Application.LoadLevel(Rest(a)); Frame(false); break;
				case "pref": Pref(a[1], string.Join(" ", a.Skip(2))); break;
				case "show": if (a.Length > 1) ShowObject(Rest(a), o); else Show(o); break;
				default: o.AppendLine("unknown command: " + a[0] + " (click, press, move, release, wait, load, pref, show, quit)"); break;
			}
		} catch (Exception e) {
			o.AppendLine("error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
		}
		// Errors with equal type and message are merged: one NullReferenceException repeated over
		// three frames prints once with "(x3)".
		foreach (var g in Engine.Errors.Skip(errors).GroupBy(e => e.GetType().Name + ": " + e.Message))
			o.AppendLine("script error: " + g.Key + (g.Count() > 1 ? " (x" + g.Count() + ")" : ""));
		// The scene field starts null, so the first command that leaves a level loaded reports it.
		if (Engine.LoadedLevel != scene) { scene = Engine.LoadedLevel; o.AppendLine("[scene " + scene + "]"); }
		return o.ToString();
	}

	// The rest of the line after the command: a name may hold spaces ("Main Camera").
	static string Rest(string[] a) => a[1] + string.Concat(a.Skip(2).Select(w => " " + w));

	/// <summary>
	/// Invariant culture keeps the dot as the decimal separator, so "0.5" parses the same in any
	/// locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Frame(bool held)
	{
		Engine.SetMouse(mouse, held);
		Engine.Frame();
	}

	// Mouse down at the object's screen point (found as GameObject.Find does).
	static bool Press(string name, StringBuilder o)
	{
		var go = GameObject.Find(name);
		if (go == null) { o.AppendLine("no active object " + name); return false; }
		mouse = Engine.ScreenPointOf(go);
		// If the frame throws, the button is let go before the error reaches Run, so no press
		// stays held into the next command.
		try { Frame(true); } catch { Engine.SetMouse(mouse, false); throw; }
		return true;
	}

	static void Pref(string key, string value)
	{
		// Int is tried before float: "3" is stored as an int, "2.5" as a float, and anything else
		// as a string.
		if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) PlayerPrefs.SetInt(key, i);
		else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(key, f);
		else PlayerPrefs.SetString(key, value);
	}

	static void Show(StringBuilder o)
	{
		o.AppendLine("scene " + Engine.LoadedLevel + "  timeScale " + Time.timeScale + "  time " + Time.time.ToString("0.00"));
		foreach (var go in Engine.LiveObjects.Where(g => g.activeInHierarchy)) {
			var text = TextOf(go);
			if (!string.IsNullOrEmpty(text)) o.AppendLine("  " + NameOf(go) + ": " + text.Replace("\n", " | "));
		}
		foreach (var url in Engine.OpenedUrls) o.AppendLine("  opened URL " + url);
		foreach (var s in GoogleGamesBinding.submittedScores) o.AppendLine("  submitted score " + s.score + " to " + s.leaderboardId);
		if (GoogleGamesBinding.leaderboardsShown > 0) o.AppendLine("  leaderboards shown " + GoogleGamesBinding.leaderboardsShown);
	}

	static void ShowObject(string name, StringBuilder o)
	{
		// GameObject.Find skips inactive objects, so the live list is searched by exact name as a
		// fallback.
		var go = GameObject.Find(name) ?? Engine.LiveObjects.FirstOrDefault(g => g.name == name);
		if (go == null) { o.AppendLine("no object " + name); return; }
		var t = go.transform;
		var audio = go.GetComponent<AudioSource>();
		o.AppendLine(go.name + ": active " + go.activeInHierarchy + "  position " + t.position + "  scale " + t.localScale
			+ "  tag " + go.tag + (TextOf(go) != null ? "  text \"" + TextOf(go) + "\"" : "")
			+ (audio != null ? "  audio " + (audio.isPlaying ? "playing" : "not playing") : ""));
	}

	static string NameOf(GameObject go)
	{
		var p = go.transform.parent;
		return p == null ? go.name : p.name + "/" + go.name;
	}

	static string TextOf(GameObject go)
	{
		var mesh = go.GetComponent<TextMesh>();
		if (mesh != null) return mesh.text;
		var gui = go.GetComponent<GUIText>();
		// A TextMesh's text counts even when empty; a GUIText counts only while enabled.
		return gui != null && gui.enabled ? gui.text : null;
	}
}
