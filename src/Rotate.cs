/*
 * While enabled, rotates the object by v_speed × 0.03 every 0.03 seconds, which makes v_speed a
 * rotation in degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	//paramet
	public Vector3 								v_speed;
	
	//object
	private Transform 							tr_this;						//for caching

	//events
	private void OnEnable () {
		if(tr_this == null) {
			tr_this = transform;				//caching
		}
		InvokeRepeating("Actor", 0.03f, 0.03f);
	}
	
	//custom
	private void Actor () {
		// For example, with v_speed (0, 0, 90) each call turns 2.7 degrees, which adds up to 90
		// degrees each second.
		tr_this.Rotate(v_speed * 0.03f);
	}
	
	private void OnDisable () {
		CancelInvoke("Actor");
	}
}
