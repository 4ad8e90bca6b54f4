/*
 * Makes a collider act as a button for mouse clicks or, while hovered, for the Activate input.
 * Selecting a Scene or Function target only raises Chosen, which callers read and clear with
 * Unchoose, while a Web target opens MyTarget in a browser. Hover changes raise Entered and Exited
 * only when a matching function name is set.
 */
using UnityEngine;

public class Collider_Button : MonoBehaviour {
    public enum TargetType {
        Scene,
        Web,
        Function
    }

    public string Target;
    public TargetType targetType;
    public string Target2;
    public TargetType targetType2;
    public AudioClip buttonSound;

    public string OnEnterFunction;
    public string OnExitFunction;

    public bool PressOnly;
    private bool enlarged;
    private bool isEntered;
    private bool chosen;
    public bool Entered { get; set; }
    public bool Exited { get; set; }
    public bool IsEntered {
        get {
            return isEntered;
        }
    }
    public bool Chosen {
        get {
            return chosen;
        }
    }
    /// <summary>
    /// Makes MyTarget and MyTargetType return the secondary pair.
    /// </summary>
    public bool UseSecondary { get; set; }
    public bool IgnoreInput { get; set; }

    public string MyTarget {
        get {
            if (UseSecondary) {
                return Target2;
            }else {
                return Target;
            }
        }
    }

    public TargetType MyTargetType {
        get {
            if (UseSecondary) {
                return targetType2;
            }else {
                return targetType;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        // PressOnly disables only the Activate path; mouse clicks still select.
        if (PressOnly) {
            return;
        }

        if (isEntered && Input.GetButtonDown("Activate")) {
            SelectThisButton();
        }
	}

    void OnMouseDown() {
        if (IgnoreInput) {
            return;
        }
        // Marks a press that began on this collider; mouse-up selects only when it is set.
        enlarged = true;
        if (buttonSound != null) {
            audio.PlayOneShot(buttonSound);
        }
    }

    void OnMouseUpAsButton() {
        if (IgnoreInput) {
            return;
        }

        if (enlarged) {
            SelectThisButton();
            enlarged = false;
        }
    }

    void OnMouseExit() {
        GetExited();
    }

    public void GetExited() {
        // The isEntered check makes repeated exits a no-op, so Exited is raised once per hover.
        if (IgnoreInput || !isEntered) {
            return;
        }

        if (OnExitFunction != null && OnExitFunction.Length > 0) {
            Exited = true;
        }

        // Leaving cancels a pending press, so releasing off the button selects nothing.
        if (enlarged) {
            enlarged = false;
        }
        isEntered = false;
    }

    void OnMouseEnter() {
        GetEntered();
    }
    public void GetEntered() {
        if (IgnoreInput || isEntered) {
            return;
        }

        if (OnEnterFunction != null && OnEnterFunction.Length > 0) {
            Entered = true;
        }
        isEntered = true;
    }

    void SelectThisButton() {
        // IgnoreInput blocks every selection path, including the Activate check in Update.
        if (IgnoreInput) {
            return;
        }
        Debug.Log("This button, " + name + " is being selected!");

        switch (MyTargetType) {
            case TargetType.Scene:
                chosen = true;
                break;
            case TargetType.Function:
                chosen = true;
                break;
            // A Web selection does not set Chosen; the URL opens at once.
            case TargetType.Web:
                //Opens a web page
                Application.OpenURL(MyTarget);
                break;
        }

    }

    public void Unchoose() {
        chosen = false;
    }
}
