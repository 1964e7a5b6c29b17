/*
 * Damages the rocket by f_damageToRocket when an object tagged Rocket collides with it.
 */
using UnityEngine;

public class Scrap : MonoBehaviour 
{
	public float f_damageToRocket = 15.0f;

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Rocket")
		{
			coll.gameObject.GetComponent<Rocket>().Damaged(f_damageToRocket);
		}
	}
}
