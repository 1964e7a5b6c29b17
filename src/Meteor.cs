/*
 * Drives one meteor. Awake registers it in LevelHandler's shared count and list and keeps one
 * random sprite variant, and Start sizes it and puts its body to sleep. The sprite's visibility
 * callbacks then call Visible and NotVisible to wake or sleep its physics. Each unpaused frame, a
 * visible magnetic meteor pulls the rocket and an off-screen mini drifts toward
 * Global.v_levelOffset. Touching the rocket either collects the meteor (Crystal, Gold) or slows
 * and damages the rocket, and it records mission stats. Shot must run before DestroyMeteor for the
 * split or powerup to happen, and OnDisable undoes the registration made in Awake.
 */
using UnityEngine;
using System.Collections;

public class Meteor : MonoBehaviour {
	
	public MeteorType en_type; //type of the meteor. affects how it is spawned

	Transform tr_this;
	Rigidbody2D rb_this;

	public bool b_visible;

	public float f_minSpeed = 150f;
	public float f_maxSpeed = 180f;
	/// <summary>
	/// Index of the one sprite variant kept by Awake; the others are destroyed, so only
	/// go_variations[i_variation] may be used later. For Crystal and Gold, the last index is the
	/// big variant that pays double.
	/// </summary>
	int i_variation;

	public GameObject[] go_variations; //asteroid sprites
	public ParticleSystem ps_explode; //explode particle effect

	/// <summary>
	/// Applied once per Visible call when nonzero. Start sets it for minis, LeaveOrbit sets it when
	/// a meteor is flung out, and SplitMeteor sets it on spawned fractions.
	/// </summary>
	public Vector2 v_myForce = Vector2.zero;

	public float f_damageToRocket = 34f;

	/// <summary>
	/// For magnetic meteors, Start multiplies this by the meteor's scale; at scale 0.8 the pull
	/// radius is 20.
	/// </summary>
	float  f_magnetDist = 25f;
	
	/// <summary>
	/// Set by Shot and read by DestroyMeteor to decide whether a Regular meteor splits or a Unity
	/// meteor drops a powerup.
	/// </summary>
	bool b_shot;

	public Transform[] tr_halo;
	public GameObject go_magneticParticle;
	public float f_magnetStrength;

	float f_rocketDist;
	/// <summary>
	/// Current scales of the two halo rings, shrunk every frame in Update and reset to the base
	/// scale when they reach zero.
	/// </summary>
	float[] f_haloCurrScale = new float[2];
	float f_haloBaseScale;
	Vector3 v_pullRocket;
	
	public int i_goldGainOnShot; //how much gold when destroyed by autoaim

	public NearMissObject o_nearMiss;
	
	public bool IsRegular {
		get {
			return en_type == MeteorType.Regular || en_type == MeteorType.Mini;
		}
	}

	void Awake () {
		tr_this = transform;
		rb_this = GetComponent<Rigidbody2D>();

		// Minis and fractions are left out of MeteorCount; OnDisable uses the same test, so the
		// count stays balanced.
		if (en_type != MeteorType.Mini && en_type != MeteorType.Fraction) {
			LevelHandler.MeteorCount++;
		}

		LevelHandler.Instance.MeteorList.Add(tr_this);


		// Picks one variant at random, shows it and destroys the rest.
		if (go_variations.Length > 0) {
			i_variation = UnityEngine.Random.Range(0, go_variations.Length);

			for (int i = 0; i < go_variations.Length; i++) {
				if (i == i_variation) {
					go_variations[i].SetActive(true);
				} else {
					Destroy(go_variations[i]);
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		// A mini's force points from its local position back toward its parent's origin. For
		// example, localPosition (4,3) normalizes to (0.8,0.6); at speed 160 times -0.25 that
		// gives (-32,-24).
		if (en_type == MeteorType.Mini) {
			tr_this.localScale = Vector3.one * 0.25f;
			v_myForce = new Vector2(tr_this.localPosition.x, tr_this.localPosition.y);
			v_myForce.Normalize();
			v_myForce = v_myForce * UnityEngine.Random.Range(f_minSpeed, f_maxSpeed) * -0.25f;
		} else if (en_type == MeteorType.Fraction) {
			tr_this.localScale = Vector3.one * UnityEngine.Random.Range(0.2f, 0.4f);
		} else {
			// Regular-sized meteors get a scale of 0.5 to 1; SplitMeteor later reads this scale to
			// choose how many escape pods appear.
			tr_this.localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1f);
		}
		
		tr_this.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));


		if (en_type == MeteorType.Magnetic) {
			f_haloBaseScale = tr_halo[0].localScale.x;
			f_haloCurrScale[0] = f_haloBaseScale;
			f_haloCurrScale[1] = tr_halo[1].localScale.x;

			go_magneticParticle.SetActive(false);

			// The strength is multiplied in place, so the scaled value holds only as long as Start
			// runs once for this object.
			f_magnetStrength = tr_this.localScale.x * f_magnetStrength;
			f_magnetDist = tr_this.localScale.x * f_magnetDist;
		}

		// Fractions are already moving when spawned, so they are not put to sleep; all other types
		// sleep with the near-miss trigger off until they first become visible.
		if (en_type != MeteorType.Fraction) {
			rb_this.Sleep();
			o_nearMiss.gameObject.SetActive(false);
		}
	}

