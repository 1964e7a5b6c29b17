/*
 * Scales the object down as it moves away from a reference transform, from full size at distance 0
 * to 0.75 at 12 units or more.
 */
using UnityEngine;

public class SelectorScaler : MonoBehaviour {
	
	//objects
	public Transform					tr_reference;
	
	//other parameters
	private Transform 				tr_this;
	private float 						f_dist;
	private float 						f_maxDist;
	

	//methods
	//events
	private void Awake () {	
		tr_this		= transform;
	}
	
	private void Update () {
		f_dist 		= Mathf.Clamp(Vector3.Distance(tr_this.position, tr_reference.position), 0, 12);
		// The distance is clamped to 12, so t runs from 0 to 1; for example, at 6 units t is 0.5
		// and the scale is 0.875.
		tr_this.localScale = Vector3.Lerp(Vector3.one, Vector3.one*0.75f, f_dist/12f);
	}
}
