/*
 * Runs the player's ship. Awake reads this ship's upgrade levels from PlayerPrefs and scales
 * health, fuel, laser and powerup values from them. After Launch, each FixedUpdate applies thrust
 * and turning, burns fuel, runs autofire bursts or recharges the laser, counts down powerup timers
 * and regenerates health. Other scripts call the public methods (Damaged, Brake, TryFireLaser,
 * refills) and read the 0–1 ratio properties for the HUD. A run ends when fuel reaches zero and no
 * extra-fuel offer applies, or when health reaches zero through GameOverCoroutine.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour {
    
    /// <summary>
    /// Set in Awake and cleared in OnDisable. If several rockets exist, the one whose Awake ran
    /// last is held.
    /// </summary>
    internal static Rocket Instance;
    /// <summary>
    /// Scratch PlayerPrefs key, rebuilt in Awake for each upgrade as
    /// "Upgrade_&lt;type&gt;_&lt;shipID&gt;".
    /// </summary>
    private string key;

    /// <summary>
    /// When false, FixedUpdate only runs the explosion fade. The fuel-out branch and
    /// GameOverCoroutine both clear it.
    /// </summary>
    public bool b_enabled = true;
    /// <summary>
    /// Chooses which upgrade keys are read and which laser prefab is spawned. It also switches the
    /// ship-0 branches in the thruster methods.
    /// </summary>
    public int i_shipID;
    public bool invincible;
    
    public float minSpeed = 12f;
    public float maxSpeed = 50f;
    public float speedDecrease = 10f;
    public float fuelDecreasePercent = 10f;
    /// <summary>
    /// Rises by deltaTime each physics step after launch until it reaches at least 1, so the engine
    /// force ramps in over about a second.
    /// </summary>
    private float thrust;
    public float speedIncreaseRate = 0.25f;
    public float f_speedUp = 2f;
    public float f_cameraMaxSize = 70f;

    private bool b_launched;
    private Vector2 movementDirection = Vector2.zero;

    private Vector2 targetVelocity;
    private Vector2 deltaVelocity;
    private float currSpeed;

    /// <summary>
    /// Only x is read: its sign chooses the turn direction and its size scales the rotation.
    /// </summary>
    public Vector2 moveInput;
    /// <summary>
    /// Degrees of rotation per physics step for a full input. Awake adds 0.4 for each Steering
    /// upgrade level.
    /// </summary>
    public float turningSpeed;

    private Transform tr_this;
    private Rigidbody2D rb_this;
    private PolygonCollider2D coll_this;

    private SpriteRenderer sr_this;
    private float f_explodeTimer;

    public float CurrSpeed { get { return currSpeed; } }
    /// <summary>
    /// Where currSpeed sits between minSpeed and maxSpeed. With 12 and 50, a speed of 31 gives 0.5.
    /// Speed-up always reports 1.
    /// </summary>
    public float SpeedValue { get { return b_speedUp ? 1f : (currSpeed - minSpeed) / (maxSpeed - minSpeed); } }
    public Transform RocketTransform { get { return tr_this; } }
    public Rigidbody2D RocketRigidbody { get { return rb_this; } }

    #region ROCKET HEALTH
    public float f_baseHealth = 100f;
    private float f_healthUpgrade;
    private float f_currHealth;

    public float f_healthRechargeBase = 1f;
    public float f_healthRechargeRate = 0.3f;
    private float f_healthRechargeUpgrade;
    private float f_currHealthRecharge;
    /// <summary>
    /// Seconds until the next regeneration tick. It is reset to 1 after each tick.
    /// </summary>
    private float f_healthRechargeCounter;

    public SpriteRenderer o_shield;
    public Color c_lifeMax;
    public Color c_lifeMiddle;
    public Color c_lifeMin;
    private Color c_temp;
    /// <summary>
    /// Seconds of spin left after CollisionRotate. FixedUpdate rotates by it and counts it down.
    /// </summary>
    private float f_mineRot;

    private float f_healthBarPulseTime;
    #endregion

    #region HEALTH INFINITY POWERUP
    public float f_healthPUBaseTime = 10f;
    public float f_healthPUUpgradeTime = 2f;
    /// <summary>
    /// Seconds of damage immunity left. FullRepair sets it and Damaged checks it.
    /// </summary>
    private float f_infiniteHealth;
    private float f_infHealthUpgrade;
    #endregion

    #region ROCKET EXPLOSION
    public ParticleSystem ps_explode;
    #endregion

    #region ROCKET FUEL
    public float f_baseFuel = 10f;
    private float f_fuelUpgrade;
    public float f_fuelDropRate = 3f;
    private float f_currFuel;
    private float f_fuelBarPulseTime;
    #endregion

    #region FUEL INFINIFY POWERUP
    public float f_fuelPUBaseTime = 10f;
    public float f_fuelPUUpgradeTime = 2f;

    private float f_infiniteFuel;
    private float f_infFuelUpgrade;
    #endregion

    #region LASER CORNON
    public float f_laserBaseCharge = 10f;
    public float f_laserFireCost = 2f;
    private float f_laserChargeUpgrade;
    private float f_laserCharge;
    public float f_laserRecharge = 1f;

    public float f_laserPUBaseTime = 10f;
    public float f_laserPUUpgradeTime = 2f;

    /// <summary>
    /// While positive, shots cost no charge, use tr_PUlaserTargets, and the autofire countdown runs
    /// twice as fast.
    /// </summary>
    private float f_laserPUduration;
    private float f_laserPUUpgrade;

    public float f_autoFireRate = 0.3f;
    public float f_autoFireDecrease = 0.025f;
    private float f_autoFireUpgrade;
    /// <summary>
    /// Countdown to the next autofire event. ResetAutoFire sets it to f_autoFireRate minus the
    /// upgrade.
    /// </summary>
    private float f_currAutoFireRate;

    public Transform[] tr_laserTargets;
    public Transform[] tr_PUlaserTargets;

    public float f_burstRate = 0.25f;
    private bool b_burst;
    /// <summary>
    /// Set from the upgrade level in Awake. Each burst fires i_maxBurst + 1 shots.
    /// </summary>
    private int i_maxBurst;
    private int i_currBurst;

    /// <summary>
    /// Count of consecutive hits spaced closer than f_chainInterval, kept by ObjectShot.
    /// </summary>
    private int i_chainCounter = 1;
    public float f_chainInterval = 0.5f;
    private float f_chainTimer;
    #endregion

    #region SOUNDS
    public AudioSource[] as_sounds;
    #endregion

    #region MAGNETIC POWERUP
    public Transform tr_halo;
    private float f_haloBaseScale;
    private float f_haloCurrScale;

    public float f_magneticPUBaseTime = 10f;
    public float f_magneticPUUpgradeTime = 2f;
    private float f_magneticTimer;
    #endregion

    #region THRUSTERS
    public ParticleSystem[] ps_mainThrusters;
    public ParticleSystem[] ps_maneuverThrusters;
    public ParticleSystem ps_brakeThruster;
    public ParticleSystem[] ps_speedupThrusters;
    /// <summary>
    /// Tracks the last maneuver state so FixedUpdate restarts the particles only when the direction
    /// changes.
    /// </summary>
    private ManeuverDirection en_currManeuverDir = ManeuverDirection.Off;
    #endregion

    #region SPEED UP POWERUP
    private bool b_speedUp;
    #endregion

    private void Awake() {
        Instance = this;

        #region APPLY UPGRADES
        // health
        key = "Upgrade_" + UpgradeType.Shield.ToString() + "_" + i_shipID;
        // Each Shield level adds 20% of base health. Three levels with base 100 give 160.
        // PlayerPrefs.GetInt returns 0 for a missing key, so an unbought upgrade adds nothing.
        f_healthUpgrade = PlayerPrefs.GetInt(key) * (0.2f * f_baseHealth);
        f_currHealth = f_baseHealth + f_healthUpgrade;

        // steering
        key = "Upgrade_" + UpgradeType.Steering.ToString() + "_" + i_shipID;
        turningSpeed += PlayerPrefs.GetInt(key) * 0.4f;

        // fuel
        key = "Upgrade_" + UpgradeType.FuelAmount.ToString() + "_" + i_shipID;
        // Each level adds 12.5% of base fuel. Two levels with base 10 give 12.5 fuel.
        f_fuelUpgrade = PlayerPrefs.GetInt(key) * (0.125f * f_baseFuel);
        f_currFuel = f_baseFuel + f_fuelUpgrade;

        // laser
        key = "Upgrade_" + UpgradeType.LaserAmount.ToString() + "_" + i_shipID;
        f_laserChargeUpgrade = PlayerPrefs.GetInt(key) * (0.125f * f_laserBaseCharge);
        f_laserCharge = f_laserBaseCharge + f_laserChargeUpgrade;

        key = "Upgrade_" + UpgradeType.LaserReload.ToString() + "_" + i_shipID;
        // Each level raises manual recharge by 0.125 charge per second.
        f_laserRecharge += PlayerPrefs.GetInt(key) * 0.125f;

        // autofire
        key = "Upgrade_" + UpgradeType.AutoFireRate.ToString() + "_" + i_shipID;
        // Each level shortens the autofire interval. Level 4 with defaults gives 0.3 - 4 × 0.025 =
        // 0.2 s.
        f_autoFireUpgrade = PlayerPrefs.GetInt(key) * f_autoFireDecrease;

        // Reads the same AutoFireRate key, so the burst length equals that upgrade level.
        i_maxBurst = PlayerPrefs.GetInt(key);
        ResetAutoFire();

        // magnetic field pu
        key = "Upgrade_" + UpgradeType.MagneticPUDuration.ToString() + "_" + i_shipID;
        // The upgrade is folded into the base time, so StartMagneticEffect needs no separate
        // upgrade term.
        f_magneticPUBaseTime += PlayerPrefs.GetInt(key) * f_magneticPUUpgradeTime;

        // shield pu
        key = "Upgrade_" + UpgradeType.ShieldPUDuration.ToString() + "_" + i_shipID;
        f_infHealthUpgrade = PlayerPrefs.GetInt(key) * f_healthPUUpgradeTime;

        // fuel pu
        key = "Upgrade_" + UpgradeType.FuelPUDuration.ToString() + "_" + i_shipID;
        f_infFuelUpgrade = PlayerPrefs.GetInt(key) * f_fuelPUUpgradeTime;

        // laser pu
        key = "Upgrade_" + UpgradeType.LaserPUDuration.ToString() + "_" + i_shipID;
        f_laserPUUpgrade = PlayerPrefs.GetInt(key) * f_laserPUUpgradeTime;

        // shield recharge
        key = "Upgrade_" + UpgradeType.ShieldRecharge.ToString() + "_" + i_shipID;
        f_healthRechargeUpgrade = PlayerPrefs.GetInt(key) * f_healthRechargeRate;
        f_currHealthRecharge = f_healthRechargeBase + f_healthRechargeUpgrade;
        #endregion

        tr_this = transform;
        rb_this = GetComponent<Rigidbody2D>();
        coll_this = GetComponent<PolygonCollider2D>();
        // The collider stays off until Launch, so nothing can hit the rocket before launch.
        coll_this.enabled = false;

        sr_this = GetComponent<SpriteRenderer>();
    }

    private void Start() {
        currSpeed = minSpeed;
        // The authored halo size; the magnetic pulse shrinks from it and wraps back to it.
        f_haloBaseScale = tr_halo.localScale.x;
        f_haloCurrScale = f_haloBaseScale;
        // The first health regeneration tick comes one second after start.
        f_healthRechargeCounter = 1f;
    }

    private void OnDisable() {
        Rocket.Instance = null;
    }

    public void Launch() {
        b_launched = true;
        coll_this.enabled = true;
        PlaySound(RocketSound.DriveMain);
        SetMainThrusters(true);

        GameObject.Instantiate(GlobalParamsHolder.Instance.go_indicatorPrefab);
    }

    private void FixedUpdate() {
        #region EXPLOSION FADE
        // Runs before the b_enabled check, so the sprite still fades after game over. Alpha starts
        // at 0.5 × 2 = 1 and reaches 0 after half a second.
        if (f_explodeTimer > 0f) {
            sr_this.color = new Color(1f, 1f, 1f, f_explodeTimer * 2f);
            f_explodeTimer -= Time.deltaTime;
        }
        #endregion

        if (!b_enabled) return;

        // The exact zero test works because Damaged clamps health with Mathf.Max to exactly 0.
        if (Global.b_gamePaused || !b_launched || f_currHealth == 0f) return;

        #region MOVEMENT
        if (b_launched && thrust < 1f) {
            thrust += Time.deltaTime;
        }

        // Force is applied along the rocket's local up. With thrust 1, currSpeed 20 and speed-up
        // factor 2, the force magnitude is 40.
        if (f_currFuel > 0f) {
            movementDirection = new Vector2(0f, thrust != 0f ? 1f : 0f);
            movementDirection = tr_this.TransformDirection(movementDirection);
            movementDirection.Normalize();
            // By default speed climbs 0.25 per second up to maxSpeed. Turning below adds a second
            // increment in the same step.
            currSpeed = Mathf.Min(maxSpeed, currSpeed + (Time.deltaTime * speedIncreaseRate));
            targetVelocity = movementDirection * thrust * currSpeed * (b_speedUp ? f_speedUp : 1f);
            rb_this.AddForce(targetVelocity);
        }
        #endregion

        #region TURNING
        if (moveInput.x != 0 && f_currFuel > 0f) {
            tr_this.Rotate(new Vector3(0, 0, moveInput.x * turningSpeed));
            currSpeed = Mathf.Min(maxSpeed, currSpeed + (Time.deltaTime * speedIncreaseRate));
            // Turning burns fuel on top of the base burn in the FUEL section, unless infinite fuel
            // is active.
            if (f_infiniteFuel <= 0f)
                f_currFuel = Mathf.Max(f_currFuel - Time.deltaTime * f_fuelDropRate, 0f);

            if (!as_sounds[(int)RocketSound.Turn].isPlaying && Global.b_soundEnabled)
                as_sounds[(int)RocketSound.Turn].Play();

            if (moveInput.x < 0 && en_currManeuverDir != ManeuverDirection.Left)
                SetManeuverThrusters(ManeuverDirection.Left);
            else if (moveInput.x > 0 && en_currManeuverDir != ManeuverDirection.Right)
                SetManeuverThrusters(ManeuverDirection.Right);
        } else {
            if (en_currManeuverDir != ManeuverDirection.Off)
                SetManeuverThrusters(ManeuverDirection.Off);

            if (as_sounds[(int)RocketSound.Turn].isPlaying)
                as_sounds[(int)RocketSound.Turn].Stop();
        }
        #endregion

        #region FUEL
        if (f_infiniteFuel <= 0f)
            f_currFuel = Mathf.Max(f_currFuel - Time.deltaTime * f_fuelDropRate * (b_speedUp ? 1.5f : 1f), Tutorial.Instance.isTutorial ? (f_baseFuel + f_fuelUpgrade) * 0.21f : 0f);

        if (f_currFuel == 0f) {
            // With at least 20 gems and the extra-fuel flag, the game pauses on the extra-fuel
            // overlay instead of ending. The rocket stays enabled.
            if (Collectibles.Instance.Gems >= 20 && Global.b_bringinExtraFuel) {
                GameMenu.Instance.SetGamePaused(true);
                GameMenu.Instance.ChangeOverlay(OverlayState.ExtraFuel);
            } else {
                GameMenu.Instance.go_outofFuel.SetActive(true);
                SetMainThrusters(false);
                b_enabled = false;
                as_sounds[(int)RocketSound.DriveMain].Stop();
                CancelInvoke("PlayFuelAlarmSound");
                CancelInvoke("PulseFuelBarBG");
                GameMenu.Instance.o_fuelBarBG.color = new Color(1f, 1f, 1f, 1f);
                StartCoroutine(Global.GameOver());
                // The alarm below would start again this step.
                return;
            }
        }

        // The fuel alarm sound and bar pulse start and stop together, so checking one invoke tells
        // the state of both.
        if (FuelLevel < 0.2f && !IsInvoking("PlayFuelAlarmSound")) {
            InvokeRepeating("PlayFuelAlarmSound", 2f, 2f);
            InvokeRepeating("PulseFuelBarBG", 0.03f, 0.03f);
        } else if (FuelLevel >= 0.2f && IsInvoking("PlayFuelAlarmSound")) {
            CancelInvoke("PlayFuelAlarmSound");
            CancelInvoke("PulseFuelBarBG");
            GameMenu.Instance.o_fuelBarBG.color = new Color(1f, 1f, 1f, 1f);
        }
        #endregion

        #region LASER CANNON
        // In autofire mode the laser charge is not recharged. The countdown runs only once
        // Earth.EarthLeft is true or during the tutorial.
        if (Global.b_autofire) {
            if (Earth.Instance.EarthLeft || Tutorial.Instance.isTutorial) {
                f_currAutoFireRate -= Time.deltaTime * (f_laserPUduration > 0f ? 2f : 1f);
                // The first expiry only arms a burst. Later expiries each fire and count
                // i_currBurst down to -1. With i_maxBurst 2, the shots come at 0.25 s steps, three
                // in all, before the normal interval resets.
                if (f_currAutoFireRate < 0f) {
                    if (!b_burst) {
                        b_burst = true;
                        i_currBurst = i_maxBurst;
                        f_currAutoFireRate = f_burstRate;
                    } else {
                        StartCoroutine(FireLaser());
                        f_currAutoFireRate = f_burstRate;
                        i_currBurst--;
                        if (i_currBurst < 0) {
                            b_burst = false;
                            ResetAutoFire();
                        }
                    }
                }
            }
        } else {
            // Manual mode recharges the charge that TryFireLaser spends.
            ChargeLaser();
        }
        #endregion

        #region MINE
        if (f_mineRot > 0f) {
            f_mineRot -= Time.deltaTime;
            // Spin slows linearly: from 11.25 degrees per step at 1.5 s left down to zero.
            tr_this.Rotate(new Vector3(0f, 0f, 7.5f) * f_mineRot);
        }
        #endregion

        #region HEALTH
        // Below a quarter of maximum health, the alarm repeats every 2 s and the bar pulses every
        // 0.03 s.
        if (Health < 0.25f && !IsInvoking("PlayHealthAlarmSound")) {
            InvokeRepeating("PlayHealthAlarmSound", 2f, 2f);
            InvokeRepeating("PulseHealthBarBG", 0.03f, 0.03f);
        } else if (Health >= 0.25f && IsInvoking("PlayHealthAlarmSound")) {
            CancelInvoke("PlayHealthAlarmSound");
            CancelInvoke("PulseHealthBarBG");
            GameMenu.Instance.o_healthBarBG.color = new Color(1f, 1f, 1f, 1f);
        }
        #endregion

        if (f_infiniteHealth > 0f) f_infiniteHealth -= Time.deltaTime;
        if (f_infiniteFuel > 0f) f_infiniteFuel -= Time.deltaTime;
        if (f_laserPUduration > 0f) f_laserPUduration -= Time.deltaTime;

        #region MAGNETIC SHIELD POWERUP
        if (f_magneticTimer > 0f) {
            // The halo shrinks by half its base size per second and snaps back to full at zero, so
            // it cycles every two seconds.
            f_haloCurrScale -= f_haloBaseScale * Time.deltaTime * 0.5f;
            if (f_haloCurrScale <= 0f) f_haloCurrScale = f_haloBaseScale;
            tr_halo.localScale = Vector3.one * f_haloCurrScale;

            f_magneticTimer -= Time.deltaTime;
            if (f_magneticTimer < 0f) {
                tr_halo.gameObject.SetActive(false);
            }
        }
        #endregion

        // The engine sound pitch doubles while speed-up is on.
        as_sounds[(int)RocketSound.DriveMain].pitch = b_speedUp ? 2f : 1f;

        for (int i = 0; i < ps_speedupThrusters.Length; i++) {
            if (b_speedUp && !ps_speedupThrusters[i].isPlaying) {
                ps_speedupThrusters[i].Play();
            } else if (!b_speedUp && ps_speedupThrusters[i].isPlaying) {
                ps_speedupThrusters[i].Stop();
            }
        }

        // Seconds since the last hit, read by ObjectShot.
        f_chainTimer += Time.deltaTime;

        f_healthRechargeCounter -= Time.deltaTime;
        // Once per second, health gains f_currHealthRecharge, capped at maximum. Base 1 with two
        // ShieldRecharge levels at 0.3 gives 1.6 per second.
        if (f_healthRechargeCounter < 0f) {
            f_healthRechargeCounter = 1f;
            f_currHealth += f_currHealthRecharge;
            if (f_currHealth > f_baseHealth + f_healthUpgrade) f_currHealth = f_baseHealth + f_healthUpgrade;
        }
    }

    #region ROCKET HEALTH
    /// <summary>
    /// Fraction of maximum health, so 80 of 160 gives 0.5. Damaged uses it for the shield colour.
    /// </summary>
    public float Health { get { return f_currHealth / (f_baseHealth + f_healthUpgrade); } }
    public float HealthValue { get { return f_currHealth; } }
    public float HealthPUValue { get { return f_infiniteHealth / (f_healthPUBaseTime + f_infHealthUpgrade); } }

    /// <summary>
    /// Does nothing during immunity, when invincible, or when health is already zero, so
    /// GameOverCoroutine starts only once. In the tutorial, health is floored at 10%.
    /// </summary>
    public void Damaged(float af_damage) {
        if (f_infiniteHealth > 0 || invincible)
            return;

        if (f_currHealth == 0f)
            return;

        f_currHealth = Mathf.Max(f_currHealth - af_damage, Tutorial.Instance.isTutorial ? 0.1f * (f_baseHealth + f_healthUpgrade) : 0f);

        // Above half health, the colour blends from middle to max. Below, it blends from min to
        // middle. Health 0.75 gives t = 0.5 between the middle and max colours.
        if (Health > 0.5f) {
            o_shield.color = Color.Lerp(c_lifeMiddle, c_lifeMax, (Health - 0.5f) * 2f);
            GameMenu.Instance.o_rocketShield.color = Color.Lerp(c_lifeMiddle, c_lifeMax, (Health - 0.5f) * 2f);
        } else {
            o_shield.color = Color.Lerp(c_lifeMin, c_lifeMiddle, Health * 2f);
            GameMenu.Instance.o_rocketShield.color = Color.Lerp(c_lifeMin, c_lifeMiddle, Health * 2f);
        }

        if (f_currHealth == 0) {
            StartCoroutine(GameOverCoroutine());
        }
    }

    /// <summary>
    /// Freezes the rocket and clears both alarms, resetting the bar backgrounds to opaque. Then it
    /// starts the explosion and fade and removes player input, before handing off to
    /// Global.GameOver.
    /// </summary>
    private IEnumerator GameOverCoroutine () {
        b_enabled = false;
        as_sounds[(int)RocketSound.DriveMain].Stop();
        StopAllThrusters();

        CancelInvoke("PlayHealthAlarmSound");
        CancelInvoke("PulseHealthBarBG");
        GameMenu.Instance.o_healthBarBG.color = new Color(1f, 1f, 1f, 1f);

        CancelInvoke("PlayFuelAlarmSound");
        CancelInvoke("PulseFuelBarBG");
        GameMenu.Instance.o_fuelBarBG.color = new Color(1f, 1f, 1f, 1f);

        PlaySound(RocketSound.Explosion);
        ps_explode.Play();
        f_explodeTimer = 0.5f;

        o_shield.enabled = false;
        tr_halo.gameObject.SetActive(false);
        // A kinematic body ignores forces, so the wreck stops responding to physics.
        rb_this.isKinematic = true;

        InputHandler.Instance.InputState = InputStates.None;

        SatelliteIndicator.Instance.gameObject.SetActive(false);

        // Gives the explosion and fade three seconds before the game-over flow starts.
        yield return new WaitForSeconds(3f);

        StartCoroutine(Global.GameOver());
    }

    /// <summary>
    /// Replaces the velocity with a push of speed 5 away from the contact point.
    /// </summary>
    public void Collided (Vector3 av_pos) {
        Vector2 p1 = new Vector2(tr_this.position.x, tr_this.position.y);
        Vector2 p2 = new Vector2(av_pos.x, av_pos.y);
        Vector2 normal = p1 - p2;
        normal.Normalize();

        rb_this.velocity = normal * 5f;
    }

    /// <summary>
    /// The target is one unit toward the named wall, so the normal points back into the play area
    /// at speed 15. Any other name leaves the target at the origin, so the push points away from
    /// the world origin.
    /// </summary>
    public void CollidedWithWall(string as_wallName) {
        PlaySound(RocketSound.NoLaser);
        Vector2 curr = new Vector2(tr_this.position.x, tr_this.position.y);
        Vector2 target = new Vector2();

        switch(as_wallName) {
            case "Top_Rocket":
                target = curr + Vector2.up;
                break;

            case "Bottom_Rocket":
                target = curr - Vector2.up;
                break;

            case "Left_Rocket":
                target = curr - Vector2.right;
                break;

            case "Right_Rocket":
                target = curr + Vector2.right;
                break;
        }

        Vector2 normal = curr - target;
        normal.Normalize();

        rb_this.velocity = normal * 15f;
    }

    /// <summary>
    /// Deals damage, pushes the rocket away from the point at speed 20, and starts a 1.5 s spin.
    /// </summary>
    public void CollisionRotate (float af_damage, Vector3 av_pos) {
        Damaged(af_damage);
        Vector2 p1 = new Vector2(tr_this.position.x, tr_this.position.y);
        Vector2 p2 = new Vector2(av_pos.x, av_pos.y);
        Vector2 normal = p1 - p2;
        normal.Normalize();

        rb_this.velocity = normal * 20f;

        f_mineRot = 1.5f;
    }

    /// <summary>
    /// Restores full health and also grants immunity for the base time plus the ShieldPUDuration
    /// upgrade time.
    /// </summary>
    public void FullRepair () {
        f_currHealth = f_baseHealth + f_healthUpgrade;

        o_shield.color = c_lifeMax;

        f_infiniteHealth = f_healthPUBaseTime + f_infHealthUpgrade;
    }

    /// <summary>
    /// Called every 0.03 s. The alpha follows a sine between 0 and 1, repeating every 2π/5 ≈ 1.26 s
    /// of accumulated time. It also pulses the shield sprite and its HUD copy.
    /// </summary>
    private void PulseHealthBarBG() {
        f_healthBarPulseTime += 0.03f;
        GameMenu.Instance.o_healthBarBG.color = new Color(1f, 1f, 1f, 0.5f + 0.5f * Mathf.Sin(f_healthBarPulseTime * 5f));

        c_temp = o_shield.color;
        c_temp.a = 0.5f + 0.5f * Mathf.Sin(f_healthBarPulseTime * 5f);
        o_shield.color = c_temp;
        GameMenu.Instance.o_rocketShield.color = c_temp;
    }
    #endregion

    #region ROCKET FUEL
    public float FuelLevel {
        get {
            // With 5 fuel out of 12.5 the level is 0.4. Below 0.2, FixedUpdate starts the fuel
            // alarm.
            return f_currFuel / (f_baseFuel + f_fuelUpgrade);
        }
    }

    public float FuelPUValue { get { return f_infiniteFuel / (f_fuelPUBaseTime + f_infFuelUpgrade); } }

    /// <summary>
    /// Sets fuel to half the maximum whatever the current amount, which can lower it.
    /// </summary>
    public void HalfRefill () {
        f_currFuel = (f_baseFuel + f_fuelUpgrade) / 2f;
    }

    public void FullRefill () {
        f_currFuel = f_baseFuel + f_fuelUpgrade;
        // Besides refilling the tank, this starts the infinite-fuel timer, which stops all fuel
        // burn.
        f_infiniteFuel = f_fuelPUBaseTime + f_infFuelUpgrade;
    }

    public void FuelHalved () {
        f_currFuel = f_currFuel / 2f;
    }

    /// <summary>
    /// Does nothing in the tutorial. Otherwise it costs fuelDecreasePercent of maximum fuel, 10% by
    /// default, lowers speed, and shows the brake thruster for one second.
    /// </summary>
    public void Brake () {
        if (Tutorial.Instance.isTutorial)
            return;

        f_currFuel = Mathf.Max(0f, f_currFuel - fuelDecreasePercent / 100f * (f_baseFuel + f_fuelUpgrade));

        SlowDownRocket();

        if (Global.b_soundEnabled)
            as_sounds[(int)RocketSound.Brake].Play();

        SetMainThrusters(false);
        SetBrakeThruster(true);
        Invoke("StopBraking", 1f);
    }

    public void SlowDownRocket () {
        // Speed drops by speedDecrease but not below minSpeed. With defaults, 30 becomes 20 and 15
        // becomes 12.
        currSpeed = Mathf.Max(minSpeed, currSpeed - speedDecrease);
    }

    private void StopBraking () {
        SetMainThrusters(true);
        SetBrakeThruster(false);
        as_sounds[(int)RocketSound.Brake].Stop();
    }

    private void PulseFuelBarBG() {
        f_fuelBarPulseTime += 0.03f;
        GameMenu.Instance.o_fuelBarBG.color = new Color(1f, 1f, 1f, 0.5f + 0.5f * Mathf.Sin(f_fuelBarPulseTime * 5f));
    }
    #endregion

    #region ROCKET LASER
    public float LaserChargePercent {
        get {
            return f_laserCharge / (f_laserBaseCharge + f_laserChargeUpgrade);
        }
    }

    public float LaserPUValue { get { return f_laserPUduration / (f_laserPUBaseTime + f_laserPUUpgrade); } }

    private void ChargeLaser() {
        if (f_laserCharge < f_laserBaseCharge + f_laserChargeUpgrade) {
            // Refills by f_laserRecharge per second up to the maximum charge.
            f_laserCharge = Mathf.Min(f_laserCharge + Time.deltaTime * f_laserRecharge, f_laserBaseCharge + f_laserChargeUpgrade);
        }
    }

    /// <summary>
    /// Is blocked by the tutorial flag. It refuses with the no-laser sound if charge is below one
    /// shot's cost or Earth.EarthLeft is false. During the laser powerup, shots are free.
    /// </summary>
    public void TryFireLaser() {
        if (Tutorial.Instance.b_noFire)
            return;

        if (f_laserCharge < f_laserFireCost || !Earth.Instance.EarthLeft) {
            PlaySound(RocketSound.NoLaser);
            return;
        }

        if (f_laserPUduration <= 0)
            f_laserCharge -= f_laserFireCost;

        StartCoroutine(FireLaser());
    }

    /// <summary>
    /// Plays the sound, waits one physics step, then spawns one laser per target transform at the
    /// rocket's position. The powerup uses its own target list.
    /// </summary>
    private IEnumerator FireLaser() {
        if(Tutorial.Instance.b_noFire) {
            yield return new WaitForFixedUpdate();
        } else {
            PlaySound(RocketSound.Laser);
            yield return new WaitForFixedUpdate();

            if (f_laserPUduration <= 0) {
                for (int i = 0; i < tr_laserTargets.Length; i++) {
                    GameObject go_laser = Instantiate(GlobalParamsHolder.Instance.go_laserPrefab[i_shipID]);
                    go_laser.transform.position = tr_this.position;
                    go_laser.GetComponent<Laser>().SetDirection(tr_laserTargets[i]);
                }
            } else {
                for (int i = 0; i < tr_PUlaserTargets.Length; i++) {
                    GameObject go_laser = Instantiate(GlobalParamsHolder.Instance.go_laserPrefab[i_shipID]);
                    go_laser.transform.position = tr_this.position;
                    go_laser.GetComponent<Laser>().SetDirection(tr_PUlaserTargets[i]);
                }
            }
        }
    }

    public void FullRecharge() {
        f_laserCharge = f_laserBaseCharge + f_laserChargeUpgrade;
        // Fills the charge and starts the laser powerup timer.
        f_laserPUduration = f_laserPUBaseTime + f_laserPUUpgrade;
    }

    public void LaserHalved() {
        f_laserCharge = f_laserCharge / 2f;
    }

    private void ResetAutoFire() {
        // Restarts the autofire countdown using the upgraded interval.
        f_currAutoFireRate = f_autoFireRate - f_autoFireUpgrade;
    }

    public int ChainCounter { get { return i_chainCounter; } set { i_chainCounter = value; } }

    /// <summary>
    /// Hits 0.3 s apart raise the counter 1, 2, 3. A gap of 0.5 s or more, the default interval,
    /// resets it to 1. The timer advances only while FixedUpdate runs past its early returns.
    /// </summary>
    public void ObjectShot() {
        if (f_chainTimer < f_chainInterval) {
            i_chainCounter++;
        } else {
            i_chainCounter = 1;
        }
        f_chainTimer = 0;
    }
    #endregion

    #region SOUNDS
    /// <summary>
    /// Indexes as_sounds by the enum value, so the array order must match RocketSound.
    /// </summary>
    public void PlaySound(RocketSound en_sound) {
        if (!Global.b_soundEnabled) return;
        as_sounds[(int)en_sound].Play();
    }

    private void PlayHealthAlarmSound () {
        if (!Global.b_soundEnabled) return;
        as_sounds[(int)RocketSound.OutOfHealth].Play();
    }

    private void PlayFuelAlarmSound () {
        if (!Global.b_soundEnabled) return;
        as_sounds[(int)RocketSound.OutOfHealth].Play();
    }

    /// <summary>
    /// Does nothing before launch. Resuming replays the engine sound only when sound is enabled.
    /// </summary>
    public void GamePaused(bool ab_value) {
        if (!b_launched) return;

        if (ab_value) as_sounds[(int)RocketSound.DriveMain].Pause();
        else {
            if (!Global.b_soundEnabled) return;
            as_sounds[(int)RocketSound.DriveMain].Play();
        }
    }
    #endregion

    #region MAGNETIC SHIELD POWERUP
    public bool IsMagnetic { get { return f_magneticTimer > 0f; } }

    /// <summary>
    /// Shows the halo and sets the timer to the upgraded duration. The halo scale continues from
    /// where it was.
    /// </summary>
    public void StartMagneticEffect () {
        tr_halo.gameObject.SetActive(true);
        f_magneticTimer = f_magneticPUBaseTime;
    }
    #endregion

    #region SPEED UP POWERUP
    public bool SpeedUp { 
        get { 
            return b_speedUp;
        } 
        set {
            // Turning speed-up on during the tutorial reports the boost to Tutorial.
            b_speedUp = value;
            if (Tutorial.Instance.isTutorial && b_speedUp) Tutorial.Instance.BoostUsed();
        }
    }
    #endregion

    #region RETTROS
    public void SetMainThrusters(bool ab_value) {
        if (ab_value) {
            for (int i = 0; i < ps_mainThrusters.Length; i++) {
                ps_mainThrusters[i].Play();
            }
        } else {
            for (int i = 0; i < ps_mainThrusters.Length; i++) {
                ps_mainThrusters[i].Stop();
            }
        }
    }

    /// <summary>
    /// Index 0 is the left thruster and index 1 the right. For Off, ship 0 stops both, while other
    /// ships play both.
    /// </summary>
    private void SetManeuverThrusters (ManeuverDirection en_dir) {
        if (en_dir == ManeuverDirection.Left) {
            ps_maneuverThrusters[0].Play();
            ps_maneuverThrusters[1].Stop();
        } else if (en_dir == ManeuverDirection.Right) {
            ps_maneuverThrusters[0].Stop();
            ps_maneuverThrusters[1].Play();
        } else if (en_dir == ManeuverDirection.Off) {
            if (i_shipID == 0) {
                ps_maneuverThrusters[0].Stop();
                ps_maneuverThrusters[1].Stop();
            } else {
                ps_maneuverThrusters[0].Play();
                ps_maneuverThrusters[1].Play();
            }
        }

        en_currManeuverDir = en_dir;
    }

    private void SetBrakeThruster(bool ab_value) {
        if (ab_value) ps_brakeThruster.Play();
        else ps_brakeThruster.Stop();
    }

    public void StopAllThrusters () {
        // Main thrusters are stopped only for ship 0. Maneuver, brake and speed-up thrusters are
        // stopped for every ship.
        if (i_shipID == 0) {
            for (int i = 0; i < ps_mainThrusters.Length; i++) {
                ps_mainThrusters[i].Stop();
            }
        }

        ps_maneuverThrusters[0].Stop();
        ps_maneuverThrusters[1].Stop();

        ps_brakeThruster.Stop();

        for (int i = 0; i < ps_speedupThrusters.Length; i++) {
            ps_speedupThrusters[i].Stop();
        }
    }
    #endregion
}
