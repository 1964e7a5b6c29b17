/*
 * A double star that destroys what hits it: the rocket takes damage equal to its full health,
 * meteors run their destroy coroutine, and any other colliding object is destroyed.
 * DoubleStarSprite switches its body to sleep and its rotation and near-miss zones off while it is
 * off screen.
 */
using UnityEngine;

public class DoubleStar : MonoBehaviour {
	
	public Rotate[] o_rotateScripts;

	public GameObject[] go_nearMiss;

	private Rigidbody2D rb_this;

	// Use this for initialization
	void Start () {
		rb_this = GetComponent<Rigidbody2D>();
		rb_this.Sleep();
	}

	private void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Rocket") {
			Rocket.Instance.Damaged(Rocket.Instance.HealthValue);
			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideDoubleStarGlobal, 1);
		} else if(coll.gameObject.tag == "Meteor") {
			coll.gameObject.GetComponent<Meteor>().CallDestroyCoroutine();
		} else {
			Destroy(coll.gameObject);
		}
	}

	public void Visible() {
		o_rotateScripts[0].enabled = true;
		// Expects go_nearMiss to hold at least two entries; only the first Rotate script is
		// toggled.
		for(int i = 0; i < 2; i++) {
			go_nearMiss[i].SetActive(true);
		}
		
		rb_this.WakeUp();
	}
	
	public void NotVisible() {
		o_rotateScripts[0].enabled = false;
		for(int i = 0; i < 2; i++) {
			go_nearMiss[i].SetActive(false);
		}
		
		rb_this.Sleep();
	}
}
