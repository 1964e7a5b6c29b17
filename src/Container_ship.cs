/*
 * A destructible container ship: it picks a random cargo type at start, and its body sleeps until
 * its part named part_1 reports it on screen. When Shot is called it breaks into physics-driven
 * parts and, half a second later, scatters ten cargo pickups. Shot gives each part its own
 * collider and Rigidbody2D and flags it as separated. After that, the parts handle their own
 * visibility and collisions through Container_ship_part.
 */
using UnityEngine;

public class Container_ship : MonoBehaviour {
	private ContainerShipType en_type;

	private Transform tr_this;
	public GameObject[] go_parts;
	public ParticleSystem ps_explode;
	public ParticleSystem ps_base;

	public GameObject go_nearMiss;

	private Rigidbody2D rb_this;

	private float f_minSpeed = 150;
	private float f_maxSpeed = 180;

	// Use this for initialization
	void Start () {
		tr_this = transform;

		// The int overload of Random.Range excludes its upper bound, so Total is never picked.
		en_type = (ContainerShipType)Random.Range(0, (int)ContainerShipType.Total);

		rb_this = GetComponent<Rigidbody2D>();
		rb_this.Sleep();
	}
	
	public void Shot() {
		Destroy(GetComponent<Rigidbody2D>());
		Destroy(GetComponent<PolygonCollider2D>());

		LevelHandler.Instance.PlaySound(LevelSound.BigMeteorExplosion);

		ps_explode.Play();
		ps_base.Stop();

		// Assumes go_parts holds at least ContainerShipPart.Total entries, each carrying a
		// Container_ship_part.
		for(int i = 0; i < (int)ContainerShipPart.Total; i++) {
			go_parts[i].AddComponent<PolygonCollider2D>();
			Rigidbody2D rb_part = go_parts[i].AddComponent<Rigidbody2D>();
			rb_part.gravityScale = 0;

			go_parts[i].GetComponent<Container_ship_part>().rb_this = rb_part;
			go_parts[i].GetComponent<Container_ship_part>().b_sepatated = true;

			switch(i) {
				case (int)ContainerShipPart.Part_1:
					// Each force component lands between 300 and 360 (150 to 180, doubled); Part_3
					// gets the opposite push and every other part gets none.
					rb_part.AddForce(new Vector2(1,1) * Random.Range(f_minSpeed, f_maxSpeed) * 2);
					break;
				case (int)ContainerShipPart.Part_3:
					rb_part.AddForce(new Vector2(-1,-1) * Random.Range(f_minSpeed, f_maxSpeed) * 2);
					break;
			}

			// Coin flip between 0 and 1; the torque magnitude is 3750 to 5000 either way.
			if(Random.Range(0, 2) == 0) {
				rb_part.AddTorque(Random.Range(75f, 100f) * 50);
			} else {
				rb_part.AddTorque(Random.Range(-75f, -100f) * 50);
			}
		}

		MissionHandler.Instance.AddIntStat(MissionTaskType.ShootContainerShipGlobal, 1);

		Invoke("CreateResources", 0.5f);
	}

	private void CreateResources() {
		Vector3 v_spawn;
		GameObject go_current = null;
		// Offsets fall in an 8 by 8 square around the ship; Orbit is removed from the meteors so
		// they drift only by the physics push.
		for(int i = 0; i < 10; i++) {
			v_spawn = new Vector3(Random.Range(-4f, 4f), Random.Range(-4f, 4f), 0);

			switch(en_type) {
				case ContainerShipType.Helmet:
					go_current = Instantiate(GlobalParamsHolder.Instance.go_escapePodPrefab, tr_this.position + v_spawn, Quaternion.identity);
					break;
				case ContainerShipType.Gold:
					go_current = Instantiate(LevelHandler.Instance.go_goldMeteorPrefab, tr_this.position + v_spawn, Quaternion.identity);
					Destroy(go_current.GetComponent<Orbit>());
					break;
				case ContainerShipType.Gem:
					go_current = Instantiate(LevelHandler.Instance.go_crystalMeteorPrefab, tr_this.position + v_spawn, Quaternion.identity);
					Destroy(go_current.GetComponent<Orbit>());
					break;
			}

			go_current.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-f_minSpeed, f_minSpeed), Random.Range(-f_minSpeed, f_minSpeed)));
		}
	}

	private void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Rocket") {
			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideContainerShip, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideContainerShipGlobal, 1);
		}
	}

	public void Visible() {
		go_nearMiss.SetActive(true);
		rb_this.WakeUp();
	}

	public void NotVisible() {
		go_nearMiss.SetActive(false);
		rb_this.Sleep();
	}
}
