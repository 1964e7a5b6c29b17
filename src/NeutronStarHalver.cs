/*
 * When the rocket enters this trigger, it loses half its current health (80 becomes 40), and fuel
 * and laser are halved through Rocket's own calls.
 */
using UnityEngine;

public class NeutronStarHalver : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Rocket") {
			Rocket.Instance.Damaged(Rocket.Instance.HealthValue/2f);
			Rocket.Instance.FuelHalved();
			Rocket.Instance.LaserHalved();
		}
	}
}
