/*
 * Forwards its renderer's visibility changes to the owning SpaceMine, so the mine wakes or sleeps
 * with the camera view.
 */
using UnityEngine;

public class SpaceMineSprite : MonoBehaviour 
{
	public SpaceMine o_parent;

	void OnBecameVisible()
	{
		o_parent.Visible();
	}

	void OnBecameInvisible()
	{
		o_parent.NotVisible();
	}
}
