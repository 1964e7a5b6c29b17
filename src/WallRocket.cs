/*
 * Tells the rocket it hit a boundary, passing this wall's object name, when a Rocket-tagged
 * collider enters.
 */
using UnityEngine;

public class WallRocket : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Rocket")
		{
			Rocket.Instance.CollidedWithWall(name);
		}
	}
}
