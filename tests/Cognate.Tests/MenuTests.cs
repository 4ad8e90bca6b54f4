/*
 * Drives the mode select, cutscene and level select scenes with clicks, hovers, keys and waits,
 * starting each case from the fresh save Play gives. StoreTestSwitches decides whether buying hard
 * mode fails as unpaid, goes through, or cannot reach the store. Checks read scene names, texts,
 * animator values and SaveManager state.
 */
using UnityEngine;
using UnityEngine.PSM.Internal;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void NormalOpensTheFirstCutsceneThenLevelSelect()
	{
		Open("ModeSelect");
		// A Normal click leads to Cutscene0 within 0.6 s. About 6.2 s later the cutscene hands
		// over to LevelSelect with the mode still Normal.
		Run("click Normal\nwait 0.6");
		Assert.Equal("Cutscene0", Scene);
		Run("wait 6.2");
		Assert.Equal("LevelSelect", Scene);
		Assert.Equal(SaveManager.PuzzleMode.Normal, SaveManager.myMode);
	}

	[Fact]
	public void HardAgainstTheUnpaidStoreIsNotPurchased()
	{
		Open("ModeSelect");
		Run("wait 0.5\nclick Hard\nwait 1");
		Assert.Equal("Hard mode was not purchased.", Text("ErrorText"));
		Assert.Equal("Hard mode: sold in the store", Text("HardText"));
		Assert.Equal("ModeSelect", Scene);
		// PuzzleMode.A is the mode a Hard click opens once bought. An unpaid store leaves it
		// unbought and keeps myMode Normal.
		Assert.False(SaveManager.ModePurchased(SaveManager.PuzzleMode.A));
		Assert.Equal(SaveManager.PuzzleMode.Normal, SaveManager.myMode);
	}

	[Fact]
	public void APaidPurchaseOpensHardMode()
	{
		StoreTestSwitches.PurchaseGoesThrough = true;
		Open("ModeSelect");
		Run("wait 0.5\nclick Hard\nframes 3");
		Assert.Equal("Hard mode purchased!", Text("ErrorText"));
		Assert.Equal("Hard mode is yours", Text("HardText"));
		// After the purchase, a second Hard click starts Cutscene0 in mode A.
		Run("click Hard\nframes 3");
		Assert.Equal("Cutscene0", Scene);
		Assert.Equal(SaveManager.PuzzleMode.A, SaveManager.myMode);
	}

	[Fact]
	public void AnUnreachableStoreShowsAConnectionErrorAndKeepsHardLocked()
	{
		StoreTestSwitches.StoreUnreachable = true;
		Open("ModeSelect");
		Run("wait 0.5\nclick Hard\nwait 1");
		Assert.Equal("Could not reach the store.", Text("ErrorText"));
		Assert.Equal("ModeSelect", Scene);
	}

	[Fact]
	public void CutscenesGoOnAtAKeyOrWhenTheirTimesRunOut()
	{
		Open("Cutscene3");
		Assert.Equal("Planet03", Find("Planet").GetComponent<SpriteRenderer>().sprite.name);
		// After 1.3 s the planet sprite has changed from Planet03 to Planet04.
		Run("wait 1.3");
		Assert.Equal("Planet04", Find("Planet").GetComponent<SpriteRenderer>().sprite.name);
		// Each Space moves the story on: the first sets Scene to 1, and the second leaves for
		// LevelSelect.
		Run("key Space\nframes 1");
		Assert.Equal(1, Anim("Story").GetInteger("Scene"));
		Run("key Space\nframes 3");
		Assert.Equal("LevelSelect", Scene);
		Open("Cutscene0");
		Run("wait 2");
		Assert.Equal(3, Count("CutsceneDemon(Clone)"));
		Assert.Equal(6, Count("DemonOrb(Clone)"));
		Run("wait 4.1");
		Assert.Equal("LevelSelect", Scene);
	}

	[Fact]
	public void AFreshSaveOpensOnlyTheFirstWorldAndLevel()
	{
		Open("LevelSelect");
		Assert.Equal(5, Count("WorldLock(Clone)"));
		Assert.Equal("1-2", Text("Level2"));
		Assert.False(Find("SmashDemons").activeInHierarchy);
		// Clicks on the locked Level2 and World2 change nothing: the scene stays, and world 1's
		// first level still reads "1-1".
		Run("click Level2\nwait 0.5\nclick World2\nframes 2");
		Assert.Equal("LevelSelect", Scene);
		Assert.Equal("1-1", Text("Level1"));
		Run("click Level1\nwait 0.3");
		Assert.Equal("Puzzle", Scene);
		Assert.Equal(1, Global.Level);
	}

	[Fact]
	public void WorldsAndLevelsOpenAsTheOnesBeforeGetAScore()
	{
		// A score on 1-5 opens world 2, and the skip recorded on 2-1 lets 2-2 be played. One lock
		// fewer remains, and the scene opens on world 2.
		SaveManager.SetScore(1, 5, 20);
		SaveManager.SetScore(2, 1, -1);
		Open("LevelSelect");
		Assert.Equal(4, Count("WorldLock(Clone)"));
		Assert.Equal("2-1", Text("Level1"));
		Assert.Equal(2, Global.World);
		Run("click World1\nframes 2");
		Assert.Equal("1-1", Text("Level1"));
		Assert.Equal("Planet01", Find("WorldArt").GetComponent<SpriteRenderer>().sprite.name);
		Run("click World2\nframes 2\nclick Level2\nwait 0.3");
		Assert.Equal("Puzzle", Scene);
		Assert.Equal(2, Global.Level);
	}

	[Fact]
	public void HoveringALevelShowsItsScoreCard()
	{
		SaveManager.SetScore(1, 1, 7);
		SaveManager.SetScore(1, 2, -1);
		Open("LevelSelect");
		Run("hover Level1\nframes 2");
		Assert.Equal("Your moves: 7", Text("LevelScore/Score"));
		Assert.Equal("Optimum: 6", Text("LevelScore/Optimum"));
		// The card state is expected to be "ScoreCard - 1" for level 1.
		Assert.Equal("ScoreCard - 1", Anim("LevelScore").PlayedState);
		Run("hover Level2\nframes 2");
		Assert.Equal("Skipped", Text("LevelScore/Score"));
		Run("hover Level3\nframes 2");
		Assert.Equal("No score yet", Text("LevelScore/Score"));
		// Mode A keeps its own scores and optimums, so level 1 shows no score and optimum 3.
		SaveManager.myMode = SaveManager.PuzzleMode.A;
		Open("LevelSelect");
		Run("hover Level1\nframes 2");
		Assert.Equal("No score yet", Text("LevelScore/Score"));
		Assert.Equal("Optimum: 3", Text("LevelScore/Optimum"));
	}

	[Fact]
	public void KeysMoveAlongTheLevelsAndActivateLaunchesOne()
	{
		SaveManager.SetScore(1, 1, 7);
		Open("LevelSelect");
		Run("press Activate\nframes 2\naxis Horizontal 1\nframes 2");
		Assert.True(Anim("Level2").GetBool("Selected"));
		Assert.False(Anim("Level1").GetBool("Selected"));
		// A second step right stays on Level2, since only 1-1 has a score.
		Run("axis Horizontal 1\nframes 2");
		Assert.True(Anim("Level2").GetBool("Selected"));
		Run("press Activate\nwait 0.3");
		Assert.Equal("Puzzle", Scene);
		Assert.Equal(2, Global.Level);
	}

	[Fact]
	public void TheGalleryMarkShowsWhileOpenArtIsUnseenAndSmashOnceEveryLevelHasAScore()
	{
		Open("LevelSelect");
		Assert.True(Find("NewGalleryArt").activeInHierarchy);
		SaveManager.MarkArtAsSeen(0);
		SaveManager.MarkArtAsSeen(1);
		SaveManager.SetScore(6, 5, 30);
		Open("LevelSelect");
		Assert.False(Find("NewGalleryArt").activeInHierarchy);
		Assert.True(Find("SmashDemons").activeInHierarchy);
		Run("click SmashDemons\nwait 0.5");
		Assert.Equal("Smash", Scene);
	}

	[Fact]
	public void MedalsTheGreatCognateAndTheSavesCounts()
	{
		SaveManager.SetScore(1, 1, 6);
		SaveManager.SetScore(1, 2, 5);
		SaveManager.SetScore(1, 3, -1);
		Open("LevelSelect");
		// Levels 1 to 5 are expected to read medal modes 3, 2, 1, 0, 0 for scores 6, 5, a skip and
		// none.
		Assert.Equal(new[] { 3, 2, 1, 0, 0 }, System.Array.ConvertAll(new[] { 1, 2, 3, 4, 5 }, l => Anim("Medal" + l).GetInteger("Mode")));
		Assert.Equal(0, Anim("WorldMedal1").GetInteger("Mode"));
		Assert.NotNull(Find("LightSpirit"));
		Assert.Equal(2, SaveManager.GetCheckCount());
		Assert.Equal(1, SaveManager.GetStarCount());

		foreach (var best in Global.BestScores)
			SaveManager.SetScore(best.Key[0] - '0', best.Key[2] - '0', best.Key == "2-2" ? 99 : best.Value);
		Open("LevelSelect");
		Assert.Equal(2, Anim("WorldMedal2").GetInteger("Mode"));
		Assert.Equal(3, Anim("WorldMedal1").GetInteger("Mode"));
		Assert.Equal(0, Count("GreatSpirit"));
		// GreatSpirit appears, replacing LightSpirit, only once 2-2 also has score 4.
		SaveManager.SetScore(2, 2, 4);
		Open("LevelSelect");
		Assert.Equal(1, Count("GreatSpirit"));
		Assert.Equal(0, Count("LightSpirit"));
		Assert.Equal(50, SaveManager.CalculateLevelPercent());
		Assert.Equal(50, SaveManager.CalculatePerfectPercent());
		Assert.Equal(SaveManager.PuzzleMode.Normal, SaveManager.myMode);
		Assert.Equal(30, SaveManager.GetStarCount());
		Assert.Equal(30, SaveManager.GetCheckCount());
	}
}
