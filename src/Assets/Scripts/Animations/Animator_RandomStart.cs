using UnityEngine;

public class Animator_RandomStart : MonoBehaviour {
    public string animName;

	// Use this for initialization
	void Start () {
        transform.GetComponent<Animator>().Play(animName, -1, Random.Range(0f, 1f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
