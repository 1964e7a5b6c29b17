/*
 * Handles one piece of a container ship: touching the rocket deals f_damageToRocket, and Shot
 * plays an explosion, hides the sprite and destroys the object after one second. Before separation
 * only part_1 relays visibility to the parent ship; afterwards each part sleeps or wakes its own
 * body.
 */
using UnityEngine;

public class Container_ship_part : MonoBehaviour {

	public float f_damageToRocket;

	public ParticleSystem ps_explode;

	private Transform tr_this;

	public bool b_sepatated = false;
	public Container_ship o_parent;

	public Rigidbody2D rb_this;

	// Use this for initialization
	void Awake () {
		tr_this = transform;
	}

	private void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Rocket") {
			LevelHandler.Instance.PlaySound(LevelSound.MeteorHit);
			
			Rocket.Instance.Damaged(f_damageToRocket);
			Rocket.Instance.Collided(tr_this.position);
		}
	}

	public void Shot() {
		LevelHandler.Instance.PlaySound(LevelSound.SmallMeteorExplosion);
		
		ps_explode.Play();
		Destroy(GetComponent<PolygonCollider2D>());
		Destroy(GetComponent<Rigidbody2D>());
		GetComponent<SpriteRenderer>().enabled = false;

		Destroy(gameObject, 1);
	}

	private void OnBecameVisible() {
		if(!b_sepatated) {
			if(name == "part_1") {
				o_parent.Visible();
			}
		} else {
			// rb_this is set only by Container_ship.Shot and destroyed by this part's Shot, so it
			// can be null in either state.
			if(rb_this != null) {
				rb_this.WakeUp();
			}
		}
	}

	private void OnBecameInvisible() {
		if(!b_sepatated) {
			if(name == "part_1") {
				o_parent.NotVisible();
			}
		} else {
			if(rb_this != null) {
				rb_this.Sleep();
			}
		}
	}
}
