/*
 * Plays a world-swap effect on this sprite. After WHITE_TIME seconds it turns solid white, pulses
 * in size, swaps to NextWorld midway, and then returns to normal drawing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoChangeWorlds : MonoBehaviour {
    private const float WHITE_TIME = 0.8f;
    public int StartWorld;
    public int TargetWorld;
    public Sprite NextWorld;
    private float timer;

    private SpriteRenderer myRenderer;
    private Shader shaderGUItext;
    private Shader shaderSpriteDefault;

    private float scaleMax = 0.3f;
    private bool changedTexture;

	// Use this for initialization
	void Awake () {
        myRenderer = gameObject.GetComponent<SpriteRenderer>();
        shaderGUItext = Shader.Find("GUI/Text Shader");
        shaderSpriteDefault = Shader.Find("Sprites/Default");
        // WHITE_TIME is the delay before the effect starts, and the same constant also sets how
        // long the pulse lasts.
        Invoke("StartWorldChange", WHITE_TIME);
	}

    private void StartWorldChange() {
        myRenderer.material.shader = shaderGUItext;
        myRenderer.color = Color.white;
        timer = 0;
        StartCoroutine(StretchPlanet());
    }

    private IEnumerator StretchPlanet() {
        while (timer < WHITE_TIME) {
            timer += Time.deltaTime;
            // The phase runs from 0 to π, so the scale peaks at 1.3 at 0.4 s and falls back to
            // about 1.
            float subTime = (timer / WHITE_TIME) * Mathf.PI;
            transform.localScale = new Vector2(1 + Mathf.Sin(subTime) * scaleMax, 1 + Mathf.Sin(subTime) * scaleMax);
            Debug.Log(transform.localScale.ToString());

            // Swaps once, on the first frame past the midpoint, while the sprite is drawn white;
            // the flag keeps it to a single swap.
            if (!changedTexture && (timer / WHITE_TIME) > .5f) {
                changedTexture = true;
                myRenderer.sprite = NextWorld;
            }

            yield return 0;
        }
        myRenderer.material.shader = shaderSpriteDefault;
        myRenderer.color = Color.white;
    }
}