	void AddRotation() {
		// Range with int bounds excludes the upper bound, so sign is 0 or 1, giving a clockwise or
		// counter-clockwise spin.
		int sign = UnityEngine.Random.Range(0, 2);
		
		if (en_type == MeteorType.Mini) {
			if (sign == 0) {
				rb_this.AddTorque(UnityEngine.Random.Range(1f, 2f));
			} else {
				rb_this.AddTorque(UnityEngine.Random.Range(-1f, -2f));
			}
		} else if (en_type == MeteorType.Fraction) {
			if (sign == 0) {
				// Fractions spin hardest (375 to 500), regular types take 225 to 300 and minis
				// only 1 to 2.
				rb_this.AddTorque(UnityEngine.Random.Range(75f, 100f) * 5f);
			} else {
				rb_this.AddTorque(UnityEngine.Random.Range(-75f, -100f) * 5f);
			}
		} else {
			if (sign == 0) {
				rb_this.AddTorque(UnityEngine.Random.Range(75f, 100f) * 3f);
			} else {
				rb_this.AddTorque(UnityEngine.Random.Range(-75f, -100f) * 3f);
			}
		}
	}


	//same functions as for stars
	public void Visible() {
		// Every call adds fresh torque and, if set, v_myForce again, so a meteor that re-enters
		// view gets another impulse.
		rb_this.WakeUp();
		b_visible = true;

		o_nearMiss.gameObject.SetActive(true);

		AddRotation();
		
		if (en_type == MeteorType.Magnetic) {
			go_magneticParticle.SetActive(true);
		}

		if (v_myForce != Vector2.zero) {
			rb_this.AddForce(v_myForce);
		}
	}

	public void NotVisible() {
		rb_this.Sleep();
		b_visible = false;

		o_nearMiss.gameObject.SetActive(false);
		if (en_type == MeteorType.Magnetic) {
			go_magneticParticle.SetActive(false);
		}
	}

