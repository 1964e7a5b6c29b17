/*
 * Kills the rocket on contact, breaks meteors through their destroy coroutine and destroys any
 * other colliding object. Its rotation script and physics run only while NeutronStarSprite reports
 * it visible.
 */
using UnityEngine;

public class NeutronStar : MonoBehaviour {
	
	Rigidbody2D rb_this;

	public Rotate o_rotateScript;
	
	// Use this for initialization
	void Start () {
		rb_this = GetComponent<Rigidbody2D>();
		rb_this.Sleep();
	}
	
	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.tag == "Rocket") {
			// Damage equal to current health empties it.
			Rocket.Instance.Damaged(Rocket.Instance.HealthValue);

			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideNeutronStarGlobal, 1);
		} else if (coll.gameObject.tag == "Meteor") {
			coll.gameObject.GetComponent<Meteor>().CallDestroyCoroutine();
		} else {
			Destroy(coll.gameObject);
		}
	}

	public void Visible() {
		o_rotateScript.enabled = true;
		rb_this.WakeUp();
	}

	public void NotVisible() {
		o_rotateScript.enabled = false;
		rb_this.Sleep();
	}
}
