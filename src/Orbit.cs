/*
 * Spins this transform about the z axis, carrying its children around with it, and stops while the
 * game is paused.
 */
using UnityEngine;

public class Orbit : MonoBehaviour {

	public float f_orbitSpeed; //orbit speed

	Transform tr_this;

	void Awake () {
		tr_this = transform;
	}

	void Update () {
		if (Global.b_gamePaused) {
			return;
		}
		
		// Rotate takes degrees, so a speed of 30 turns the object 30 degrees per second; the minus
		// sign makes it turn clockwise.
		tr_this.Rotate(new Vector3(0f, 0f, Time.deltaTime * -f_orbitSpeed));
	}
}
