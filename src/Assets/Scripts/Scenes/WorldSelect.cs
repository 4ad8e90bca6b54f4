using UnityEngine;

public class WorldSelect : MonoBehaviour {
	public int WorldNumber;
	public bool JustSelected { get; set; }

	Animator anim;

	void Awake () {
		anim = GetComponent<Animator>();
	}

	void OnMouseDown() {
		JustSelected = true;
	}

	public void Select() {
		anim.SetBool("Selected", true);
	}

	public void Deselect() {
		anim.SetBool("Selected", false);
	}
}
