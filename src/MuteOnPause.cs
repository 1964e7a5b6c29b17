/*
 * Mutes this object's AudioSource when MusicHandler raises onVolumeDown and restores the saved
 * volume on onVolumeUp, listening only while enabled.
 */
using UnityEngine;

public class MuteOnPause : MonoBehaviour {
	
	AudioSource as_sound;
	float f_volume = 1f;
	
	void OnEnable () {
		// The source and its starting volume are looked up only on the first enable.
		if (as_sound == null) {
			as_sound = GetComponent<AudioSource>();
			if (as_sound != null) {
				f_volume = as_sound.volume;
			}
		}
		
		MusicHandler.onVolumeDown += onVolumeDown;
		MusicHandler.onVolumeUp += onVolumeUp;
	}
	
	void OnDisable() {
		MusicHandler.onVolumeDown -= onVolumeDown;
		MusicHandler.onVolumeUp -= onVolumeUp;
	}
	
	void onVolumeDown() {
		if (as_sound != null) {
			// Saves the current volume just before muting so that onVolumeUp restores exactly that
			// level.
			f_volume = as_sound.volume;
			as_sound.volume = 0f;
		}
	}
	
	void onVolumeUp() {
		if (as_sound != null) {
			as_sound.volume = f_volume;
		}
	}
}
