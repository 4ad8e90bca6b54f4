/*
 * Tests drive the Smash minigame through Play's scripted commands (frames, tap, click, press,
 * wait), first tuning the open screen's demon prefab and spawn timers so spawns, orbs and speeds
 * are predictable. Screen, Prefab and Movement resolve through Find on the live scene, so each
 * test calls Open("Smash") before changing them. Until advances one frame at a time while waiting
 * for a state, and Orbs fixes orb odds and scale.
 */
using UnityEngine;
using Xunit;

public class SmashTests : Play
{
	static Screen_Smashing Screen { get { return Find("Smash").GetComponent<Screen_Smashing>(); } }
	static SmashDemon Prefab { get { return Screen.smashDemon.GetComponent<SmashDemon>(); } }
	static Transform_MoveFromPointToPoint Movement { get { return Screen.smashDemon.GetComponent<Transform_MoveFromPointToPoint>(); } }

	/// <summary>
	/// Steps up to 3000 frames and stops early once done holds, then checks done again so that a
	/// timeout fails the test.
	/// </summary>
	void Until(System.Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++)
			Run("frames 1");
		Assert.True(done());
	}

	/// <summary>Sets the odds of four orbs (no two-orb demons), and a scale of 1 for every demon.</summary>
	void Orbs(float fourOrbs)
	{
		// Setting min and max to the same value makes the random scale always come out as 1.
		Screen.smashDemon.GetComponent<Transform_RandomizeScale>().MinScale = Screen.smashDemon.GetComponent<Transform_RandomizeScale>().MaxScale = 1;
		Prefab.Power.min4Odds = Prefab.Power.max4Odds = fourOrbs;
		// Equal min and max odds pin the chance; with two-orb odds at 0, Orbs(1) gives the four
		// orbs asserted later.
		Prefab.Power.min2Odds = Prefab.Power.max2Odds = 0;
	}

	[Fact]
	public void DemonsSpawnCrossAndCostALife()
	{
		Open("Smash");
		Until(() => Count("SmashDemon(Clone)") == 1);
		Assert.Equal("1", Text("Spawns"));
		Vector3 start = Find("SmashDemon(Clone)").transform.position;
		Run("frames 3");
		Assert.NotEqual(start, Find("SmashDemon(Clone)").transform.position);
		Until(() => Anim("Life3").GetInteger("dead") == 1);
		Assert.Equal(-1, Anim("Life2").GetInteger("dead"));
	}

	[Fact]
	public void ATapTakesTheOrbsFirstThenBeatsTheDemon()
	{
		Open("Smash");
		Orbs(1);
		// A spawn time of 100 keeps a single demon on screen while it is tapped.
		Screen.MinSpawnTime = Screen.MaxSpawnTime = 100;
		Until(() => Count("SmashDemon(Clone)") == 1);
		Run("frames 1");
		Assert.Equal(4, Count("DemonOrb(Clone)"));
		// Each tap removes two orbs, taking the count from 4 to 2 to 0; only the third tap starts
		// Dying.
		Run("tap SmashDemon(Clone)\nframes 1");
		Assert.Equal(2, Count("DemonOrb(Clone)"));
		Run("tap SmashDemon(Clone)\nframes 1");
		Assert.Equal(0, Count("DemonOrb(Clone)"));
		Assert.False(Anim("SmashDemon(Clone)").GetBool("Dying"));
		Run("tap SmashDemon(Clone)\nframes 1");
		Assert.True(Anim("SmashDemon(Clone)").GetBool("Dying"));
		Run("wait 2");
		Assert.True(int.Parse(Text("Score")) > 0);
		Assert.Equal(0, Count("SmashDemon(Clone)"));
	}

	[Fact]
	public void AtNoLivesTheScoreIsRankedWithItsMessagesThenAgainOrQuit()
	{
		Open("Smash");
		Orbs(0);
		// Fast demons arriving every half second use up the lives quickly, which brings on the
		// game-over screen.
		Movement.UnitsPerSecMin = Movement.UnitsPerSecMax = 10;
		Screen.MinSpawnTime = Screen.MaxSpawnTime = 0.5f;
		Until(() => Count("SmashDemon(Clone)") == 1);
		Run("frames 1\ntap SmashDemon(Clone)");
		Until(() => Text("FinalHighScore") != "");
		int score = int.Parse(Text("FinalHighScore"));
		Assert.True(score >= 500);
		Assert.Equal(score, SaveManager.GetSmashHighScores()[0]);
		Assert.Equal(score.ToString(), Text("High1"));
		Assert.Equal("", Text("High2"));
		Assert.Equal("New high score!", Text("NewHighScore"));
		Assert.Equal("You unlocked new art!", Text("PointsToUnlockArt"));
		Assert.Equal("Demon Smasher", Text("UnlockedArt"));
		string spawns = Text("Spawns");
		// An unchanged Spawns count after two seconds shows that spawning stops at game over.
		Run("wait 2");
		Assert.Equal(spawns, Text("Spawns"));

		Run("click Again\nframes 2");
		Assert.Equal("0", Text("Score"));
		Until(() => Text("Spawns") == "1");
		Until(() => Text("PointsToUnlockArt") != "You unlocked new art!");
		// With a new score of 0, the unlock message asks for the full 3000 points.
		Assert.Equal((3000 - 0) + " more points to unlock art", Text("PointsToUnlockArt"));
		Assert.Equal(score, SaveManager.GetSmashHighScores()[0]);
		// The second run scored nothing, so the second high-score entry stays 0.
		Assert.Equal(0, SaveManager.GetSmashHighScores()[1]);
		Run("press Reset\nframes 2");
		Until(() => Text("Spawns") == "1");
		Run("click Quit\nwait 0.5");
		Assert.Equal("LevelSelect", Scene);
	}

	[Fact]
	public void AfterThirtySpawnsAnEnergyBombBeatsEveryDemonWithABoostAndTheNextWaitsLonger()
	{
		Open("Smash");
		Orbs(0);
		Movement.UnitsPerSecMin = Movement.UnitsPerSecMax = 1;
		Movement.SpawnSpeedMod = 1e9f;
		// Spawning every 0.05 s reaches the 30 spawns that bring the first energy bomb.
		Screen.MinSpawnTime = Screen.MaxSpawnTime = 0.05f;
		Until(() => Count("EnergyBomb(Clone)") == 1);
		Assert.Equal("30", Text("Spawns"));
		Run("wait 0.8");
		int demons = Count("SmashDemon(Clone)"), used = int.Parse(Text("Spawns"));
		Run("click EnergyBomb(Clone)\nframes 1");
		Assert.Equal(0, Count("EnergyBomb(Clone)"));
		Assert.Equal(demons, System.Linq.Enumerable.Count(Find("Demons").GetComponentsInChildren<SmashDemon>(), d => d.GetComponent<Animator>().GetBool("Dying")));
		Until(() => Count("EnergyBomb(Clone)") == 1);
		// The next bomb needs 32 more spawns than the count when the first was used.
		Assert.Equal(used + 32, int.Parse(Text("Spawns")));
		Run("wait 2");
		// The per-demon value uses integer division, for example used 40 gives 1 + 40/25 = 2, then
		// (int)(5 * 2 * 1.5) = 15, so 6 demons score 90.
		Assert.Equal((demons * (int)(5 * (1 + used / 25) * 1.5f)).ToString(), Text("Score"));
	}
}
