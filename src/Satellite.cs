/*
 * Runs the docking satellite. When the game starts, it places itself at a random angle on an orbit
 * whose height scales with mission difficulty, and outside the tutorial it spawns mines at its
 * mine positions. A rocket that hits it while carrying at least one helmet wins the run: rescue
 * stats are reported, the rocket is frozen and parented to the satellite, and GameWon starts.
 * Without a helmet, a hint text appears, throttled to once per second. Meteors that hit it are
 * told to destroy themselves, and any other colliding object is destroyed.
 */
using UnityEngine;

public class Satellite : MonoBehaviour 
{
	internal static Satellite Instance;
	public float f_maxHealth = 100.0f;
	public float f_meteorDamage = 20.0f;
	public float f_scrapDamage = 10.0f;
	public float f_repairValue = 30.0f;
	public float f_minOrbitHeight = 120f;
	public float f_maxOrbitHeight = 280f;
	private float f_currHealth;
	public Color c_lifeMax;
	public Color c_lifeMiddle;
	public Color c_lifeMin;

	/// <summary>
	/// Fraction of full health, 1 after Start.
	/// </summary>
	public float Health { get { return f_currHealth / f_maxHealth; } }
	private Transform tr_this;
	public Transform SatelliteTransform { get { return tr_this; } }
	public Transform[] tr_minePositions;
	private GameObject go_mine;
	public GameObject go_winParticlePrefab;

	void Awake ()
	{
		Instance = this;
		tr_this = transform;
	}

	void Start()
	{
		f_currHealth = f_maxHealth;
	}

	public void GameStarted()
	{
		Vector3 v_randomizeRotation = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));
		Vector3 v_newPos = tr_this.localPosition;

        // Height is interpolated between the orbit limits, e.g. 120, 280 and a difficulty rate of
        // 0.5 give 200.
        v_newPos.y = f_minOrbitHeight + (f_maxOrbitHeight - f_minOrbitHeight) * MissionHandler.Instance.DifficultyRate;

        // Rotating the offset about Z by a random angle places the satellite anywhere on that
        // circle.
        v_newPos = Quaternion.Euler(v_randomizeRotation) * v_newPos;

		tr_this.localPosition = v_newPos;
		// Parenting without keeping the world position puts the computed local position relative
		// to the first orbit parent.
		tr_this.SetParent(LevelHandler.Instance.tr_orbitParents[0], false);

		if (!Tutorial.Instance.isTutorial)
		{
			for (int i = 0; i < tr_minePositions.Length; i ++)
			{
				go_mine = Instantiate(GlobalParamsHolder.Instance.go_spaceMinePrefab, tr_minePositions[i].position, Quaternion.identity);
				go_mine.transform.parent = tr_minePositions[i];
			}
		}
	}

	/// <summary>
	/// Throttles the no-helmet hint; ResetShowText re-arms it one second later.
	/// </summary>
	private bool b_showText = true;
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Rocket")
		{
			if (Collectibles.Instance.CollectedHelmets > 0)
			{
				LevelHandler.Instance.PlaySound(LevelSound.SatelliteDock);
				Instantiate(go_winParticlePrefab, tr_this.position, Quaternion.identity);

				MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotSaveGecko, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.RescueGeckos, Collectibles.Instance.CollectedHelmets);
				MissionHandler.Instance.AddIntStat(MissionTaskType.RescueGeckosGlobal, Collectibles.Instance.CollectedHelmets);
				MissionHandler.Instance.AddIntStat(MissionTaskType.RescueGeckosExactly, Collectibles.Instance.CollectedHelmets);

				Rocket.Instance.StopAllThrusters();
				// Pending alarm sound invokes are cancelled so they do not fire after docking.
				Rocket.Instance.CancelInvoke("PlayHealthAlarmSound");
				Rocket.Instance.CancelInvoke("PlayFuelAlarmSound");
				// Removing the rigidbody stops physics, so the rocket stays fixed once parented to
				// the satellite.
				Destroy(Rocket.Instance.RocketRigidbody);
				Rocket.Instance.RocketTransform.parent = tr_this;
				Rocket.Instance.enabled = false;

				if (Tutorial.Instance.isTutorial)
				{
					Tutorial.Instance.TutorialCompleted();
				}

				StartCoroutine(Global.GameWon());
			}
			else
			{
				if (b_showText)
				{
					GameObject flyingInfoText = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, Rocket.Instance.RocketTransform.position + new Vector3(0f, 10f, 0f), Quaternion.identity);
					flyingInfoText.GetComponent<FlyingScore>().o_text.text = "Collect at least\n1 helmet";
					b_showText = false;
					Invoke("ResetShowText", 1f);
					LevelHandler.Instance.PlaySound(LevelSound.CannotDock);
				}
			}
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

	private void ResetShowText()
	{
		b_showText = true;
	}
}
