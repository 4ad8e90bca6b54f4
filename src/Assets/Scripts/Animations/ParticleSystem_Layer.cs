/*
 * Puts this particle system's renderer in the named sorting layer at order 2.
 */
using UnityEngine;

public class ParticleSystem_Layer : MonoBehaviour {
    public string Layer;

	// Use this for initialization
	void Start () {
        particleSystem.renderer.sortingLayerName = Layer;
        particleSystem.renderer.sortingOrder = 2;
	}
}
