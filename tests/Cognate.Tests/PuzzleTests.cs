/*
 * Plays boards in the Puzzle scene and checks spirit positions, move counts, deaths and saved
 * scores. Board writes a level file for world 9 under Resources beside the test binary, with
 * target 9 on the last line, then opens Puzzle on it. Moves turns letters into axis commands.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PSM.Internal;
using Xunit;

public class PuzzleTests : Play
{
	/// <summary>
	/// A static counter gives every Board call in the process a new level, 9-1, 9-2 and so on, so
	/// no file or level number is reused.
	/// </summary>
	static int custom;

	/// <summary>Plays a board of the test's own, written as world 9's next level (rows of tokens split by spaces).</summary>
	void Board(params string[] rows)
	{
		Global.World = 9;
		Global.Level = ++custom;
		// Spaces become tabs, and the target follows the rows. Board("L F", "D .") writes
		// "L\tF\nD\t.\n9".
		File.WriteAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "9-" + custom + ".txt"),
			string.Join("\n", rows).Replace(' ', '\t') + "\n9");
		Open("Puzzle");
	}

	/// <summary>Moves by the arrow keys, a letter a move (R, L, U, D), waiting for each move to end.</summary>
	void Moves(string moves)
	{
		foreach (char m in moves)
			Run((m == 'R' || m == 'L' ? "axis Horizontal " : "axis Vertical ") + (m == 'R' || m == 'U' ? "1" : "-1") + "\nframes 9");
	}

	static Vector3 Light { get { return Find("LightSpirit(Clone)").transform.position; } }
	static Vector3 Dark { get { return Find("DarkSpirit(Clone)").transform.position; } }

	[Fact]
	public void LevelOneLoadsWithItsNameTargetAndTutorial()
	{
		Open("LevelSelect");
		Run("click Level1\nwait 0.3");
		Assert.Equal("1-1", Text("LevelName"));
		Assert.Equal("6", Text("TargetScore"));
		Assert.Equal("0", Text("CurrScore"));
		Assert.StartsWith("Move both spirits with the arrow keys.\n", Text("Tutorial(Clone)"));
		Assert.Equal(20, Count("Dot(Clone)"));
		Assert.Equal(1, Count("Demon(Clone)"));
	}

	[Fact]
	public void KeysSwipesAndArrowButtonsMoveBothSpiritsOneSquare()
	{
		Board(". . . .", ". L . .", ". D . .", ". . . .");
		Vector3 light = Light, dark = Dark;
		Moves("R");
		Assert.Equal(light + new Vector3(1, 0), Light);
		Assert.Equal(dark + new Vector3(1, 0), Dark);
		// A swipe moves by its larger offset: -200 10 moves left and 0 150 moves up. After R,
		// left, up, Down and Left, the count is 5.
		Run("swipe -200 10\nframes 9");
		Assert.Equal(light, Light);
		Run("swipe 0 150\nframes 9");
		Assert.Equal(light + new Vector3(0, 1), Light);
		Run("click Down\nframes 9\nclick Left\nframes 9");
		Assert.Equal(light + new Vector3(-1, 0), Light);
		Assert.Equal(dark + new Vector3(-1, 0), Dark);
		Assert.Equal("5", Text("CurrScore"));
	}

	[Fact]
	public void FreeEnergyAddsAnOrbToTheLightSpirit()
	{
		Board("L F .", "D . .");
		Assert.Single(Find("LightSpirit(Clone)").GetComponentsInChildren<OrbitOrb>());
		Moves("R");
		Run("wait 0.5");
		Assert.Equal(2, Find("LightSpirit(Clone)").GetComponentsInChildren<OrbitOrb>().Length);
		Assert.Equal(0, Count("FreeEnergy(Clone)"));
	}

	[Fact]
	public void BeatingTheLastDemonSavesTheMovesAndGoesOn()
	{
		Open("LevelSelect");
		Run("click Level1\nwait 0.3");
		// Six moves match 1-1's target. After 1.1 s, 6 is saved and 1-2 is loaded. Finishing level
		// 5 leads to Cutscene1 and world 2.
		Moves("RRRUUU");
		Run("wait 1.1");
		Assert.Equal(6, SaveManager.GetScore(1, 1));
		Assert.Equal("1-2", Text("LevelName"));
		Global.Level = 5;
		Open("Puzzle");
		Moves("UUURLLLLD");
		Run("wait 1.2");
		Assert.Equal(9, SaveManager.GetScore(1, 5));
		Assert.Equal("Cutscene1", Scene);
		Assert.Equal(2, Global.World);
	}

	[Fact]
	public void UndoTakesBackAMoveWithTheTilesAndEnergy()
	{
		Board("L F E2 .", "D . . .", ". . . E1");
		Vector3 start = Light;
		Moves("RR");
		// After two steps right, the light has taken the free energy and the E2 demon is dying.
		Assert.Equal(2, Count("SpiritOrb(Clone)") - 1);
		Assert.True(Find("Demon(Clone)").GetComponent<TileItem>().Dying);
		Run("press Undo\nframes 9");
		Assert.Equal("1", Text("CurrScore"));
		// One Undo takes the count back to 1 and revives the dying demon.
		Assert.Equal(2, Engine.SceneObjects.Count(o => o.name == "Demon(Clone)" && !o.GetComponent<TileItem>().Dying));
		Run("press Undo\nframes 9\nwait 1");
		Assert.Equal(start, Light);
		Assert.Equal(1, Count("FreeEnergy(Clone)"));
		Assert.Equal(1, Count("SpiritOrb(Clone)") - 1);
		Assert.Equal("0", Text("CurrScore"));
	}

	[Fact]
	public void ResetPutsTheLevelBack()
	{
		Board("L F . E1", "D . . .");
		Vector3 start = Light;
		Moves("RR");
		Run("click Reset\nwait 0.5");
		Assert.Equal("0", Text("CurrScore"));
		Assert.Equal(start, Light);
		Assert.Equal(1, Count("FreeEnergy(Clone)"));
	}

	[Fact]
	public void SkipWaitsForItsTimerThenRecordsASkip()
	{
		Open("LevelSelect");
		// The first Skip starts a 60-second timer. Only after it runs out does a second Skip
		// record -1 and load 1-2.
		Run("click Level1\nwait 0.3\npress Skip\nframes 2");
		Assert.Equal("1-1", Text("LevelName"));
		Assert.Equal("60", Text("SkipTimerText"));
		Run("wait 60");
		Assert.True(Anim("SkipLevelText").GetBool("Visible"));
		Run("press Skip\nframes 2");
		Assert.Equal(-1, SaveManager.GetScore(1, 1));
		Assert.Equal("1-2", Text("LevelName"));
	}

	[Fact]
	public void HardModeLoadsTheALevels()
	{
		StoreTestSwitches.PurchaseGoesThrough = true;
		Open("ModeSelect");
		// Two Hard clicks buy hard mode and enter it. Hard mode's scores stay apart from Normal
		// ones, which still read 0.
		Run("wait 0.5\nclick Hard\nframes 3\nclick Hard\nframes 3");
		Open("LevelSelect");
		Run("click Level1\nwait 0.3");
		Assert.Equal("E-1-1", Text("LevelName"));
		Assert.Equal("3", Text("TargetScore"));
		Moves("RUR");
		Run("wait 1.1");
		Assert.Equal(3, SaveManager.GetScore(1, 1));
		SaveManager.myMode = SaveManager.PuzzleMode.Normal;
		Assert.Equal(0, SaveManager.GetScore(1, 1));
	}

	[Fact]
	public void WhichSquareKillsWhom()
	{
		// Each Board opens a new level, so every case below starts fresh. The light that walks
		// onto E2 dies and, after 1.1 s, is back at its start.
		Board("L E2 .", "D . .");
		Vector3 start = Light;
		Moves("R");
		Assert.True(Anim("LightSpirit(Clone)").GetBool("Dying"));
		Run("wait 1.1");
		Assert.False(Anim("LightSpirit(Clone)").GetBool("Dying"));
		Assert.Equal(start, Light);

		Board("L E1", "D F");
		Moves("R");
		Assert.True(Find("Demon(Clone)").GetComponent<TileItem>().Dying);
		Board("L .", "D E1");
		Moves("R");
		Assert.True(Anim("DarkSpirit(Clone)").GetBool("Dying"));
		Assert.False(Anim("LightSpirit(Clone)").GetBool("Dying"));
		Board("L V", "D .");
		Moves("R");
		Assert.True(Anim("LightSpirit(Clone)").GetBool("Dying"));
		Board("L . E1", "D . .");
		Moves("U");
		Assert.True(Anim("LightSpirit(Clone)").GetBool("Dying"));
		Board("L E2 .", "D F E1");
		Moves("R");
		Assert.True(Find("Demon(Clone)").GetComponent<TileItem>().Dying);
		Assert.False(Anim("LightSpirit(Clone)").GetBool("Dying"));
	}

	[Fact]
	public void TheDarkSpiritSlidesOnThroughVoids()
	{
		// The dark spirit slides over two voids, three squares in all. When the voids run to the
		// board's edge, it dies instead.
		Board(". L . . . E1", "D V V . . .");
		Vector3 dark = Dark;
		Moves("R");
		Assert.Equal(dark + new Vector3(3, 0), Dark);
		Assert.False(Anim("DarkSpirit(Clone)").GetBool("Dying"));
		Board("L . . E1", ". D V V");
		Moves("R");
		Assert.True(Anim("DarkSpirit(Clone)").GetBool("Dying"));
	}

	[Fact]
	public void TheMoveCounterStopsAt99()
	{
		// Fifty R-L pairs make 100 moves, but the counter shows 99.
		Board("L . E1", "D . .");
		for (int i = 0; i < 50; i++)
			Moves("RL");
		Assert.Equal("99", Text("CurrScore"));
	}
}
