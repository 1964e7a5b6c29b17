/*
 * Forwards this sprite's visibility changes to the parent DoubleStar.
 */
using UnityEngine;

public class DoubleStarSprite : MonoBehaviour {

	public DoubleStar o_parent;
	
	private void OnBecameVisible() {
		o_parent.Visible();
	}

	private void OnBecameInvisible() {
		o_parent.NotVisible();
	}
}