	void Update () {
		if (Global.b_gamePaused) {
			return;
		}

		if (en_type == MeteorType.Magnetic && b_visible) {
			// Each halo shrinks by half the base scale per second, so a full cycle lasts about two
			// seconds. The second halo starts from its own scale, which keeps the two rings out of
			// step.
			f_haloCurrScale[0] -= f_haloBaseScale * UnityEngine.Time.deltaTime * 0.5f;
			if (f_haloCurrScale[0] <= 0f) {
				f_haloCurrScale[0] = f_haloBaseScale;
			}
			f_haloCurrScale[1] -= f_haloBaseScale * UnityEngine.Time.deltaTime * 0.5f;
			if (f_haloCurrScale[1] <= 0f) {
				f_haloCurrScale[1] = f_haloBaseScale;
			}

			tr_halo[0].localScale = Vector3.one * f_haloCurrScale[0];
			tr_halo[1].localScale = Vector3.one * f_haloCurrScale[1];

			if (Rocket.Instance != null) {
				f_rocketDist = Vector3.Distance(tr_this.position, Rocket.Instance.RocketTransform.position);
				if (f_rocketDist < f_magnetDist) {
					v_pullRocket = tr_this.position - Rocket.Instance.RocketTransform.position;
					v_pullRocket.Normalize();
					// The pull weakens linearly with distance. At distance 10 inside a radius of
					// 20 the rocket gets half of f_magnetStrength, directed toward the meteor.
					v_pullRocket *= f_magnetStrength * (1f - f_rocketDist/f_magnetDist);
					Rocket.Instance.RocketRigidbody.AddForce(v_pullRocket);
				}
			}
		} else if (en_type == MeteorType.Mini && !b_visible) {

			// Off-screen minis creep toward the level offset at 30 units per second.
			tr_this.position = Vector3.MoveTowards(tr_this.position, Global.v_levelOffset, UnityEngine.Time.deltaTime * 30f);
		}
	}

