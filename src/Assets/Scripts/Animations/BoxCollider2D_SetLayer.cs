/*
 * Moves this object's renderer into the named sorting layer at order 2, once, at start.
 */
using UnityEngine;

public class BoxCollider2D_SetLayer : MonoBehaviour {
    public string Layer;

	// Use this for initialization
	void Start () {
        BoxCollider2D collider = transform.GetComponent<BoxCollider2D>();
        collider.renderer.sortingLayerName = Layer;
        collider.renderer.sortingOrder = 2;
	}

}
