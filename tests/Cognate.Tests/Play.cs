using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.PSM.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the game as the player does: its scenes, its frames, its typed commands, on a fresh save
/// kept in a folder of the tests' own.</summary>
public abstract class Play
{
	/// <summary>
	/// Output of every command in the test gathers here; Run returns only its own share.
	/// </summary>
	protected readonly StringWriter Out = new StringWriter();

	[ModuleInitializer]
	internal static void KeepPrefsAway()
	{
		// Runs before any test. It points the saved prefs at a per-process temp folder, so the
		// player's real save is never touched. SaveTests reads the file back from there.
		System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "cognate-tests-" + System.Environment.ProcessId));
		Console.SetError(TextWriter.Null);
	}

	protected Play()
	{
		// The game's state is static and shared, so each test resets it here. For the same reason,
		// parallel tests are turned off for the assembly.
		PlayerPrefs.DeleteAll();
		Language.SetLanguage("English");
		Global.World = -1;
		Global.Level = 1;
		SaveManager.myMode = SaveManager.PuzzleMode.Normal;
		SaveManager.SaveFile = 1;
		AudioListener.volume = 1;
		StoreTestSwitches.PurchaseGoesThrough = StoreTestSwitches.StoreUnreachable = false;
		Commands.Start(Out);
	}

	/// <summary>Opens a scene as a scene change would.</summary>
	protected void Open(string scene)
	{
		Engine.LoadScene(scene);
		Run("frames 2");
	}

	/// <summary>Runs the player's commands, one a line; returns what they printed.</summary>
	protected string Run(string commands)
	{
		// Marks where this call's output begins in the shared writer.
		int from = Out.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n'))
			Commands.Run(line, Out);
		return Out.ToString().Substring(from);
	}

	protected static GameObject Find(string name) { return Commands.Find(name, false); }
	protected static int Count(string name) { return Engine.SceneObjects.Count(o => o.name == name && o.activeInHierarchy); }
	protected static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	protected static Animator Anim(string name) { return Find(name).GetComponent<Animator>(); }
	protected static string Scene { get { return Engine.SceneName; } }
}
