using UnityEngine;

public class temp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Set once at start; later changes to the count are not shown.
		gameObject.GetComponent<TextMesh>().text = LoadedObjects.MyLoadedSprites.Count.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
