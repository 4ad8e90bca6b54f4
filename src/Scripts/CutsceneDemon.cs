using UnityEngine;
using System.Collections.Generic;
//This version spawns demons for the intro cutscene, keeps the orbs not owned by the current demon.
public class CutsceneDemon : MonoBehaviour {

	public GameObject DemonOrb;
	public int Power;
	private List<GameObject> myOrbs = new List<GameObject>();
	private Animator anim;

	void Start () 
	{
		if (anim != null)
			return;
		
		anim = GetComponent<Animator>();


		float initT = Random.Range(0f, Mathf.PI * 2);

		for (int i = 0; i < Power; i++)
		{
			GameObject go = (GameObject)Instantiate(DemonOrb);
			OrbitOrb oo = go.GetComponent<OrbitOrb>();
			oo.Init(i, Power);
			oo.T = initT;
			oo.SetOrbitCenter(transform.position.x, transform.position.y);
			oo.SetScale(transform.localScale.x);
			myOrbs.Add(go);
		}
	}
}
