/*
 * A laser shot that flies in a straight line at the rocket's speed plus 35, fixed when spawned,
 * and removes itself after five seconds. It stays still until SetDirection gives it a heading.
 * Hits shoot meteors, mines and container ship pieces, and bounce off planets and stars. A neutron
 * star splits it into two copies that ignore neutron stars, so they cannot split again.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

	private Transform tr_this;

	internal bool b_ignoreNeutronStar;

	private float f_speed;

	public Transform[] tr_duplicateTargets;

	private Vector3 v_direction = Vector3.zero;

	private SpriteRenderer o_myRenderer;

	public int i_myID;

	// Use this for initialization
	void Awake () {
		tr_this = transform;
		Destroy (gameObject, 5);
		
		o_myRenderer = GetComponent<SpriteRenderer>();

		f_speed = Rocket.Instance.CurrSpeed + 35;
	}

	public void SetDirection(Transform atr_target) {
		v_direction = atr_target.position - tr_this.position;
		v_direction.z = 0;
		v_direction.Normalize();

		tr_this.localEulerAngles = new Vector3(0, 0, Mathf.Atan2 (v_direction.y, v_direction.x) * Mathf.Rad2Deg);
	}

	public void ChangeDirection() {
		if(Rocket.Instance == null) {
			return;
		}

		// Flips the heading component on the axis where the laser is farther from the rocket: at
		// an offset of (10, 2) the x heading reverses.
		if(Mathf.Abs(tr_this.position.x - Rocket.Instance.RocketTransform.position.x) > Mathf.Abs (tr_this.position.y - Rocket .Instance.RocketTransform.position.y)) {
			v_direction.x = -v_direction.x;
		} else {
			v_direction.y = -v_direction.y;
		}

		tr_this.localEulerAngles = new Vector3(0, 0, Mathf.Atan2 (v_direction.y, v_direction.x) * Mathf.Rad2Deg);
	}

	// Update is called once per frame
	void Update () {
		if(tr_this == null || v_direction == Vector3.zero) {
			return;
		}

		if(Global.b_gamePaused) {
			return;
		}

		tr_this.transform.position += v_direction * Time.deltaTime * f_speed;
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Rocket" || other.tag == "Laser") {
			return;
		}

		// A laser that is off screen is destroyed by anything it touches instead of acting on it.
		if(!o_myRenderer.isVisible) {
			Destroy(gameObject);
			return;
		}

		switch(other.tag) {
			case "Meteor":
				Meteor o_meteor = other.transform.parent.GetComponent<Meteor>();

				if(o_meteor != null) {
					// Crystal and gold meteors let the laser pass untouched.
					if(o_meteor.en_type == MeteorType.Crystal || o_meteor.en_type == MeteorType.Gold) {
						return;
					}

					o_meteor.Shot();
					o_meteor.CallDestroyCoroutine();
					Destroy(gameObject);
				}
				break;
			case "Mine":
				// The laser is not destroyed here; SpaceMine.Shot receives it.
				other.transform.parent.GetComponent<SpaceMine>().Shot(this);
				break;
			case "ContainerShip":
				if(other.GetComponent<Container_ship>() != null) {
					other.GetComponent<Container_ship>().Shot();
					Destroy(gameObject);
				} else if(other.GetComponent<Container_ship_part>() != null) {
					other.GetComponent<Container_ship_part>().Shot();
					Destroy(gameObject);
				}
				break;
			case "Earth":
			case "DoubleStar":
			case "Moon":
				this.ChangeDirection();
				break;
			case "NeutronStar":
				if(!b_ignoreNeutronStar) {
					this.ChangeDirection();
					
					this.Duplicate();
				}
				break;
		}
	}

	private void Duplicate() {
		// Copies use the prefab at i_myID and aim at the two tr_duplicateTargets, each taking its
		// own speed from the rocket in Awake.
		GameObject go_dup = Instantiate(GlobalParamsHolder.Instance.go_laserPrefab[i_myID], tr_this.position, tr_this.rotation);
		go_dup.GetComponent<Laser>().b_ignoreNeutronStar = true;
		go_dup.GetComponent<Laser>().SetDirection(tr_duplicateTargets[0]);
		
		go_dup = Instantiate(GlobalParamsHolder.Instance.go_laserPrefab[i_myID], tr_this.position, tr_this.rotation);
		go_dup.GetComponent<Laser>().b_ignoreNeutronStar = true;
		go_dup.GetComponent<Laser>().SetDirection(tr_duplicateTargets[1]);
	}
}
