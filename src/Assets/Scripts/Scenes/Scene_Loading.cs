using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class TexturesToLoad{
	public string name;
	public int frames;
	int frameOffset;

	public string GetNext() {
		frameOffset++;
		if(frames <= 1) {
			return name;
		}

		if(frameOffset < 10) {
			return name + '0' + frameOffset;
		}

		return name + frameOffset;
	}

	public bool Done() {
		return frameOffset >= GetFrameCount();
	}

	public int GetFrameCount() {
		if(frames <= 0) {
			return 1;
		}
		return frames;
	}
}
public class Scene_Loading : MonoBehaviour {
	public TexturesToLoad[] texturesToLoad;
	TextMesh text;
	Sprite_ProgressBar progressBar;

	int offset, count, total = 0;

	// Use this for initialization
	void Start () {
		progressBar = FindObjectOfType<Sprite_ProgressBar>();
		progressBar.Reset();

		text = GetComponent<TextMesh>();
		foreach(TexturesToLoad ttl in texturesToLoad) {
			total += ttl.GetFrameCount();
		}
		Debug.Log("Total Frames: " + total);

		StartCoroutine(LoadImages());
	}
	
	// Update is called once per frame
	void Update () {
		float percentage = (float)count / total;
		Debug.Log("Bar Percent: " + percentage);
		progressBar.SetPercentage(percentage);
		percentage *= 100;
		text.text = percentage.ToString("0") + "%";
		Debug.Log("Loaded Percent: " + percentage.ToString());
		if(percentage >= 100) {
			Application.LoadLevel("Intro");
		}
	}

	IEnumerator LoadImages() {
		while(count < total) {
			if(texturesToLoad[offset].Done()) {
				offset++;
			}
			string target = texturesToLoad[offset].GetNext();
			LoadedObjects.MyLoadedSprites.Add(Resources.Load<Texture2D>(target));
			count++;
			yield return 0;
		}
	}
}
