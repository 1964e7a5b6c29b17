/*
 * Passes sprite visibility on to the parent NeutronStar.
 */
using UnityEngine;

public class NeutronStarSprite : MonoBehaviour {

	public NeutronStar o_parent;
	
	void OnBecameVisible() {
		o_parent.Visible();
	}
	
	void OnBecameInvisible() {
		
		o_parent.NotVisible();
	}
}
