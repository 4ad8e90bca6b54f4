using UnityEngine;

public class WorldArtChange : MonoBehaviour {
	public Sprite[] WorldSprites;

	SpriteRenderer myRenderer;

	void Awake () {
		myRenderer = GetComponent<SpriteRenderer>();
	}

	//Shows that world's art, at once whether animated or not
	public void SetWorld(int world, bool animate) {
		myRenderer.sprite = WorldSprites[world - 1];
	}
}
