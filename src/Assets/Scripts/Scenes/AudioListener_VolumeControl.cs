/*
 * Mutes and unmutes AudioListener.volume, remembering the level before muting in a static field
 * shared by all instances, and nudges the volume within 0 to 1.
 */
using UnityEngine;

public class AudioListener_VolumeControl : Singleton<AudioListener_VolumeControl> {
	private static float volumeBeforeMute = 1;

	public void MuteToggle() {
		if(AudioListener.volume > 0) {
			volumeBeforeMute = AudioListener.volume;
			AudioListener.volume = 0;
		}
		else {
			AudioListener.volume = volumeBeforeMute;
		}
	}

	public void ChangeMasterVolume(float change) {
		AudioListener.volume = Mathf.Clamp(AudioListener.volume + change, 0f, 1f);
	}
}
