/*
 * Puts this TextMesh's renderer in the named sorting layer at order 2.
 */
using UnityEngine;

public class Text_SetLayer : MonoBehaviour {
    public string Layer;

	// Use this for initialization
	void Start () {
        TextMesh text = transform.GetComponent<TextMesh>();
        text.renderer.sortingLayerName = Layer;
        text.renderer.sortingOrder = 2;
	}

}
