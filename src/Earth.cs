/*
 * The starting planet: it grows in when enabled and becomes deadly only after the rocket has once
 * left its trigger. OnTriggerExit2D sets b_earthLeft, and from then on OnTriggerEnter2D kills the
 * rocket instead of scheduling a near-miss spoil. All trigger logic is skipped during the
 * tutorial.
 */
using UnityEngine;

public class Earth : MonoBehaviour {

	internal static Earth Instance;

	private bool b_earthLeft = false;

	public NearMissObject o_nearMiss;

	public AnimationCurve ac_transitionCurve = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));

	public Transform tr_scaleParent;

	private float f_scale;
	private bool b_scale;

	public bool EarthLeft {
		get {
			return b_earthLeft;
		}
	}

	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	void OnEnable() {
		f_scale = 0.1f;
		tr_scaleParent.localScale = Vector3.one * f_scale;
		b_scale = true;
	}

	void Update() {
		if(b_scale) {
			// f_scale climbs 2 per second from 0.1, so the curve runs for about 0.45 s before the
			// scale snaps to exactly one.
			f_scale += Time.deltaTime * 2;
			tr_scaleParent.localScale = Vector3.one * ac_transitionCurve.Evaluate(f_scale);

			if(f_scale >= 1) {
				tr_scaleParent.localScale = Vector3.one;
				b_scale = false;
			}
		}
	}

	private void SpoilNearMiss() {
		o_nearMiss.Spoil();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if(Tutorial.Instance.isTutorial) {
			return;
		}

		if(other.tag == "Rocket" && b_earthLeft) {
			Rocket.Instance.Damaged(Rocket.Instance.HealthValue);
			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideEarthGlobal, 1);
		} else if(other.tag == "Rocket" && !b_earthLeft) {
			Invoke("SpoilNearMiss", 1);
		} else if(other.tag == "Meteor") {
			// The meteor's collider sits on a child, so Meteor is fetched from the parent.
			other.transform.parent.GetComponent<Meteor>().CallDestroyCoroutine();
		}
	}

	private void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Rocket" && !b_earthLeft) {
			b_earthLeft = true;
		}
	}
}
