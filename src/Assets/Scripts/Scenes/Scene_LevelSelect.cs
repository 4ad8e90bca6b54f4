/*
 * Runs the level-select screen: a row of world tabs, a row of level buttons for the current world,
 * score badges, lock overlays, and back, gallery and demon buttons. Start reads progress from
 * SaveManager to place locks, pick the starting world and choose which spirit art to keep. Update
 * polls button flags and the JustSelected flags of the world and level buttons. When the world
 * changes, it rebuilds the level row through SetWorldAndLevel. Keyboard movement in
 * UpdateKeyMovement works by setting those same JustSelected flags, so key input and clicks share
 * one path, which is picked up on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Scene_LevelSelect : MonoBehaviour {
	public GameObject[] Buttons;
	public GameObject[] Worlds;
	public GameObject[] Levels;
	public GameObject WorldArt;
	public GameObject[] LevelTexts;
	public GameObject[] LevelScores;
	public GameObject[] WorldScores;
	public GameObject LevelScore;
	public GameObject WorldLock;
	public GameObject LevelLock;
	public GameObject BackButton;
	public GameObject GalleryButton;
	public GameObject[] Spirits;
	public GameObject GreatSpirit;
	public GameObject SmashDemonObj;
	public GameObject NewGalleryArt;
	
	List<WorldSelect> worlds;
	List<WorldSelect> levels;
	List<TextMesh> levelTexts;
	List<Collider_Button> buttons;
	List<Animator> levelScores;
	List<Animator> worldScores;
	WorldArtChange worldArt;
	
	string targetScene;
	/// <summary>
	/// Indexed by world 0 to 5; true marks a locked world that cannot be picked.
	/// </summary>
	bool[] worldLocks = new bool[6];
	/// <summary>
	/// Indexed by level 0 to 4 of the current world, and rebuilt by SetWorldAndLevel.
	/// </summary>
	bool[] levelLocks = new bool[5];
	/// <summary>
	/// Pooled lock icons; each is either parked off screen or placed under a locked level's label.
	/// </summary>
	GameObject[] myLevelLocks = new GameObject[6];

	/// <summary>
	/// worldOffset positions on the top row: -2 is the back button, -1 the gallery button, 0 to 5
	/// the world tabs and 6 the demon button. levelOffset indexes the level row.
	/// </summary>
	int worldOffset, levelOffset;
	ScoreDisplayer scoreDisplayer;

	Animator backButtonAnimator;
	Collider_Button backButtonCollider;

	Animator galleryButtonAnimator;
	Collider_Button galleryButtonCollider;
	
	Animator demonButtonAnimator;
	Collider_Button demonButtonCollider;

	/// <summary>
	/// Set when keys move onto the gallery button, so that Update deselects every world tab.
	/// </summary>
	bool justEnteredBackButton;
	bool finishedInit;
	bool demonAvailable;

	/// <summary>
	/// True while keys move along the world tabs, false while they are on the level row.
	/// </summary>
	bool onTopRow = true;

	// Use this for initialization
	void Start () {
		if(SaveManager.AllLevelsFinished() == true) {
			demonAvailable = true;
		}
		else {
			SmashDemonObj.SetActive(false);
		}
		Global.Level = 1;

		//Current world indicated by worldOffset, as in, the world offset by one currently.
		//We are getting the current world from the levels that have been completed.
		if(Global.World == -1) {
			for(int i = 0; i < 6; i++) {
				if(SaveManager.WorldIsLocked(i+1) == false) {
					Debug.Log("World " + i + " is unlocked.");
					Global.World = i + 1;
				}
			}
		}

		worldOffset = Global.World - 1;
		// If no world was found, Global.World stays -1 and the offset is clamped to the first
		// world.
		if(worldOffset < 0) {
			worldOffset = 0;
		}

		worlds = new List<WorldSelect>();
		for(int i = 0; i < Worlds.Length; i++) {
			worlds.Add(Worlds[i].GetComponent<WorldSelect>());
			// A locked world gets a lock overlay at its position and is skipped by clicks and key
			// moves.
			if(SaveManager.WorldIsLocked(i+1)) {
				GameObject worldLock = (GameObject)Instantiate(WorldLock);
				worldLock.transform.position = worlds[i].transform.position;
				worldLocks[i] = true;
			}
		}

		levels = new List<WorldSelect>();
		for(int i = 0; i < Levels.Length; i++) {
			levels.Add(Levels[i].GetComponent<WorldSelect>());
		}
		worldArt = WorldArt.GetComponent<WorldArtChange>();

		levelTexts = new List<TextMesh>();
		for(int i = 0; i < LevelTexts.Length; i++) {
			levelTexts.Add(LevelTexts[i].GetComponent<TextMesh>());
		}

		int firstButton = 0;
		// Desktop builds drop the first three buttons and leave them out of `buttons`.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			firstButton = 3;
			Buttons[0].SetActive(false);
			Buttons[1].SetActive(false);
			Buttons[2].SetActive(false);
			Destroy(Buttons[0]);
			Destroy(Buttons[1]);
			Destroy(Buttons[2]);
		}

		buttons = new List<Collider_Button>();
		for(int i = firstButton; i < Buttons.Length; i++) {
			buttons.Add(Buttons[i].GetComponent<Collider_Button>());
		}

		levelScores = new List<Animator>();
		for(int i = 0; i < LevelScores.Length; i++) {
			levelScores.Add(LevelScores[i].GetComponent<Animator>());
		}

		bool allPerfects = true;
		// A world's badge mode is the lowest level score in that world. Only when every world
		// scores 3 is the great spirit kept in place of the regular spirits.
		for(int i = 0; i < WorldScores.Length; i++) {
			int score = GetWorldScore(i+1);
			if(score != 3) {
				allPerfects = false;
			}
			WorldScores[i].GetComponent<Animator>().SetInteger("Mode",score);
		}

		//Prepare Great Cognate
		if(allPerfects == true) {
			for(int i = 0; i < Spirits.Length; i++) {
				Destroy(Spirits[i]);
			}
		}
		else {
			Destroy(GreatSpirit);
		}

		scoreDisplayer = LevelScore.GetComponent<ScoreDisplayer>();
		scoreDisplayer.Vanish();

		// Lock icons start off screen; SetWorldAndLevel moves the needed ones into place.
		for(int i = 0; i < myLevelLocks.Length; i++) {
			myLevelLocks[i] = (GameObject)Instantiate(LevelLock);
			myLevelLocks[i].transform.position = new Vector3(-100,-100);
		}

		backButtonAnimator = BackButton.GetComponent<Animator>();
		backButtonCollider = BackButton.GetComponent<Collider_Button>();

		galleryButtonAnimator = GalleryButton.GetComponent<Animator>();
		galleryButtonCollider = GalleryButton.GetComponent<Collider_Button>();

		demonButtonAnimator = SmashDemonObj.GetComponent<Animator>();
		demonButtonCollider = SmashDemonObj.GetComponent<Collider_Button>();

		SaveManager.CheckSeenArt();
		if(SaveManager.HasUnseenArt() == false) {
			Debug.Log("There is no unseen art");
			NewGalleryArt.SetActive(false);
		}
		else {
			Debug.Log("There is unseen art!");
		}

		// Called before finishedInit is set, so the first world-art update receives false.
		SetWorldAndLevel();
		finishedInit = true;
	}
	
	// Update is called once per frame
	void Update () {
		//Handle buttons being pressed and entered.
		for(int i = 0; i < buttons.Count; i++) {
			// A scene target loads after 0.4 s; a function target runs the named method once and
			// is unchosen. Exits are not polled on this screen.
			if(buttons[i].Chosen == true) {
				targetScene = buttons[i].MyTarget;
				if(buttons[i].MyTargetType == Collider_Button.TargetType.Scene) {
					Invoke("ChangeScene", 0.4f);
					return;
				}
				else if(buttons[i].MyTargetType == Collider_Button.TargetType.Function) {
					Invoke(buttons[i].MyTarget, 0);
					buttons[i].Unchoose();
				}
			}
			if(buttons[i].Entered) {
				Debug.Log("Time to call the update function!");
				buttons[i].Entered = false;
				Invoke(buttons[i].OnEnterFunction, 0);
			}
		}

		if(justEnteredBackButton) {
			ClearWorldAndLevel();
		}

		//Handle a new world being clicked on.
		int newWorld = -1;
		for(int i = 0; i < worlds.Count; i++) {
			// Clicks on locked worlds are ignored; newWorld takes the clicked tab's WorldNumber.
			if(worlds[i].JustSelected && !worldLocks[i]) {
				worlds[i].JustSelected = false;
				newWorld = worlds[i].WorldNumber;
			}
		}
		if(newWorld != -1) {
			Global.World = newWorld;
			SetWorldAndLevel();
			scoreDisplayer.Vanish();
		}

		//Handle a new level being clicked on.
		newWorld = -1;
		for(int i = 0; i < levels.Count; i++) {
			if(levels[i].JustSelected && !levelLocks[i]) {
				levels[i].JustSelected = false;
				newWorld = levels[i].WorldNumber;
				ShowScore(i+1);
			}
		}
		if(newWorld != -1) {
			for(int i = 0; i < levels.Count; i++) {
				if(levels[i].WorldNumber == newWorld) {
					levels[i].Select();
				}
				else {
					levels[i].Deselect();
				}
			}
		}

		// Runs last, so the JustSelected flags it sets are handled on the next frame.
		UpdateKeyMovement();
	}

	void UpdateAxis() {
		justPressedX = false;
		justPressedY = false;

		xAxisPrev = xAxisCurr;
		xAxisCurr = Input.GetAxisRaw("Horizontal");
		// A press counts only on the frame an axis leaves zero, so holding a direction moves once.
		if(xAxisCurr != 0 && xAxisPrev == 0) {
			justPressedX = true;
		}
		
		yAxisPrev = yAxisCurr;
		yAxisCurr = Input.GetAxisRaw("Vertical");
		if(yAxisCurr != 0 && yAxisPrev == 0) {
			justPressedY = true;
		}
	}

	float xAxisPrev,xAxisCurr;
	float yAxisPrev,yAxisCurr;
	bool justPressedX = false;
	bool justPressedY = false;


	void UpdateKeyMovement() {
		// Activate on a world tab drops to the first level; on the level row it launches the
		// highlighted level if that level is unlocked.
		if(Input.GetButtonDown("Activate")) {
			if(onTopRow) {
				if(worldOffset >= 0 && worldOffset < worlds.Count) {
					onTopRow = false;
					levelOffset = 0;
					levels[levelOffset].JustSelected = true;
				}
			}
			else {
				LaunchLevel(levelOffset + 1);
			}
		}

		UpdateAxis();
		if(justPressedX) {
			//Clear all Buttons
			galleryButtonAnimator.SetBool("Selected",false);
			galleryButtonCollider.GetExited();
			backButtonAnimator.SetBool("Selected",false);
			backButtonCollider.GetExited();
			demonButtonAnimator.SetBool("Selected",false);
			demonButtonCollider.GetExited();

			if(xAxisCurr > 0) {
				if(onTopRow) {
					Debug.Log("I'm on the top row: " + worldOffset);
					// Already on the demon button, so moving right keeps it highlighted.
					if(worldOffset == 6) {
						demonButtonAnimator.SetBool("Selected",true);
						demonButtonCollider.GetEntered();
						return;
					}
					else if(worldOffset == -2) {
						Debug.Log("1");
						worldOffset++;
						galleryButtonAnimator.SetBool("Selected",true);
						galleryButtonCollider.GetEntered();
					}
					else if(worldOffset < worlds.Count-1 && !worldLocks[worldOffset+1]) {
						Debug.Log("2");
						worldOffset++;
						worlds[worldOffset].JustSelected = true;
					}
					else if(worldOffset == worlds.Count-1 || worldLocks[worldOffset+1]) {
						Debug.Log("3");
						if(demonAvailable) {
							Debug.Log("4");
							worlds[5].Deselect();
							demonButtonAnimator.SetBool("Selected",true);
							demonButtonCollider.GetEntered();
							worldOffset++;
						}
						else {
							Debug.Log("5");
							onTopRow = false;
							levelOffset = 0;
							levels[0].JustSelected = true;
						}
					}
				}
				else if(levelOffset < levels.Count-1 && !levelLocks[levelOffset + 1]) {
					levelOffset++;
					levels[levelOffset].JustSelected = true;
				}
				else if(levelOffset == levels.Count-1 && worldOffset < worlds.Count-1 && !worldLocks[worldOffset + 1]) {
					levelOffset = 0;
					worldOffset++;
					worlds[worldOffset].JustSelected = true;
					levels[levelOffset].JustSelected = true;
				}
			}
			else if(xAxisCurr < 0) {
				if(onTopRow) {
					// Moving left stops at the back button (-2). Reaching the gallery also flags
					// the world tabs for clearing.
					if(worldOffset > -2) {
						worldOffset--;
						if(worldOffset > -1) {
							worlds[worldOffset].JustSelected = true;
						}
						else if(worldOffset == -1) {
							justEnteredBackButton = true;
							galleryButtonAnimator.SetBool("Selected",true);
							galleryButtonCollider.GetEntered();
						}
						else {
							backButtonAnimator.SetBool("Selected",true);
							backButtonCollider.GetEntered();
						}
					}
				}
				else if(levelOffset == 0) {
					// Left from the first level goes up to the first world's tab, or to the fifth
					// level of the previous world. Example: world offset 2 at level 0 becomes
					// world offset 1 at level offset 4.
					if(worldOffset == 0) {
						onTopRow = true;
						worlds[worldOffset].JustSelected = true;
					}
					else {
						worldOffset--;
						levelOffset = 4;
						worlds[worldOffset].JustSelected = true;
						levels[levelOffset].JustSelected = true;
					}
				}
				else {
					levelOffset--;
					levels[levelOffset].JustSelected = true;
				}
			}
		}
		if(justPressedY) {
			// Vertical presses toggle rows only when a world tab, not a side button, is
			// highlighted; moving down always lands on the first level.
			if(worldOffset >= 0 && worldOffset < worlds.Count) {
				onTopRow = !onTopRow;
				if(onTopRow) {
					worlds[worldOffset].JustSelected = true;
				}
				else {
					levelOffset = 0;
					levels[levelOffset].JustSelected = true;
				}
			}
		}
	}

	//Reset World Bar, in case we've been hovering over the back button.
	void ClearWorldAndLevel() {
		justEnteredBackButton = false;
		for(int i = 0; i < worlds.Count; i++) {
			worlds[i].Deselect();
		}
	}

	//Handle level and world selection
	void SetWorldAndLevel() {
		// Holds each level's score so the following level can check whether to lock.
		int[] scores = new int[6];
		//Reset World Buttons
		for(int i = 0; i < worlds.Count; i++) {
			if(worlds[i].WorldNumber == Global.World) {
				worlds[i].Select();
			}
			else {
				worlds[i].Deselect();
			}
		}

		//Deselect all Levels
		for(int i = 0; i < levels.Count; i++) {
			levels[i].Deselect();
		}

		//Set Level Texts
		for(int i = 0; i < levelTexts.Count; i++) {
			// Labels read world-level; for example, world 2 gives 2-1, 2-2 and so on.
			levelTexts[i].text = Global.World.ToString() + "-" + (i+1).ToString();
		}

		//Set Level Scores
		for(int i = 0; i < levelScores.Count; i++) {
			int score = GetLevelScore(i+1);
			scores[i] = score;
			levelScores[i].SetInteger("Mode", score);
			// Each level starts unlocked with its icon parked off screen. A level is locked when
			// the level before it scores 0, so the first level is never locked. Example: scores 2,
			// 0, 0 lock the third level and later levels, but not the second.
			levelLocks[i] = false;
			myLevelLocks[i].transform.position = new Vector3(100,100,0);
			if(i > 0 && scores[i-1] == 0) {
				levelLocks[i] = true;
				Vector3 newPos = levelTexts[i].transform.position;
				// The lock icon sits just below the level's label.
				newPos.y -= 0.04f;
				myLevelLocks[i].transform.position = newPos;
			}
		}

		worldArt.SetWorld(Global.World, finishedInit);
	}

	void ShowScore(int level) {
		scoreDisplayer.Appear(level);
		// Mode A compares against a separate best-score table, keyed by world-level such as "3-2".
		int myScore = SaveManager.GetScore(Global.World,level);
		int bestScore = Global.BestScores[Global.World + "-" + level];
		if(SaveManager.myMode == SaveManager.PuzzleMode.A) {
			bestScore = Global.BestScoresA[Global.World + "-" + level];
		}
		scoreDisplayer.SetScore(myScore, bestScore);
	}

	void ShowScore1() {
		// The hover handler ignores locked levels.
		if(levelLocks[0]) {
			return;
		}
		ShowScore(1);
	}

	void ShowScore2() {
		if(levelLocks[1]) {
			return;
		}
		ShowScore(2);
	}

	void ShowScore3() {
		if(levelLocks[2]) {
			return;
		}
		ShowScore(3);
	}

	void ShowScore4() {
		if(levelLocks[3]) {
			return;
		}
		ShowScore(4);
	}

	void ShowScore5() {
		if(levelLocks[4]) {
			return;
		}

		ShowScore(5);
	}

	int GetWorldScore(int world) {
		// Starts above every possible level score (0 to 3), so the result is the minimum over
		// levels 1 to 5.
		int score = 5;
		for(int i = 1; i < 6; i++) {
			int temp = GetLevelScore(i,world);
			if(temp < score) { score = temp; }
		}
		
		return score;
	}

	int GetLevelScore(int level) {
		return GetLevelScore(level, Global.World);
	}

	/// <summary>
	/// Maps a saved score to a badge mode: 0 stays 0, and SetWorldAndLevel locks the next level on
	/// it. -1 becomes 1, a score at or under the best score becomes 3, and anything higher becomes
	/// 2. Example: with a best of 10, a saved 10 gives 3 and a saved 12 gives 2.
	/// </summary>
	int GetLevelScore(int level, int world) {
		int myScore = SaveManager.GetScore(world,level);
		int bestScore = Global.BestScores[world + "-" + level];
		if(SaveManager.myMode == SaveManager.PuzzleMode.A) {
			bestScore = Global.BestScoresA[world + "-" + level];
		}
		if(myScore == 0) {
			return 0;
		}
		if(myScore == -1) {
			return 1;
		}
		if(myScore <= bestScore) {
			return 3;
		}
		return 2;
	}

	void Mute() {
		AudioListener_VolumeControl.Instance.MuteToggle();
	}

	void VolumeUp() {
		AudioListener_VolumeControl.Instance.ChangeMasterVolume(0.1f);
	}

	void VolumeDown() {
		AudioListener_VolumeControl.Instance.ChangeMasterVolume(-0.1f);
	}
	
	//Handle scene changes.
	void ChangeScene() {
		// Keeps the current SaveManager.myMode, unlike the intro screen's scene change.
		Global.ChangeScene(targetScene);
	}
		
	/// <summary>
	/// level is 1-based, while levelLocks is 0-based.
	/// </summary>
	bool LevelUnlocked(int level) {
		return !levelLocks[level - 1];
	}

	void LaunchLevel(int lvl) {
		// Locked levels do nothing; an unlocked level sets Global.Level and loads the Puzzle
		// scene.
		if(LevelUnlocked(lvl) == true) {
			Global.Level = lvl;
			Debug.Log("World: " + Global.World + ", Level: " + Global.Level);
			Global.ChangeScene("Puzzle");
		}
	}

	void LaunchLevel1() {
		LaunchLevel(1);
	}

	void LaunchLevel2() {
		LaunchLevel(2);
	}

	void LaunchLevel3() {
		LaunchLevel(3);
	}

	void LaunchLevel4() {
		LaunchLevel(4);
	}

	void LaunchLevel5() {
		LaunchLevel(5);
	}
}
