/*
 * Plays a randomly rotated lightning animation every MinTime..MaxTime seconds, choosing variant 1
 * to 4 but never the same one twice running, then clearing it to -1 after 0.01 s.
 */
using UnityEngine;

public class VoidLightning : MonoBehaviour {
	
	public float MinTime;
	public float MaxTime;
	
	private Animator anim;
	
	private int prevLightning = 0;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		Invoke("StartTheLightning", Random.Range(MinTime,MaxTime));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void StartTheLightning() {
		transform.Rotate(0,0,Random.Range(0f,360f));
		// The integer Random.Range excludes its upper bound, so num is 1 to 4.
		int num = Random.Range(1,5);
		while (num == prevLightning) {
			num = Random.Range(1,5);
		}
		prevLightning = num;
		anim.SetInteger("Lightning",num);
		Invoke("StartTheLightning", Random.Range(MinTime,MaxTime));
		Invoke("FixAnim",0.01f);
	}
	
	void FixAnim() {
		anim.SetInteger("Lightning",-1);
	}
}
