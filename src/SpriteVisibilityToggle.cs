/*
 * Relays its renderer's visibility changes to go_parent by SendMessage.
 */
using UnityEngine;

public class SpriteVisibilityToggle : MonoBehaviour 
{
	public GameObject go_parent;

	private void OnBecameVisible()
	{
		go_parent.SendMessage("Visible");
	}
	
	private void OnBecameInvisible()
	{
		// Unlike Visible, a missing NotVisible handler is tolerated.
		go_parent.SendMessage("NotVisible", SendMessageOptions.DontRequireReceiver);
	}
}
