/*
 * Draws the sprite as a flat silhouette in Solid by switching to the GUI text shader, which fills
 * the sprite's alpha shape with the renderer color.
 */
using UnityEngine;

public class Sprite_SetSolidColor : MonoBehaviour {
    public Color Solid;
    public bool KeepResetting;

    private SpriteRenderer myRenderer;
    private Shader textShader;

	// Use this for initialization
	void Start () {
        myRenderer = gameObject.GetComponent<SpriteRenderer>();
        textShader = Shader.Find("GUI/Text Shader");
        myRenderer.material.shader = textShader;
        myRenderer.color = Solid;
	}
	
	// Update is called once per frame
	void Update () {
        // Reapplies the shader and color every frame, overriding any other change to them.
        if (KeepResetting) {
            Debug.Log("Curr Color is : " + myRenderer.color.ToString());
            Debug.Log("Setting the color to " + Solid.ToString());
            myRenderer.material.shader = textShader;
            myRenderer.color = Solid;
        }
	}
}
