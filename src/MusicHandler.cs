/*
 * Plays menu music on the first AudioSource at menu volume when music is enabled. Starting or
 * unpausing a game raises it to ingameVolume and fires onVolumeUp. Pausing or ending lowers it to
 * menuVolume and fires onVolumeDown for subscribers.
 */
using UnityEngine;

public class MusicHandler : MonoBehaviour {
	public delegate void SimpleDelegate();
	public static event SimpleDelegate onVolumeDown;
	public static event SimpleDelegate onVolumeUp;
	internal static MusicHandler Instance;
	
	public AudioSource[] as_musics;
	public float ingameVolume = 0.8f, menuVolume = 0.3f;

	private void Awake() {
		Instance = this;
	}
	
	private void Start() {
		as_musics[0].volume = menuVolume;
		if(Global.b_musicEnabled) {
			as_musics[0].Play();
		}
		else {
			as_musics[0].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Deactivating the GameObject stops the music, and re-enabling it restarts playback through
	/// Play.
	/// </summary>
	public void ToggleMusic(bool ab_value) {
		as_musics[0].gameObject.SetActive(ab_value);
		if(ab_value) {
			as_musics[0].Play();
		}
	}
	
	public void GameUnpaused() {
		GameStart();
	}
	
	public void GameStart() {
		as_musics[0].volume = ingameVolume;
		if(onVolumeUp != null) {
			onVolumeUp();
		}
	}
	
	public void GamePaused() {
		GameEnd();
	}
	
	public void GameEnd() {
		as_musics[0].volume = menuVolume;
		if(onVolumeDown != null) {
			onVolumeDown();
		}
	}
}
