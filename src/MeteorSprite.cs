/*
 * Passes the sprite's camera visibility changes on to its parent Meteor.
 */
using UnityEngine;

public class MeteorSprite : MonoBehaviour {

	public Meteor o_parent;

	void OnBecameVisible() {
			o_parent.Visible();
	}
	
	void OnBecameInvisible() {

		o_parent.NotVisible();
	}
}
