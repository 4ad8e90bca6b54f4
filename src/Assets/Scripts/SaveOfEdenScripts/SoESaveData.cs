/*
 * Stores best level scores in 60 slots, index (world-1)*5+level-1 plus 30 for hard mode; world 2,
 * level 3, hard is slot 37.
 */
using UnityEngine;

public class SoESaveData {
	public static SoESaveData instance;

	public int[] levelScores = new int[60];
	public int[] highScores = new int[10];

	public void SetLevelScore(int world, int level, bool hardMode, int score) {
		int index = (world -1) * 5 + level -1;
		if (hardMode) {
			index += 30;
		}
		// Lower scores win, and a stored value of 0 or less counts as empty.
		if (levelScores[index] <= 0) {
			levelScores[index] = score;
		} else if (levelScores[index] > score) {
			levelScores[index] = score;
		}
	}
	
	public int GetLevelScore(int world, int level, bool hardMode) {
		int index = (world -1) * 5 + level -1;
		if (hardMode) {
			index += 30;
		}
		return levelScores[index];
	}
}
