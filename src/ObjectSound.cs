/*
 * Plays its sound while the renderer is visible and sound is on, stops it when the renderer is
 * hidden, and mutes or restores the volume on MusicHandler's events.
 */
using UnityEngine;

public class ObjectSound : MonoBehaviour {

	public AudioSource as_sound;

	/// <summary>
	/// -1 marks that no volume has been captured yet; the first OnEnable replaces it with the
	/// source's volume.
	/// </summary>
	float f_volume = -1f;

	void OnBecameVisible() {
		if (!Global.b_soundEnabled) {
			return;
		}

		as_sound.Play();
	}

	void OnBecameInvisible() {
		as_sound.Stop();
	}

	void OnEnable() {
		if (f_volume == -1f) {
			f_volume = as_sound.volume;
		}
		
		MusicHandler.onVolumeDown += onVolumeDown;
		MusicHandler.onVolumeUp += onVolumeUp;
	}
	
	void OnDisable() {
		MusicHandler.onVolumeDown -= onVolumeDown;
		MusicHandler.onVolumeUp -= onVolumeUp;
	}
	
	void onVolumeDown() {
		f_volume = as_sound.volume;
		
		as_sound.volume = 0f;
	}
	
	void onVolumeUp() {
		as_sound.volume = f_volume;
	}
}
