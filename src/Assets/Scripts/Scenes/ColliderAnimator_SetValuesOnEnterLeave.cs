/*
 * On mouse enter and exit, or when called directly, sets the named Animator integer to EnterValue
 * or LeaveValue, unless IgnoreInput is set.
 */
using UnityEngine;

public class ColliderAnimator_SetValuesOnEnterLeave : MonoBehaviour {
	public string VarName;
	public int EnterValue;
	public int LeaveValue;

	public bool IgnoreInput { get; set; }

	void OnMouseEnter() {
		GetEntered();
	}

	void OnMouseExit() {
		GetExited();
	}

	public void GetEntered() {
		if(IgnoreInput) {
			return;
		}
		GetComponent<Animator>().SetInteger(VarName, EnterValue);
	}

	public void GetExited() {
		if(IgnoreInput) {
			return;
		}
		GetComponent<Animator>().SetInteger(VarName, LeaveValue);
	}
}
