/*
 * Sets up one gallery entry by storing its name and index, and makes its child sprite fully
 * transparent when that art was already seen or is locked. GetSeen records the index as seen.
 */
using UnityEngine;

public class GalleryNameController : MonoBehaviour {

	public string imageName {get; set;}

	private SpriteRenderer sprite;
	private int off;

	public void Init(int offset, string name, bool locked)
	{
		Debug.Log("Making " + name + ", it is locked: " + locked);
		imageName = name;
		off = offset;

		sprite = GetComponentInChildren<SpriteRenderer>();
		if (SaveManager.HasSeenThisArt(offset) || locked)
		{
			Debug.Log("I've seen this or it's locked");
			sprite.color = new Color(0,0,0,0);
		}
	}

	public void GetSeen()
	{
		SaveManager.MarkArtAsSeen(off);
	}
}
