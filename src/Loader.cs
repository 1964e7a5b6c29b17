/*
 * Waits half a second after Start, then loads the scene named New.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

	private void Start() {
		Invoke("Proceed", 0.5f);
	}
	
	private void Proceed() {
		Application.LoadLevel("New");
	}
}
