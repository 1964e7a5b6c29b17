using UnityEngine;

/// <summary>
/// Crosses the level toward Target, set by LevelHandler.CreateComet, and is removed on arrival.
/// </summary>
public class Comet : MonoBehaviour
{
	public float f_speed = 50f;
	private Vector3 v_target;
	private Transform tr_this;

	public Vector3 Target
	{
		get { return v_target; }
		set { v_target = value; }
	}

	void Awake()
	{
		tr_this = transform;
	}

	void Update()
	{
		if (Global.b_gamePaused)
			return;

		tr_this.position = Vector3.MoveTowards(tr_this.position, v_target, Time.deltaTime * f_speed);
		// MoveTowards lands exactly on the target once it is within one step.
		if (Vector3.Distance(tr_this.position, v_target) < 0.01f)
			Destroy(gameObject);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Rocket")
		{
			// Full health as damage, a certain kill.
			Rocket.Instance.Damaged(Rocket.Instance.HealthValue);
			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideCometGlobal, 1);
		}
		else if (coll.gameObject.tag == "Meteor")
		{
			coll.gameObject.GetComponent<Meteor>().CallDestroyCoroutine();
		}
		else
		{
			Destroy(coll.gameObject);
		}
	}
}
