/*
 * Static game state: the current world and level, save data, two tables of per-level target scores
 * keyed as "world-level", and a two-step scene change that passes through the MiniLoading scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Global
{
	public static int World = -1;
	public static int Level = 1;

	public static SoESaveData SaveData;
	
	public static Dictionary<string, int> BestScores = new Dictionary<string, int>
	{
		{"1-1", 6}, {"1-2", 4}, {"1-3", 4}, {"1-4", 8}, {"1-5", 9},
		{"2-1", 4}, {"2-2", 4}, {"2-3", 7}, {"2-4", 11}, {"2-5", 10},
		{"3-1", 6}, {"3-2", 8}, {"3-3", 8}, {"3-4", 13}, {"3-5", 12},
		{"4-1", 8}, {"4-2", 12}, {"4-3", 6}, {"4-4", 17}, {"4-5", 29},
		{"5-1", 6}, {"5-2", 8}, {"5-3", 9}, {"5-4", 23}, {"5-5", 18},
		{"6-1", 7}, {"6-2", 11}, {"6-3", 8}, {"6-4", 7}, {"6-5", 18},
	};


	public static Dictionary<string, int> BestScoresA = new Dictionary<string, int>
	{
		{"1-1", 3}, {"1-2", 8}, {"1-3", 5}, {"1-4", 7}, {"1-5", 9},
		{"2-1", 7}, {"2-2", 8}, {"2-3", 8}, {"2-4", 11}, {"2-5", 34},
		{"3-1", 14}, {"3-2", 13}, {"3-3", 19}, {"3-4", 30}, {"3-5", 27},
		{"4-1", 11}, {"4-2", 13}, {"4-3", 15}, {"4-4", 16}, {"4-5", 30},
		{"5-1", 37}, {"5-2", 33}, {"5-3", 21}, {"5-4", 29}, {"5-5", 10},
		{"6-1", 26}, {"6-2", 21}, {"6-3", 29}, {"6-4", 23}, {"6-5", 48},
	};

	/// <summary>
	/// Holds the destination between ChangeScene and ChangeFromMiniScene, so ChangeScene must run
	/// first or there is no target to load.
	/// </summary>
	private static string targetScene;

	public static void ChangeScene(string target)
	{
		Debug.Log("Changing Scene to " + target);
		targetScene = target;
		Application.LoadLevel("MiniLoading");
	}

	/// <summary>
	/// Loads the scene stored by the last ChangeScene call; calling it again loads that same scene
	/// again.
	/// </summary>
	public static void ChangeFromMiniScene()
	{
		Debug.Log("Changing from mini to " + targetScene);
		Application.LoadLevel(targetScene);
	}

}
