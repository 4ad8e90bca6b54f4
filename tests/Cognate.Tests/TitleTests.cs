/*
 * Tests cover the title flow: preloading on the startup scene, the MiniLoading step on every scene
 * change, save-slot percents, picking and deleting slots, language switching and its saved
 * preference, volume buttons, and Collider_Button rules. Run returns the output it prints,
 * including "scene: X" lines, which several tests compare. The loading test calls no Open, so it
 * watches the scene the game starts in.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : Play
{
	[Fact]
	public void LoadingPreloadsTheTexturesWithAPercentThenOpensIntro()
	{
		// Keeps the count of sprites already loaded so later checks measure only what preloading
		// adds.
		int before = LoadedObjects.MyLoadedSprites.Count;
		Run("frames 4");
		Assert.Equal("44%", Text("Percent"));
		Assert.Equal((before + 1).ToString(), Text("Loaded"));
		Sprite bar = Find("ProgressBar").GetComponent<SpriteRenderer>().sprite;
		// Checks a partly filled bar, between 1 and 63 wide.
		Assert.InRange(bar.rect.width, 1, 63);
		Run("frames 1");
		// Unity's overloaded == reports a destroyed sprite as null, so the check uses == and not a
		// plain null test.
		Assert.True(bar == null);
		string shown = Run("frames 7");
		Assert.Equal("Intro", Scene);
		Assert.Contains("scene: Intro", shown);
		// Preloading adds nine sprites, each 64 wide.
		Assert.Equal(9, LoadedObjects.MyLoadedSprites.Count - before);
		Assert.All(LoadedObjects.MyLoadedSprites.Skip(before), t => Assert.Equal(64, t.width));
	}

	[Fact]
	public void EverySceneChangePassesThroughMiniLoading()
	{
		Open("Intro");
		Global.ChangeScene("Gallery");
		// Removing carriage returns lets the expected two-line output match on any line-ending
		// style.
		Assert.Equal("scene: MiniLoading\nscene: Gallery\n", Run("frames 2").Replace("\r", ""));
	}

	[Fact]
	public void SlotsShowTheirPercentsAndTheMousePicksOne()
	{
		// The scores are written to save file 2 before the title scene builds its slot percents.
		SaveManager.SaveFile = 2;
		SaveManager.SetScore(1, 1, 6);
		SaveManager.SetScore(1, 2, 5);
		Run("frames 12");
		Assert.Equal("3%", Text("Save2/Level Percent"));
		Assert.Equal("1%", Text("Save2/Perfect Percent"));
		Assert.Equal("0%", Text("Save1/Level Percent"));
		// A non-Normal mode shows that picking a slot resets myMode to Normal.
		SaveManager.myMode = SaveManager.PuzzleMode.A;
		Assert.Contains("scene: MiniLoading\nscene: ModeSelect", Run("click Save2\nwait 0.5").Replace("\r", ""));
		Assert.Equal(2, SaveManager.SaveFile);
		Assert.Equal(SaveManager.PuzzleMode.Normal, SaveManager.myMode);
	}

	[Fact]
	public void KeysPickASlot()
	{
		Open("Intro");
		// Two rightward axis steps, each given frames to take effect, leave Save2 highlighted.
		Run("axis Horizontal 1\nframes 2\naxis Horizontal 1\nframes 2");
		Assert.True(Anim("Save2").GetBool("Awake"));
		Assert.False(Anim("Save1").GetBool("Awake"));
		Run("press Activate\nwait 0.5");
		Assert.Equal("ModeSelect", Scene);
		Assert.Equal(2, SaveManager.SaveFile);
	}

	[Fact]
	public void DeleteYesClearsTheSlotAndNoKeepsIt()
	{
		// The first score goes to slot 1 before SaveFile moves to 2, so both slots have progress.
		SaveManager.SetScore(1, 1, 6);
		SaveManager.SaveFile = 2;
		SaveManager.SetScore(1, 1, 6);
		Open("Intro");
		Run("click Delete1\nframes 2\nclick No\nframes 3");
		Assert.Equal(0, Count("DeleteScreen(Clone)"));
		Assert.Equal("1%", Text("Save1/Level Percent"));
		Run("click Delete2\nframes 2\nhover Yes\nframes 2");
		Assert.True(Find("DeleteScreen(Clone)/YesParticles").GetComponent<ParticleSystem>().isPlaying);
		// A slot click while the delete dialog is open does not leave Intro.
		Run("click Save3\nframes 1");
		Assert.Equal("Intro", Scene);
		Run("click Yes\nframes 3");
		Assert.Equal("0%", Text("Save2/Level Percent"));
		Assert.Equal("0%", Text("Save2/Perfect Percent"));
		Assert.Equal("1%", Text("Save1/Level Percent"));
		// GetScore reads the current SaveFile, which is 2, the slot just cleared.
		Assert.Equal(0, SaveManager.GetScore(1, 1));
		Run("click Save1\nwait 0.5");
		Assert.Equal("ModeSelect", Scene);
	}

	[Fact]
	public void ALanguageButtonRendersTheTextsInItAndIsKept()
	{
		Open("Intro");
		// A text object made outside the scene shows that a language change reaches any
		// TextMesh_StringFromLanguage.
		GameObject other = new GameObject("Other");
		other.AddComponent<TextMesh>().font = Resources.Load<Font>("honokamarugo");
		other.AddComponent<TextMesh_StringFromLanguage>().key = "intro_choose";
		Run("click Japanese\nframes 2");
		Assert.Equal("セーブを選んでください", Text("Title"));
		Assert.Equal("セーブを選んでください", Text("Other"));
		Assert.Equal("GL-AntiquePlus", Find("Title").GetComponent<TextMesh>().font.name);
		Assert.Equal("削除", Text("Delete1"));
		// Reads the prefs file under XDG_CONFIG_HOME to confirm the chosen language was saved.
		string prefs = File.ReadAllText(Path.Combine(System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "Cognate", "playerprefs"));
		Assert.Contains("Language_LastLanguage\tJapanese", prefs);
		Open("Intro");
		Assert.Equal("セーブを選んでください", Text("Title"));
		Run("click Spanish\nframes 2");
		Assert.Equal("Elige una partida", Text("Title"));
		Assert.Equal("FiraSans-Medium", Find("Title").GetComponent<TextMesh>().font.name);
	}

	[Fact]
	public void MuteAndVolumeButtonsChangeTheListenersVolume()
	{
		Open("Intro");
		Run("click VolumeDown\nframes 2");
		// Compares to 3 decimal places because the float volume after a step down is not exact.
		Assert.Equal(0.9f, AudioListener.volume, 3);
		Run("click Mute\nframes 2");
		Assert.Equal(0f, AudioListener.volume);
		Run("click Mute\nframes 2");
		Assert.Equal(0.9f, AudioListener.volume, 3);
		// Two steps up from 0.9 end at exactly 1, so the volume does not pass 1.
		Run("click VolumeUp\nframes 2\nclick VolumeUp\nframes 2");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void ButtonsHonourIgnoreInputEnterOnceAndOpenWebPages()
	{
		Open("Intro");
		Collider_Button button = Find("English").GetComponent<Collider_Button>();
		button.GetEntered();
		button.Entered = false;
		// After Entered is cleared, a second GetEntered does not set it again, so entry is
		// reported once.
		button.GetEntered();
		Assert.False(button.Entered);
		button.IgnoreInput = true;
		Run("click English\nframes 1");
		Assert.False(button.Chosen);
		button.IgnoreInput = false;
		// A Web target prints "open:" with its URL to the console and does not set Chosen.
		button.targetType = Collider_Button.TargetType.Web;
		button.Target = "http://localhost/cognate";
		Assert.Contains("open: http://localhost/cognate", ConsoleOut(() => Run("click Japanese\nclick English\nframes 1")));
		Assert.False(button.Chosen);
	}

	/// <summary>
	/// Swaps Console.Out for a StringWriter while act runs, restoring the old writer in finally
	/// even if act throws, and returns what was written.
	/// </summary>
	static string ConsoleOut(System.Action act)
	{
		TextWriter old = System.Console.Out;
		StringWriter sw = new StringWriter();
		System.Console.SetOut(sw);
		try { act(); }
		finally { System.Console.SetOut(old); }
		return sw.ToString();
	}
}