	//this accounts for every collision that this meteor could have and determines what should be done on rocket/gem object
	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.tag == "Rocket") {
			// Cancels the pending near-miss, because a hit is not a near miss.
			o_nearMiss.Spoil();

			if (en_type == MeteorType.Crystal) {
				// Only the last variant counts as a big gem, which calls BigGemMined and shows 2
				// instead of 1.
				if (i_variation != go_variations.Length - 1) {
					Collectibles.Instance.GemMined();

					GameObject o_go = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gem, tr_this.position, Quaternion.identity);
					o_go.GetComponent<FlyingScore>().o_text.text = "1";
				} else {
					Collectibles.Instance.BigGemMined();

					GameObject o_go = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gem, tr_this.position, Quaternion.identity);
					o_go.GetComponent<FlyingScore>().o_text.text = "2";
				}

				MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGemMeteor, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGemMeteorGlobal, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGemMeteorExactly, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectGemMeteor, 1);

				Collectibles.Instance.PlaySound(CollectibleSound.GemPickup);
				Destroy(gameObject);
			} else if (en_type == MeteorType.Gold) {
				if (Tutorial.Instance.isTutorial) {
					Tutorial.Instance.GoldMeteorCollected();
				}

				if (i_variation != go_variations.Length - 1) {
					Collectibles.Instance.GoldMined();

					GameObject o_go = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, tr_this.position, Quaternion.identity);
					o_go.GetComponent<FlyingScore>().o_text.text = Collectibles.Instance.i_coinAddedMining.ToString();
				} else {
					Collectibles.Instance.BigGoldMined();

					GameObject o_go = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, tr_this.position, Quaternion.identity);
					// The big gold variant shows twice the mining coin amount.
					o_go.GetComponent<FlyingScore>().o_text.text = (Collectibles.Instance.i_coinAddedMining * 2).ToString();
				}

				MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGoldMeteor, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGoldMeteorGlobal, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGoldMeteorExactly, 1);
				MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectGoldMeteor, 1);

				Collectibles.Instance.PlaySound(CollectibleSound.GoldPickup);
				Destroy(gameObject);
			} else {
				Rocket.Instance.SlowDownRocket();

				if (en_type == MeteorType.Magnetic) {
					LevelHandler.Instance.PlaySound(LevelSound.MagneticMeteorHit);
				} else {
					LevelHandler.Instance.PlaySound(LevelSound.MeteorHit);
				}

				// Minis knock the rocket around with CollisionRotate; every other type calls
				// Damaged and Collided.
				if (en_type == MeteorType.Mini) {
					Rocket.Instance.CollisionRotate(f_damageToRocket, tr_this.position);
				} else {
					Rocket.Instance.Damaged(f_damageToRocket);
					Rocket.Instance.Collided(tr_this.position);
				}

				if (en_type == MeteorType.Magnetic) {
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMagneticMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMagneticMeteorGlobal, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollideMagneticMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMagneticMeteorExactly, 1);
				} else if (en_type == MeteorType.Unity) {
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideUnityMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideUnityMeteorGlobal, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollideUnityMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideUnityMeteorExactly, 1);
				} else if (en_type == MeteorType.Fraction) {
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideFractionMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideFractionMeteorGlobal, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollideFractionMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideFractionMeteorExactly, 1);
				} else if (en_type == MeteorType.Mini) {
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMiniMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMiniMeteorGlobal, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollideMiniMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMiniMeteorExactly, 1);
				} else {
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMeteorGlobal, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollideMeteor, 1);
					MissionHandler.Instance.AddIntStat(MissionTaskType.CollideMeteorExactly, 1);
				}
			}
		}
	}
	
	public void LeaveOrbit(Vector3 av_pos) {
		// Only meteors still under an orbit parent whose name starts with "Parent" react. They are
		// moved to the stationary parent and pushed directly away from av_pos at a random speed.
		if (tr_this.parent.name.StartsWith("Parent")) {
			tr_this.parent = LevelHandler.Instance.tr_stationaryParent;
			v_myForce = tr_this.position - av_pos;
			v_myForce.Normalize();
			v_myForce = v_myForce * UnityEngine.Random.Range(f_minSpeed, f_maxSpeed);
			rb_this.AddForce(v_myForce);
		}
	}

	//destroyed by autoaim finger
	public void Shot() {
		b_shot = true;

		if (i_goldGainOnShot > 0) {
			Rocket.Instance.ObjectShot();
			// The gold reward scales with the rocket's chain; 5 gold at a chain of 3 pays and
			// shows 15.
			Collectibles.Instance.MeteorDestroyed(i_goldGainOnShot * Rocket.Instance.ChainCounter);

			GameObject o_go = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, tr_this.position, Quaternion.identity);
			o_go.GetComponent<FlyingScore>().o_text.text = Global.BigNumber((i_goldGainOnShot * Rocket.Instance.ChainCounter));
		}

		if (en_type == MeteorType.Magnetic) {
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMagneticMeteors, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMagneticMeteorsGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMagneticMeteorsExactly, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotShootMagneticMeteors, 1);
		} else if (en_type == MeteorType.Unity) {
			if (Tutorial.Instance.isTutorial) {
				Tutorial.Instance.UnityMeteorShot();
			}
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootUnityMeteors, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootUnityMeteorsGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootUnityMeteorsExactly, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotShootUnityMeteors, 1);
		} else if (en_type == MeteorType.Fraction) {
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootFractionMeteors, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootFractionMeteorsGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootFractionMeteorsExactly, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotShootFractionMeteors, 1);
		} else if (en_type == MeteorType.Mini) {
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMiniMeteors, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMiniMeteorsGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMiniMeteorsExactly, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotShootMiniMeteors, 1);
		} else {
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMeteors, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMeteorsGlobal, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.ShootMeteorsExactly, 1);
			MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotShootMeteors, 1);
		}
	}

	//to make sure that the particle emitter would have a chance (since it is a child of the parent object some updates should still be performaed after it is disabled/destroyed)
	public void CallDestroyCoroutine() {
		StartCoroutine(DestroyMeteor());
	}

	//destroys the object
	public IEnumerator DestroyMeteor() {
		//cannot shoot it again
		if (en_type == MeteorType.Mini) {
			// Turning the component off stops Update, so the mini no longer moves.
			enabled = false;
		}

		// The explosion effect and sound play only if the kept sprite is visible to some camera.
		// The particle system is detached so it can finish for 3 seconds after the meteor is gone.
		if (go_variations[i_variation].GetComponent<SpriteRenderer>().isVisible == true) {
			if (ps_explode != null) {
				ps_explode.Play();
				ps_explode.transform.parent = null;
				Destroy(ps_explode.gameObject, 3f);
			}

			if (en_type == MeteorType.Regular) {
				LevelHandler.Instance.PlaySound(LevelSound.BigMeteorExplosion);
			} else if (en_type == MeteorType.Fraction || en_type == MeteorType.Mini) {
				LevelHandler.Instance.PlaySound(LevelSound.SmallMeteorExplosion);
			} else if (en_type == MeteorType.Magnetic) {
				LevelHandler.Instance.PlaySound(LevelSound.MagneticMeteorExplosion);
			}
		}


		// The collider and sprite go off at once so nothing can hit or see the meteor during the
		// half-second wait before it is destroyed.
		go_variations[i_variation].GetComponent<Collider2D>().enabled = false;
		go_variations[i_variation].SetActive(false);


		if (en_type == MeteorType.Regular && b_shot) {
			if (Tutorial.Instance.isTutorial) {
				Tutorial.Instance.MeteorShot();
			}

			SplitMeteor();
		} else if (en_type == MeteorType.Unity && b_shot) { //if unity mineral exploded spawn a powerup
			Instantiate(GlobalParamsHolder.Instance.go_powerupPrefab, tr_this.position, Quaternion.identity);
		}

		yield return new WaitForSeconds(0.5f);

		Destroy(gameObject);
	}

	//on shot regular meteors have a chance to explode into fragments that would also move around
	void SplitMeteor() {
		int i_podCount = 0;
		Vector2 v_addForce = Vector3.zero;

		if (!Tutorial.Instance.isTutorial) {
			// Outside the tutorial, only values 81 to 99 (19%) produce pods. Pod count then
			// depends on scale: above 0.9 gives 3, above 0.8 gives 2, otherwise 1. In the other
			// 81% all three slots become fractions.
			int i_random = UnityEngine.Random.Range(0, 100);
			
			if (i_random > 80) {
				if (tr_this.localScale.x > 0.9f) {
					i_podCount = 3;
				} else if (tr_this.localScale.x > 0.8f) {
					i_podCount = 2;
				} else {
					i_podCount = 1;
				}
			}
		} else {
			i_podCount = 1;
		}

		for (int i = 0; i < 3; i++) { //three split objects could be spawned. if they are not, then a visual escape pod is spawned instead
			GameObject o_go;

			// The first i_podCount slots become escape pods and the rest become fractions.
			if (i > i_podCount - 1) {
				o_go = Instantiate(GlobalParamsHolder.Instance.go_meteorFractionPrefab);
			} else {
				o_go = Instantiate(GlobalParamsHolder.Instance.go_escapePodPrefab);
			}
			
			// Slot 0 spawns above, slots 1 and 2 below right and below left. At speed 160, slot 0
			// gets force (0,320).
			switch (i) {
			case 0:
				o_go.transform.position = tr_this.position + new Vector3(0f, 2f, 0f);
				v_addForce = new Vector2(0, 1) * UnityEngine.Random.Range(f_minSpeed, f_maxSpeed) * 2f;
				break;
			case 1:
				o_go.transform.position = tr_this.position + new Vector3(2.5f, -2f, 0f);
				v_addForce = new Vector2(0.5f, -0.7f) * UnityEngine.Random.Range(f_minSpeed, f_maxSpeed) * 2f;
				break;
			case 2:
				o_go.transform.position = tr_this.position + new Vector3(-2.5f, -2f, 0f);
				v_addForce = new Vector2(-0.5f, -0.7f) * UnityEngine.Random.Range(f_minSpeed, f_maxSpeed) * 2f;
				break;
			}

			// In the tutorial the escape pods get no push and stay in place; fractions are still
			// pushed.
			if (Tutorial.Instance.isTutorial && i < i_podCount) {
			} else {
				o_go.GetComponent<Rigidbody2D>().AddForce(v_addForce);
			}

			o_go.transform.parent = LevelHandler.Instance.tr_stationaryParent;

			if (o_go.GetComponent<Meteor>() != null) {
				// Stores the push on spawned fractions so Visible applies it again when they come
				// into view.
				o_go.GetComponent<Meteor>().v_myForce = v_addForce;
			}
		}
	}

	//destroyed through the asteroid mining
	public void MineCollision() {
		CallDestroyCoroutine();
	}


	void OnDisable() {
		if (en_type != MeteorType.Mini && en_type != MeteorType.Fraction) {
			LevelHandler.MeteorCount--;
		}

		// Removes the transform that Awake added to MeteorList.
		LevelHandler.Instance.MeteorList.RemoveAt(LevelHandler.Instance.MeteorList.IndexOf(tr_this));
	}
}
