// Plays Unity's part: registers the game's scenes, loads "Loading", the first, and runs frames of 1/30 s as typed
// commands say, and saves PlayerPrefs when it quits, as Unity does. Unity's scene files are not written: Scenes.cs
// builds each scene in code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Reads commands from standard input, one per line. It stops at the end of input or when a
	/// command returns false. PlayerPrefs are saved either way.
	/// </summary>
	public static void Main()
	{
		Commands.Start(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Run(line, Console.Out))
		{
		}
		PlayerPrefs.Save();
	}
}

public static class Commands
{
	/// <summary>
	/// This writer is shared by Announce, Find and the show commands. Every call to Start or Run
	/// replaces it, so output goes to the writer of the latest call.
	/// </summary>
	static TextWriter log = Console.Out;

	/// <summary>Registers the scenes and loads the first.</summary>
	public static void Start(TextWriter output)
	{
		log = output;
		Scenes.Register();
		// Removing the handler before adding it keeps only one Announce attached. Without this,
		// calling Start again would print each scene name twice.
		Engine.SceneLoaded -= Announce;
		Engine.SceneLoaded += Announce;
		// The handler is attached before the load, so the first scene is announced too if loading
		// raises SceneLoaded.
		Engine.LoadScene("Loading");
	}

	static void Announce(string scene) { log.WriteLine("scene: " + scene); }

	/// <summary>Runs one command; false once the player quits.</summary>
	public static bool Run(string line, TextWriter output)
	{
		log = output;
		// The line is split on spaces and empty entries are dropped, so a blank line does nothing.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// The rest is the trimmed text after the first word: "press   Back" gives "Back". Bad
		// numbers, unknown key names and missing words are reported, and the loop goes on. For
		// example, "axis Vertical" with no value raises IndexOutOfRangeException.
		try { return Run(words, line.Trim().Substring(words[0].Length).Trim()); }
		catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			log.WriteLine("error: '" + line.Trim() + "': " + e.Message);
			return true;
		}
	}

	static bool Run(string[] words, string rest)
	{
		GameObject target;
		switch (words[0])
		{
			case "quit":
				return false;
			case "frames":
				Frames(int.Parse(rest));
				break;
			case "wait":
				// Seconds become whole frames, rounded up. The 1e-3 keeps float error from adding
				// a frame. With FrameTime 1/30, "wait 1" gives 30 - 0.001, which rounds up to 30
				// frames, not 31.
				Frames((int)Math.Ceiling(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime - 1e-3));
				break;
			case "press":
				Input.PressButton(rest);
				break;
			case "axis":
				Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "key":
				Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				break;
			case "swipe":
				// The press is at the screen centre. After one frame, it is released at that point
				// offset by the two pixel values.
				Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f);
				Input.MouseDown(centre);
				Frames(1);
				Input.MouseUp(centre + new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
				break;
			case "click":
			case "hover":
			case "tap":
				// Pointer commands need an active object; if none matches, Find has already
				// printed an error.
				if ((target = Find(rest, true)) == null)
					break;
				if (words[0] == "click")
					Input.Click(target);
				else if (words[0] == "hover")
					Input.Hover(target);
				else
					Input.BeginTouch(ScreenPoint(target.transform.position));
				break;
			case "leave":
				Input.Leave();
				break;
			case "show":
				// With no argument, the scene's texts are listed; with one, the named object is
				// shown even if it is inactive.
				if (rest.Length == 0)
					ShowScene();
				else if ((target = Find(rest, false)) != null)
					Show(target);
				break;
			default:
				log.WriteLine("error: unknown command '" + words[0] + "'");
				break;
		}
		return true;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Step();
	}

	/// <summary>
	/// Without a main camera, world units are scaled by Camera.PixelsPerUnit around the screen
	/// centre.
	/// </summary>
	static Vector3 ScreenPoint(Vector3 world)
	{
		Camera cam = Camera.main;
		return cam != null ? cam.WorldToScreenPoint(world)
			: new Vector3(world.x * Camera.PixelsPerUnit + Screen.width / 2f, world.y * Camera.PixelsPerUnit + Screen.height / 2f);
	}

	/// <summary>
	/// Joins names up the parent chain, so "Score" under "LevelScore" gives "LevelScore/Score".
	/// </summary>
	public static string PathOf(GameObject go)
	{
		Transform parent = go.transform.parent;
		return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
	}

	/// <summary>The first object (active, if asked) with that name or path.</summary>
	public static GameObject Find(string nameOrPath, bool activeOnly)
	{
		// A name matches either an object's own name or its full path, and the first match in
		// SceneObjects order wins.
		GameObject found = Engine.SceneObjects.FirstOrDefault(o => (o.name == nameOrPath || PathOf(o) == nameOrPath) && (!activeOnly || o.activeInHierarchy));
		if (found == null)
			log.WriteLine("error: no " + (activeOnly ? "active " : "") + "object '" + nameOrPath + "'");
		return found;
	}

	static void ShowScene()
	{
		log.WriteLine(Engine.SceneName);
		foreach (GameObject go in Engine.SceneObjects.ToArray())
		{
			TextMesh text = go.GetComponent<TextMesh>();
			// Only active objects with non-empty text are printed, and newlines are escaped so
			// each object stays on one line.
			if (go.activeInHierarchy && text != null && text.text.Length > 0)
				log.WriteLine(PathOf(go) + ": " + text.text.Replace("\n", "\\n"));
		}
	}

	static void Show(GameObject go)
	{
		log.WriteLine(PathOf(go) + (go.activeInHierarchy ? " (active)" : " (inactive)") + " position " + go.transform.position + " scale " + go.transform.localScale);
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
			log.WriteLine("  sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name + " " + sprite.sprite.rect.width + "x" + sprite.sprite.rect.height) + " colour " + sprite.color);
		TextMesh text = go.GetComponent<TextMesh>();
		if (text != null)
			log.WriteLine("  text \"" + text.text.Replace("\n", "\\n") + "\" colour " + text.color + " font " + (text.font == null ? "none" : text.font.name));
		Animator anim = go.GetComponent<Animator>();
		if (anim != null)
			log.WriteLine("  animator " + string.Join(", ", anim.Parameters.Select(p => p.Key + "=" + p.Value)) + (anim.PlayedState == null ? "" : " state \"" + anim.PlayedState + "\""));
	}
}
