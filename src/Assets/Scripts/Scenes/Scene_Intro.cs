/*
 * Drives the title screen: three save-slot displays, delete buttons with a confirmation
 * sub-screen, language and volume buttons, and an idle animated spirit. Buttons and save displays
 * raise flags (Chosen, Entered, Exited, WasJustAwoken), and Update polls them each frame, running
 * the named method on this component by string through Invoke. Horizontal and vertical axes move a
 * highlight across a top row of save displays and a bottom row of delete buttons through
 * SetButtonFromControls. While the delete sub-screen is open, input is switched off on every
 * listed control and Update returns early until the sub-screen reports a choice.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Scene_Intro : MonoBehaviour {
	public GameObject[] Buttons;
	public GameObject[] DeleteButtons;
	public GameObject[] SaveSelects;
	public GameObject[] LanguageStrings;
	public GameObject DeleteScreen;
	public GameObject CheekySpirit;

	Animator cheeky;
	string targetScene;
	List<Collider_Button> buttons;
	List<SaveSelect> saveSelects;
	List<ColliderAnimator_SetValuesOnEnterLeave> deleteButtonAnims;

	/// <summary>
	/// Seconds until the next spirit animation; the first wait is 12 s, later ones are 5 to 8 s.
	/// </summary>
	float cheekyTimer = 12;
	int cheekyAnimCount = 4;
	/// <summary>
	/// Next Action value sent to the spirit animator, cycling from 1 up to cheekyAnimCount.
	/// </summary>
	int cheekyCount = 1;

	bool DeleteSceneActive;
	/// <summary>
	/// Index of the highlighted save display, or -1 before any has been chosen by click or key.
	/// </summary>
	int ActiveSaveSelect = -1;
	/// <summary>
	/// True while keys move along the save displays, false while they are on the delete buttons.
	/// </summary>
	bool controlsOnTopRow = true;
	SubScreen_Delete deleteScreen;
	
	// Use this for initialization
	void Start () {
		// Marks that no world is chosen; the level-select screen picks the highest unlocked world
		// when it sees -1.
		Global.World = -1;

		buttons = new List<Collider_Button>();
		deleteButtonAnims = new List<ColliderAnimator_SetValuesOnEnterLeave>();
		saveSelects = new List<SaveSelect>();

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

		for(int i = firstButton; i < Buttons.Length; i++) {
			buttons.Add(Buttons[i].GetComponent<Collider_Button>());
		}

		// Delete buttons are appended after the main buttons, and SetButtonFromControls counts on
		// that when it indexes from the end of `buttons`.
		for(int i = 0; i < DeleteButtons.Length; i++) {
			buttons.Add(DeleteButtons[i].GetComponent<Collider_Button>());
			deleteButtonAnims.Add(DeleteButtons[i].GetComponent<ColliderAnimator_SetValuesOnEnterLeave>());
		}

		for(int i = 0; i < SaveSelects.Length; i++) {
			saveSelects.Add(SaveSelects[i].GetComponent<SaveSelect>());
			// Slots are 1-based. The percent helpers set SaveManager.SaveFile as a side effect, so
			// after this loop it holds the last slot number.
			saveSelects[i].SetDetails(i+1, CalculateLevelPercent(i+1), CalculatePerfectPercent(i+1));
		}

		cheeky = CheekySpirit.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(DeleteSceneActive) {
			bool justResetFromDelete = false;
			// The save is deleted first, while SaveFile still holds the slot set by
			// ShowDeleteScreen; recomputing the percents afterwards overwrites SaveFile slot by
			// slot.
			if(deleteScreen.MyStatus == SubScreen_Delete.Status.Delete) {
				controlsOnTopRow = true;
				DeleteSceneActive = false;
				justResetFromDelete = true;
				SaveManager.DeleteSave();
				for(int i = 0; i < SaveSelects.Length; i++) {
					saveSelects[i].UpdatePercents(CalculateLevelPercent(i+1), CalculatePerfectPercent(i+1));
				}
				deleteScreen.Destroy();
			}
			else if(deleteScreen.MyStatus == SubScreen_Delete.Status.NoDelete){
				DeleteSceneActive = false;
				deleteScreen.Destroy();
			}

			// Either answer closes the sub-screen, so input is restored on every control.
			if(!DeleteSceneActive) {
				for(int i = 0; i < saveSelects.Count; i++) {
					saveSelects[i].IgnoreInput = false;
				}

				for(int i = 0; i < buttons.Count; i++) {
					buttons[i].IgnoreInput = false;
				}

				for(int i = 0; i < deleteButtonAnims.Count; i++) {
					deleteButtonAnims[i].IgnoreInput = false;
				}

				// The highlight is re-applied only after a deletion, which also moves the keys
				// back to the top row.
				if(justResetFromDelete) {
					SetButtonFromControls();
				}
			}
			
			else {
				// The sub-screen is still open, so buttons, keys and the spirit timer are skipped
				// this frame.
				return;
			}
		}	

		//Handle buttons being pressed, entered and exited.
		for(int i = 0; i < buttons.Count; i++) {
			if(buttons[i].Chosen == true) {
				targetScene = buttons[i].MyTarget;
				// A scene target waits 0.4 s before loading and stops the rest of this frame. A
				// function target runs the method named in MyTarget, then Unchoose clears Chosen
				// so it runs only once.
				if(buttons[i].MyTargetType == Collider_Button.TargetType.Scene) {
					Invoke("ChangeScene", 0.4f);
					return;
				}
				else if(buttons[i].MyTargetType == Collider_Button.TargetType.Function) {
					Invoke(buttons[i].MyTarget, 0);
					buttons[i].Unchoose();
				}
			}
			// Flags are cleared before invoking, so each enter or exit fires its named method
			// once.
			if(buttons[i].Entered) {
				buttons[i].Entered = false;
				Invoke(buttons[i].OnEnterFunction, 0);
			}
			if(buttons[i].Exited) {
				buttons[i].Exited = false;
				Invoke(buttons[i].OnExitFunction, 0);
			}
		}

		//Handle Save Displays being clicked
		bool justAwoke = false;
		for(int i = 0; i < saveSelects.Count; i++) {
			// If several displays wake in the same frame, the last one wins and all the others are
			// put to sleep.
			if(saveSelects[i].WasJustAwoken) {
				justAwoke = true;
				ActiveSaveSelect = i;
				saveSelects[i].WasJustAwoken = false;
				ActiveSaveSelect = i;
			}
		}
		if(justAwoke == true) {
			for(int i = 0; i < saveSelects.Count; i++) {
				if(i != ActiveSaveSelect) {
					saveSelects[i].Sleep();
				}
			}
		}

		UpdateAxis();
		if(justPressedX) {
			if(xAxisCurr > 0) {
				// Horizontal presses step the active save index within the bounds 0 and 2.
				ActiveSaveSelect = CG_Math.ChangeLoopingNumber(ActiveSaveSelect,true,0,2);
			}
			else if(xAxisCurr < 0) {
				ActiveSaveSelect = CG_Math.ChangeLoopingNumber(ActiveSaveSelect,false,0,2);
			}
		}
		if(justPressedY) {
			// The first vertical press only picks save 0; later presses switch between the save
			// row and the delete row.
			if(ActiveSaveSelect == -1) {
				ActiveSaveSelect = 0;
			}
			else {
				controlsOnTopRow = !controlsOnTopRow;
			}
		}
		if(justPressedX || justPressedY) {
			SetButtonFromControls();
		}

		//Cheeky Spirit Frame
		cheekyTimer -= Time.deltaTime;
		// Example: when the timer runs out with cheekyCount at 4, Action is set to 4 and the
		// counter wraps to 1. 0.1 s later FixCheeky sets Action to -2.
		if(cheekyTimer <= 0) {
			cheekyTimer = UnityEngine.Random.Range(5f,8f);
			cheeky.SetInteger("Action",cheekyCount);
			cheekyCount++;
			if(cheekyCount > cheekyAnimCount) {
				cheekyCount = 1;
			}
			Invoke("FixCheeky",0.1f);
		}
	}

	float xAxisPrev,xAxisCurr;
	float yAxisPrev,yAxisCurr;
	bool justPressedX = false;
	bool justPressedY = false;
	/// <summary>
	/// Edge detection: a press is reported only on the frame an axis leaves zero, so holding a
	/// direction moves the highlight once.
	/// </summary>
	void UpdateAxis() {
		justPressedX = false;
		justPressedY = false;

		xAxisPrev = xAxisCurr;
		xAxisCurr = Input.GetAxisRaw("Horizontal");
		if(xAxisCurr != 0 && xAxisPrev == 0) {
			justPressedX = true;
		}

		yAxisPrev = yAxisCurr;
		yAxisCurr = Input.GetAxisRaw("Vertical");
		if(yAxisCurr != 0 && yAxisPrev == 0) {
			justPressedY = true;
		}
	}

	void SetButtonFromControls() {
		Debug.Log("Setting Button From Controls()");
		//First we clear whatever is active.
		for(int i = 0; i < buttons.Count; i++) {
			// Clear every highlight before entering the one that matches the current row and
			// index.
			buttons[i].GetExited();
		}

		//Now we set the desired one to active, woohoo!
		if(controlsOnTopRow) {
			Debug.Log("Controls are on the top row");
			for(int i = 0; i < saveSelects.Count; i++) {
				if(i == ActiveSaveSelect) {
					saveSelects[i].Awaken();
				}
			}
			for(int i = 0; i < deleteButtonAnims.Count; i++) {
				deleteButtonAnims[i].GetExited();
			}
			// The top row checks the three entries that start nine from the end of `buttons`.
			// Example: with 12 entries, indices 3 to 5 are checked and index 3 + ActiveSaveSelect
			// is entered. With ActiveSaveSelect at -1, nothing is entered.
			for(int i = (buttons.Count-9); i < buttons.Count-6; i++) {
				int subi = i - (buttons.Count - 9);
				Debug.Log("Checking " + i + " against " + ActiveSaveSelect + ", subi is " + subi);
				if((i-(buttons.Count-9)) == ActiveSaveSelect) {
					Debug.Log("Button " + i + " is being entered! " + ActiveSaveSelect);
					buttons[i].GetEntered();
				}
			}
		}
		else {
			// The bottom row assumes at least three delete buttons; the matching one is entered
			// and the others are exited.
			for(int i = 0; i < 3; i++) {
				if(i == ActiveSaveSelect) {
					deleteButtonAnims[i].GetEntered();
				}
				else {
					deleteButtonAnims[i].GetExited();
				}
			}
			// The delete buttons' Collider_Button entries are the last three of `buttons`.
			for(int i = (buttons.Count-3); i < buttons.Count; i++) {
				if((i-(buttons.Count-3)) == ActiveSaveSelect) {
					buttons[i].GetEntered();
				}
			}
		}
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
		// Scene buttons start their target in Normal puzzle mode.
		SaveManager.myMode = SaveManager.PuzzleMode.Normal;
		Global.ChangeScene(targetScene);
	}

	void SetSave1() {
		SaveManager.myMode = SaveManager.PuzzleMode.Normal;
		SaveManager.SaveFile = 1;
		Debug.Log("Using Save " + SaveManager.SaveFile);
		Global.ChangeScene("ModeSelect");
	}

	void SetSave2() {
		SaveManager.myMode = SaveManager.PuzzleMode.Normal;
		SaveManager.SaveFile = 2;
		Debug.Log("Using Save " + SaveManager.SaveFile);
		Global.ChangeScene("ModeSelect");
	}

	void SetSave3() {
		SaveManager.myMode = SaveManager.PuzzleMode.Normal;
		SaveManager.SaveFile = 3;
		Debug.Log("Using Save " + SaveManager.SaveFile);
		Global.ChangeScene("ModeSelect");
	}

	void ActivateSave1() {
		Debug.Log("Activate Save 1 called");
		ActivateSave(0);
	}

	void ActivateSave2() {
		ActivateSave(1);
	}

	void ActivateSave3() {
		ActivateSave(2);
	}

	/// <summary>
	/// offset is 0-based, unlike the 1-based slot numbers used by SetSave and Delete.
	/// </summary>
	void ActivateSave(int offset) {
		for(int i = 0; i < saveSelects.Count; i++) {
			if(i == offset) {
				saveSelects[i].Awaken();
			}
			else {
				saveSelects[i].Sleep();
			}
		}
	}

	void FixCheeky() {
		cheeky.SetInteger("Action",-2);
	}

	//Functions for dealing with delete buttons.
	void Delete1() {
		ShowDeleteScreen(1);
	}

	void Delete2() {
		ShowDeleteScreen(2);
	}

	void Delete3() {
		ShowDeleteScreen(3);
	}

	void ShowDeleteScreen(int i) {
		cheeky.SetInteger("Action", -1);
		DeleteSceneActive = true;
		// The chosen slot is stored now, so SaveManager.DeleteSave in Update deletes this slot if
		// the player confirms.
		SaveManager.SaveFile = i;
		deleteScreen = ((GameObject)Instantiate(DeleteScreen)).GetComponent<SubScreen_Delete>();
		for(int j = 0; j < saveSelects.Count; j++) {
			saveSelects[j].IgnoreInput = true;
		}

		for(int j = 0; j < buttons.Count; j++) {
			buttons[j].IgnoreInput = true;
		}

		for(int j = 0; j < deleteButtonAnims.Count; j++) {
			deleteButtonAnims[j].IgnoreInput = true;
		}
	}

	/// <summary>
	/// Switches SaveManager.SaveFile to the given slot before asking for the percent, and leaves it
	/// there.
	/// </summary>
	int CalculateLevelPercent(int save) {
		SaveManager.SaveFile = save;
		return SaveManager.CalculateLevelPercent();
	}

	int CalculatePerfectPercent(int save) {
		SaveManager.SaveFile = save;
		return SaveManager.CalculatePerfectPercent();
	}

	//Functions for changing language
	void SetLanguageJapanese() {
		Language.SetLanguage("Japanese");
		ResetMyLanguageStrings();
	}

	void SetLanguageEnglish() {
		Language.SetLanguage("English");
		ResetMyLanguageStrings();
	}

	void SetLanguageSpanish() {
		Language.SetLanguage("Spanish");
		ResetMyLanguageStrings();
	}

	void ResetMyLanguageStrings() {
		for(int i = 0; i < LanguageStrings.Length; i++) {
			// Each listed object must carry TextMesh_StringFromLanguage; SetString refreshes its
			// text after the language changes.
			LanguageStrings[i].GetComponent<TextMesh_StringFromLanguage>().SetString();
		}
	}
}
