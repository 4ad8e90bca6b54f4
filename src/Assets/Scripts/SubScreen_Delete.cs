/*
 * Drives a delete-confirmation panel. Buttons are polled each frame and dispatched by name; the
 * DeleteYes and DeleteNo methods set MyStatus, which outside code reads. A fresh horizontal press
 * toggles the highlight between the first two buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubScreen_Delete : MonoBehaviour {
	
	public enum Status {
		Wait,
		Delete,
		NoDelete
	}
	
	public GameObject[] Buttons;
	
	private List<Collider_Button> buttons;
	
	private string targetScene;
	
	/// <summary>
	/// Stays Wait until DeleteYes or DeleteNo is invoked by a button.
	/// </summary>
	private Status myStatus = Status.Wait;
	
	public Status MyStatus { get { return myStatus; } }
	
	public GameObject YesParticles;
	public GameObject NoParticles;
	

	/// <summary>
	/// -1 means nothing is highlighted yet, so the first horizontal press highlights button 0.
	/// </summary>
	private int activeButton = -1;
	private float xAxisPrev;
	private float xAxisCurr;
	private float yAxisPrev;
	private float yAxisCurr;
	private bool xJustPressed;
	private bool yJustPressed;
	
	// Use this for initialization
	void Awake () {
		
		buttons = new List<Collider_Button>();
		for (int i = 0; i < Buttons.Length; i++) {
			buttons.Add(Buttons[i].GetComponent<Collider_Button>());
		}
		
		// Pausing at start keeps the particles from playing until the Start methods below play
		// them.
		YesParticles.particleSystem.Pause();
		NoParticles.particleSystem.Pause();
		
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < buttons.Count; i++) {
			if (buttons[i].Chosen) {
				targetScene = buttons[i].MyTarget;
				if (buttons[i].MyTargetType == Collider_Button.TargetType.Scene) {
					Invoke("ChangeScene", 0.4f);
					return;
				}
				if (buttons[i].MyTargetType == Collider_Button.TargetType.Function) {
					Invoke(buttons[i].MyTarget, 0);
					buttons[i].Unchoose();
				}
			}
			if (buttons[i].Entered) {
				buttons[i].Entered = false;
				Invoke(buttons[i].OnEnterFunction, 0);
			}
			if (buttons[i].Exited) {
				buttons[i].Exited = false;
				Invoke(buttons[i].OnExitFunction, 0);
			}
		}
		UpdateAxis();
		
		// A press in either direction flips the highlight; this needs at least two buttons.
		if (xJustPressed) {
			if (activeButton == 0) {
				activeButton = 1;
				buttons[0].GetExited();
				buttons[1].GetEntered();
			} else {
				activeButton = 0;
				buttons[0].GetEntered();
				buttons[1].GetExited();
			}
		}
		
	}
	
	/// <summary>
	/// Press detection: a flag is true only on the frame an axis leaves zero, so holding a
	/// direction moves the highlight once.
	/// </summary>
	private void UpdateAxis() {
		xJustPressed = false;
		yJustPressed = false;
		
		xAxisPrev = xAxisCurr;
		xAxisCurr = Input.GetAxisRaw("Horizontal");
		
		if (xAxisCurr != 0 && xAxisPrev == 0) {
			xJustPressed = true;
		}
		
		yAxisPrev = yAxisCurr;
		yAxisCurr = Input.GetAxisRaw("Vertical");
		
		if (yAxisCurr != 0 && yAxisPrev == 0) {
			yJustPressed = true;
		}
	}
	
	public void Destroy() {
		Destroy(gameObject);
	}
	
	private void DeleteYes() {
		myStatus = Status.Delete;
	}
	
	private void DeleteNo() {
		myStatus = Status.NoDelete;
	}

	private void StartYesParticles() {
		YesParticles.particleSystem.Play();
	}
	
	private void StopYesParticles() {
		YesParticles.particleSystem.Stop();
	}
	
	private void StartNoParticles() {
		NoParticles.particleSystem.Play();
	}
	
	private void StopNoParticles() {
		NoParticles.particleSystem.Stop();
	}
}
