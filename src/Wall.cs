/*
 * Boundary trigger that destroys meteors reaching it, lets comets pass, and logs anything else.
 */
using UnityEngine;

public class Wall : MonoBehaviour 
{
	private MeteorType en_type;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Comet")
		{
			return;
		}

		if (other.tag == "Meteor")
		{
			// The meteor's collider is on a child, so the parent is destroyed to remove the whole
			// meteor.
			Destroy(other.transform.parent.gameObject);
			return;
		}

		Debug.Log("wall reached: " + other.name);
	}
}
