/*
 * Shows a score or text on its TextMesh and sets the Animator integer "mode" to play enter and
 * leave transitions after a delay. The text and anim references are fetched in Start, so the
 * setters need Start to have run first.
 */
using UnityEngine;

public class HighScore : MonoBehaviour {

	private TextMesh text;
	private Animator anim;
	private string animName = "mode";

	enum AnimKeys {Ignore = -1, Enter = 1, Leave = 2};



	// Use this for initialization
	void Start () 
	{
		text = GetComponent<TextMesh>();
		anim = GetComponent<Animator>();
	}

	public void SetScore(int score)
	{
		text.text = score.ToString();
	}

	public void SetText(string text)
	{
		this.text.text = text;
	}

	public void MakeStringVanish(string s)
	{
		// Clears the text only while it still equals s, leaving any newer text in place.
		if (text.text.Equals(s))
			text.text = string.Empty;
	}

	public void EnterAfter(float seconds)
	{
		Invoke("Enter", seconds);
	}

	public void LeaveAfter(float seconds)
	{
		Invoke("Leave", seconds);
	}

	private void Enter()
	{
		anim.SetInteger(animName, (int)AnimKeys.Enter);
		Invoke("FixAnimation", 0.07f);
	}

	private void Leave()
	{
		anim.SetInteger(animName, (int)AnimKeys.Leave);
		Invoke("FixAnimation", 0.05f);
	}

	/// <summary>
	/// Each transition value is held only briefly, 0.07 s for enter and 0.05 s for leave, before
	/// returning to -1, so the animator sees a pulse rather than a lasting state.
	/// </summary>
	private void FixAnimation()
	{
		anim.SetInteger(animName, (int)AnimKeys.Ignore);
	}
}
