using UnityEngine;

public class TextMesh_SetNewLineText : MonoBehaviour {
    public string text;

	// Use this for initialization
	void Start () {
        TextMesh textmesh = GetComponent<TextMesh>();
        textmesh.text = text;
        Destroy(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
