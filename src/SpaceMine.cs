/*
 * Runs a floating mine. Its rigidbody sleeps until its sprite becomes visible. Trigger contact
 * damages and spins the rocket, passes meteors to their mine-collision handling, and destroys
 * pods. Laser shots bounce off its shield for the first three hits, and the fourth explodes it,
 * counting mission stats and paying coins scaled by the rocket's chain counter. An explosion
 * detaches the particles, then fades the mine over half a second before destroying it.
 */
using UnityEngine;

public class SpaceMine : MonoBehaviour 
{
	private Transform tr_this;
	private float f_time;
	private float f_speed;
	private Vector3 v_pos;
	public SpriteRenderer o_myRenderer;
	public SpriteRenderer o_otherRenderer;
	private float f_explodeTimer;
	public ParticleSystem ps_explode;
	public SpriteRenderer o_shield;
	private int i_hits;
	private float f_shieldTimer;
	public NearMissObject o_nearMiss;
	public float f_damageToRocket = 14.0f;
	public Rotate[] o_rotateScripts;

	private Rigidbody2D rb_this;

	void Awake()
	{
		tr_this = transform;
		rb_this = GetComponent<Rigidbody2D>();
	}

	void Start()
	{
		f_speed = UnityEngine.Random.Range(-2f, 2f);
		// Doubling pushes speeds under 0.5 in magnitude to at least 0.5 while keeping the sign; 0
		// would never get there, so it becomes 0.5.
		if (f_speed == 0f) f_speed = 0.5f;
		while (Mathf.Abs(f_speed) < 0.5f)
			f_speed *= 2f;

		// Physics stays asleep until Visible wakes it.
		rb_this.Sleep();
	}

	void Update()
	{
		if (Global.b_gamePaused)
			return;

		if (f_explodeTimer > 0)
		{
			// Alpha starts at 1 (0.5 × 2) and reaches 0 as the timer runs out.
			o_myRenderer.color = new Color(1f, 1f, 1f, f_explodeTimer * 2f);
            f_explodeTimer -= Time.deltaTime;
			if (f_explodeTimer <= 0)
				Destroy(gameObject);
		}

		if (f_shieldTimer > 0)
		{
			o_shield.color = new Color(1f, 1f, 1f, f_shieldTimer);
			// The shield flash fades from 1 to 0 in about a third of a second.
			f_shieldTimer -= Time.deltaTime * 3f;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
        // Off-screen mines ignore triggers.
        if (!o_myRenderer.isVisible)
            return;

		if (f_explodeTimer > 0)
			return;

		if (other.tag == "Rocket")
		{
			o_nearMiss.Spoil();

			if (Rocket.Instance != null)
				Rocket.Instance.CollisionRotate(f_damageToRocket, transform.position);

			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMine, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMineGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollideMine, 1);

			Explode();
		}
		else if (other.tag == "Meteor")
		{
			// A meteor's collider sits on a child object, so its Meteor component is fetched from
			// the parent.
			other.transform.parent.GetComponent<Meteor>().MineCollision();
		}
		else if (other.tag == "Pod")
		{
			Destroy(other.gameObject);
		}
	}

	private void Explode()
	{
        LevelHandler.Instance.PlaySound(LevelSound.MineExplosion);
		ps_explode.Play();
		// Detached so the effect survives the mine's own destruction; it is removed after 3
		// seconds.
		ps_explode.transform.parent = null;
		Destroy(ps_explode.gameObject, 3f);
		o_otherRenderer.enabled = false;

		f_explodeTimer = 0.5f;
	}

	public void Shot(Laser o_laser)
	{
		// Already exploding; a shot during the fade counts nothing again.
		if (f_explodeTimer > 0)
			return;

		// Hits 0–2 reflect the laser; the fourth shot, with i_hits at 3, destroys the mine.
		if (i_hits < 3)
		{
			o_laser.ChangeDirection();
            f_shieldTimer = 1.0f;
		}
		else
		{
			Destroy(o_laser.gameObject);
			Explode();

			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMines, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMinesGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMinesExactly, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotShootMines, 1);

			Rocket.Instance.ObjectShot();
			GameObject flyingInfoText = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, tr_this.position, Quaternion.identity);
			// The reward scales with the chain, e.g. a chain counter of 3 pays 30 coins.
			flyingInfoText.GetComponent<FlyingScore>().o_text.text = Global.BigNumber(10 * Rocket.Instance.ChainCounter); 
			Collectibles.Instance.AddLevelCoins(10 * Rocket.Instance.ChainCounter);
		}
		
		i_hits ++;
	}

	public void Visible()
	{
		// Expects at least two Rotate scripts in the array.
		o_rotateScripts[0].enabled = true;
		o_rotateScripts[1].enabled = true;

		rb_this.WakeUp();
	}

	public void NotVisible()
	{
		o_rotateScripts[0].enabled = false;
		o_rotateScripts[1].enabled = false;

		rb_this.Sleep();
	}
}
