/*
 * A helmet pickup that the rocket collects by touching it; collecting updates counts, a flying
 * score, mission stats and the tutorial, then destroys the pod. While the rocket is magnetic and
 * the pod is on screen, Update pulls it toward the rocket and turns its collider into a trigger.
 * Pickup then comes through OnTriggerEnter2D instead of a collision. Outside the tutorial,
 * colliding with anything other than the rocket, near-miss zones, container ships or other pods
 * destroys it.
 */
using UnityEngine;

public class ExcapePod : MonoBehaviour {
	private SpriteRenderer sr_this;
	private Transform tr_this;

	private CircleCollider2D cc_this;

	public NearMissObject o_nearMiss;

	public float f_minSpeed = 150;
	public float f_maxSpeed = 180;

	// Use this for initialization
	void Awake () {
		sr_this = GetComponent<SpriteRenderer>();
		tr_this = transform;
		cc_this = GetComponent<CircleCollider2D>();

		if(Tutorial.Instance.isTutorial) {
			SatelliteIndicator.Instance.SetTarget(tr_this);
			
			if(TutorialIndicator.Instance != null) {
				Destroy(TutorialIndicator.Instance.gameObject);
			}
			
			// In the tutorial a fresh indicator replaces any existing one and rides on the pod,
			// with its size, scale bounds and speed cut to a third.
			GameObject go_indicator = Instantiate(Tutorial.Instance.go_indicatorPrefab, tr_this.position, Quaternion.identity);
			go_indicator.transform.parent = transform;
			go_indicator.transform.localScale = go_indicator.transform.localScale * 0.33333333f;
			go_indicator.GetComponent<TutorialIndicator>().f_minScale *= 0.33333333f;
			go_indicator.GetComponent<TutorialIndicator>().f_maxScale *= 0.33333333f;
			go_indicator.GetComponent<TutorialIndicator>().f_speed *= 0.33333333f;
		}
	}

	private void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.tag == "Rocket") {
			PickedUp();
		} else if(!Tutorial.Instance.isTutorial && coll.gameObject.tag != "NearMiss" && coll.gameObject.tag != "ContainerShip" && coll.gameObject.tag != "Pod") {
			Destroy(gameObject);
		}
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Rocket") {
			PickedUp();
		}
	}

	private void PickedUp() {
		o_nearMiss.Spoil();

		int current = Collectibles.Instance.HelmetPickup();
		GameMenu.Instance.HelmetCollected();
		
		GameObject go = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, transform.position, Quaternion.identity);
		go.GetComponent<FlyingScore>().o_text.text = current.ToString();

		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectHelmets, 1);
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectHelmetsGlobal, 1);
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectHelmetsExactly, 1);

		MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectHelmets, 1);

		if(Tutorial.Instance.isTutorial) {
			Tutorial.Instance.HelmetCollected();
		}

		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
		if(Rocket.Instance == null) {
			return;
		}

		if(!sr_this.isVisible) {
			return;
		}

		if(Rocket.Instance.IsMagnetic) {
			if(!cc_this.isTrigger) {
				cc_this.isTrigger = true;
			}
			// Moves at 50 units per second straight at the rocket.
			tr_this.position = Vector3.MoveTowards(tr_this.position, Rocket.Instance.RocketTransform.position, Time.deltaTime * 50);
		} else {
			if(cc_this.isTrigger) {
				cc_this.isTrigger = false;
			}
		}
	}
}
