using UnityEngine;

/*
Sets a random scale for icon spawning
*/
public class Transform_RandomizeScale : MonoBehaviour {

	public float MinScale, MaxScale;

	// Use this for initialization
	void Awake () 
	{
		float scale = Random.Range(MinScale, MaxScale);
		transform.localScale = new Vector2(scale, scale);
	}
	
}
