/*
 * Lets other code fade a TextMesh by replacing only the alpha of its color.
 */
using UnityEngine;

public class TextMesh_ColorHandling : MonoBehaviour {
    private TextMesh text;


    /// <summary>
    /// Awake caches the TextMesh, so SetAlpha and SetAlphaZero work only after it has run.
    /// </summary>
    private void Awake() {
        Debug.Log("Awakening Color Handling");
        text = GetComponent<TextMesh>();
    }

	void Update () {
	
	}

    public void SetAlpha(float targetAlpha) {
        Debug.Log("Setting target alpha");
        // RGB is read back from the current color, so the tint is kept.
        text.color = new Color(text.color.r,
                               text.color.g,
                               text.color.b, targetAlpha);
    }

    public void SetAlphaZero() {
        Debug.Log("Setting alpha to 0");
        text.color = new Color(text.color.r,
                               text.color.g,
                               text.color.b, 0);
    }
}
