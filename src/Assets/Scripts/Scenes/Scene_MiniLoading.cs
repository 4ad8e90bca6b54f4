using UnityEngine;

public class Scene_MiniLoading : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log("Changing from MiniScene");
		// Repeats every frame while this component stays enabled and loaded.
		Global.ChangeFromMiniScene();
	}
}
