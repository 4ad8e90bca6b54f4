using UnityEngine;

public class ScoreDisplayer : MonoBehaviour
{
	private TextMesh_StringFromLanguage optimum;
	private TextMesh_StringFromLanguage score;
	private Animator anim;
	// Use this for initialization
	void Start()
	{
		score = transform.Find("Score").GetComponent<TextMesh_StringFromLanguage>();
		optimum = transform.Find("Optimum").GetComponent<TextMesh_StringFromLanguage>();
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetScore(int mine, int opt)
	{
		if (mine == -1) {
			score.ChangeKey ("ls_skipped");
		}
		else if (mine == 0) {
			score.ChangeKey("ls_no_score");
		}
		else {
			score.ChangeKey("ls_score");
			score.SetVariable(mine.ToString());
		}
		optimum.ChangeKey("ls_optimum");
		optimum.SetVariable(opt.ToString());
	}

	public void Vanish()
	{
		anim.Play("ScoreCard - Vanish");
	}
	public void Appear(int level)
	{
		anim.Play("ScoreCard - "+level);
	}

	public void AppearAnim(){
		anim.Play("ScoreCard - Appear");
	}
}
