/*
 * Counts a near miss when the rocket enters and then leaves this trigger, without Spoil being
 * called in between, while it still has health. After each count, further entries are ignored for
 * 2 seconds.
 */
using UnityEngine;
using System;

public class NearMissObject : MonoBehaviour {
	
	public MissionTaskType en_taskType;

	bool b_wasContact;

	bool b_ignore;

	void OnTriggerEnter2D(Collider2D other) {
		if (b_ignore) {
			return;
		}

		if (other.tag == "Rocket") {
			b_wasContact = true;
		}
	}

	public void Spoil() {
		b_wasContact = false;
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "Rocket" && b_wasContact && Rocket.Instance.HealthValue > 0f) {
			b_wasContact = false;

			MissionHandler.Instance.AddIntStat(en_taskType, 1);
			// The Global and Exactly task types are found by adding a suffix to the enum name;
			// Enum.Parse throws if no such member exists.
			MissionHandler.Instance.AddIntStat((MissionTaskType)Enum.Parse(typeof(MissionTaskType), en_taskType.ToString() + "Global"), 1);
			MissionHandler.Instance.AddIntStat((MissionTaskType)Enum.Parse(typeof(MissionTaskType), en_taskType.ToString() + "Exactly"), 1);

			b_ignore = true;
			Invoke("ResetIgnore", 2f);
		}
	}

	void ResetIgnore() {
		b_ignore = false;
	}
}
