/*
 * Places the moon at a random angle around its parent, then attaches it to the second orbit
 * parent. Contact costs the rocket all its health, breaks meteors and destroys anything else.
 */
using UnityEngine;

public class Moon : MonoBehaviour {
	
	Transform tr_this;
	
	// Use this for initialization
	void Start () {
		tr_this = transform;

		Vector3 v_randomizeRotation = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));

		Vector3 v_pos = tr_this.localPosition;
		// Rotating the local offset changes only its angle, so the distance from the parent's
		// origin stays the same.
		v_pos = Quaternion.Euler(v_randomizeRotation) * v_pos;
		tr_this.localPosition = v_pos;

		tr_this.parent = LevelHandler.Instance.tr_orbitParents[1];
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.tag == "Rocket") {
			// Damage equal to current health empties it completely.
			Rocket.Instance.Damaged(Rocket.Instance.HealthValue);

			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMoonGlobal, 1);
		} else if (coll.gameObject.tag == "Meteor") {
			coll.gameObject.GetComponent<Meteor>().CallDestroyCoroutine();
		} else {
			Destroy(coll.gameObject);
		}
	}
}
