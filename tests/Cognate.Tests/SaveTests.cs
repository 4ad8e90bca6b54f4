/*
 * Checks SaveManager's score, lock and smash-table rules, the level files, and SoESaveData's score
 * array. A typed script is fed to Program.Main to see that quitting writes PlayerPrefs to the file
 * under Play's XDG_CONFIG_HOME folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : Play
{
	[Fact]
	public void AScoreKeepsTheFewestMovesAndASkipNeverReplacesARealOne()
	{
		// A skip (-1) is kept only when there is no score. Lower moves replace higher ones: 9
		// stays over 12 and -1, and 7 replaces 9.
		SaveManager.SetScore(1, 1, -1);
		Assert.Equal(-1, SaveManager.GetScore(1, 1));
		SaveManager.SetScore(1, 1, 9);
		SaveManager.SetScore(1, 1, 12);
		SaveManager.SetScore(1, 1, -1);
		Assert.Equal(9, SaveManager.GetScore(1, 1));
		SaveManager.SetScore(1, 1, 7);
		Assert.Equal(7, PlayerPrefs.GetInt("1-1-1"));
		SaveManager.myMode = SaveManager.PuzzleMode.A;
		Assert.Equal(0, SaveManager.GetScore(1, 1));
	}

	[Fact]
	public void AWorldIsLockedUntilLevelFiveBeforeItHasAScore()
	{
		Assert.False(SaveManager.WorldIsLocked(1));
		Assert.True(SaveManager.WorldIsLocked(2));
		// Only a score on 1-5, even a skip, opens world 2. Save file 2 keeps its own scores.
		SaveManager.SetScore(1, 4, 8);
		Assert.True(SaveManager.WorldIsLocked(2));
		SaveManager.SetScore(1, 5, -1);
		Assert.False(SaveManager.WorldIsLocked(2));
		Assert.True(SaveManager.WorldIsLocked(3));
		SaveManager.SaveFile = 2;
		Assert.True(SaveManager.WorldIsLocked(2));
	}

	[Fact]
	public void HighScoresRankShiftDownAndKeepZeroOut()
	{
		// AddHighSmashScore returns the rank taken. Zero returns 10 and writes no key. A new 200
		// takes rank 1 ahead of the earlier 200.
		Assert.Equal(10, SaveManager.AddHighSmashScore(0));
		Assert.False(PlayerPrefs.HasKey("1High0"));
		Assert.Equal(0, SaveManager.AddHighSmashScore(100));
		Assert.Equal(0, SaveManager.AddHighSmashScore(300));
		Assert.Equal(1, SaveManager.AddHighSmashScore(200));
		Assert.Equal(1, SaveManager.AddHighSmashScore(200));
		Assert.Equal(new[] { 300, 200, 200, 100, 0 }, SaveManager.GetSmashHighScores().Take(5));
		foreach (int s in new[] { 90, 80, 70, 60, 50, 40 })
			SaveManager.AddHighSmashScore(s);
		// After six more scores, the ten slots hold 300 down to 40, so 10 gets rank 10 and does
		// not enter.
		Assert.Equal(10, SaveManager.AddHighSmashScore(10));
		Assert.Equal(40, SaveManager.GetSmashHighScores()[9]);
		Assert.Equal(300, SaveManager.GetHighDemonScore());
	}

	[Fact]
	public void EveryLevelFileLoadsWithItsSpiritsADemonAndItsTarget()
	{
		foreach (string prefix in new[] { "", "A-" })
			foreach (var best in prefix == "" ? Global.BestScores : Global.BestScoresA)
			{
				// Each file is rows of tab-separated tokens. The last line is the target, which
				// must equal the best score.
				string[] lines = ((TextAsset)Resources.Load(prefix + best.Key)).text.Split('\n');
				string[][] rows = lines.Take(lines.Length - 1).Select(l => l.Split('\t')).ToArray();
				string[] tokens = rows.SelectMany(r => r).ToArray();
				Assert.All(rows, r => Assert.Equal(rows[0].Length, r.Length));
				Assert.Single(tokens, "L");
				Assert.Single(tokens, "D");
				Assert.Contains(tokens, t => t.StartsWith("E"));
				Assert.All(tokens, t => Assert.Matches("^(L|D|F|V|E[1-5]|\\.)$", t));
				Assert.Equal(best.Value, int.Parse(lines[lines.Length - 1]));
			}
	}

	[Fact]
	public void SoESaveDataKeepsEachLevelsBestWithHardModeThirtyOn()
	{
		SoESaveData data = new SoESaveData();
		data.SetLevelScore(2, 3, false, -1);
		data.SetLevelScore(2, 3, false, 12);
		data.SetLevelScore(2, 3, false, 15);
		data.SetLevelScore(2, 3, true, 20);
		data.SetLevelScore(2, 3, true, 18);
		// The index is (world-1)*5 + (level-1), plus 30 for hard: 2-3 gives 7, or 37 in hard. Each
		// slot keeps the fewest moves and ignores the skip.
		Assert.Equal(12, data.levelScores[7]);
		Assert.Equal(18, data.levelScores[37]);
		Assert.Equal(12, data.GetLevelScore(2, 3, false));
		Assert.Equal(18, data.GetLevelScore(2, 3, true));
	}

	[Fact]
	public void QuittingThePlayerWritesTheSeenPicturesToTheFile()
	{
		TextReader input = System.Console.In;
		// "frames 99999999999" overflows int.Parse. The error is reported and the script continues
		// to quit, so PlayerPrefs.Save still runs.
		System.Console.SetIn(new StringReader("frames 12\nclick Save1\nwait 1\nclick Normal\nwait 7\nclick Gallery\nwait 1\nclick Down\nwait 2\nframes 99999999999\nquit"));
		try { Program.Main(); }
		finally { System.Console.SetIn(input); }
		string file = Path.Combine(System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "Cognate", "playerprefs");
		Assert.Contains("1-Gallery-1\t1", File.ReadAllLines(file));
	}
}
