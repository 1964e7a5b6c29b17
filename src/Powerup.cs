/*
 * Runs a floating pickup that drifts and spins in place and gives the rocket one of four effects
 * on contact. Start picks the type (random outside the tutorial, always fuel inside it), shows the
 * matching child model and draws a drift speed. Update moves the pickup along two sine waves
 * around its start position. OnTriggerEnter2D applies the effect, adds to mission counters and
 * destroys the pickup.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

    /// <summary>
    /// Start casts the chosen type to int and activates that entry, so this array must follow
    /// PowerupType order and hold at least four models.
    /// </summary>
    public GameObject[] go_types;

    private PowerupType en_type;
    /// <summary>
    /// Set at the end of Start; Update does nothing until then.
    /// </summary>
    private bool b_init = false;
    private Transform tr_this;
    private Transform tr_type;

    private float f_time;
    private float f_speed;
    private Vector3 v_pos;
    private Vector3 v_startPos;

    public NearMissObject o_nearMiss;

	void Start () {
        tr_this = transform;
        if (Tutorial.Instance.isTutorial == false) {
            // Integer Random.Range excludes its upper bound, so this yields 0 to 3.
            en_type = (PowerupType)Random.Range(0, 4);
        } else {            
            en_type = PowerupType.FuelRefill;
            // In the tutorial, any earlier tutorial indicator is removed and a new one is parented
            // to this pickup, so the marker moves with it.
            SatelliteIndicator.Instance.SetTarget(tr_this);
            if (TutorialIndicator.Instance != null) {
                Destroy(TutorialIndicator.Instance.gameObject);
            }

            GameObject go_newIndicator = Instantiate(Tutorial.Instance.go_indicatorPrefab, tr_this.position, Quaternion.identity);
            go_newIndicator.transform.parent = transform;
        }
        go_types[(int)en_type].SetActive(true);
        tr_type = go_types[(int)en_type].transform;

        v_startPos = tr_this.localPosition;

        f_speed = Random.Range(-2.0f, 2.0f);
        // Random.Range with floats can return exactly 0, and doubling 0 never reaches 0.5, so 0
        // becomes 0.5. The loop lifts a slow speed to at least 0.5 in magnitude while keeping its
        // sign: 0.1 becomes 0.8.
        if (f_speed == 0f) f_speed = 0.5f;
        while (Mathf.Abs(f_speed) < 0.5f) {
            f_speed *= 2.0f;
        }
        b_init = true;
    }
	
	void Update () {
        if (Global.b_gamePaused || !b_init) {
            return;
        }
        // f_time grows only while the game is unpaused, so the drift resumes where it stopped
        // instead of jumping.
        f_time += Time.deltaTime;
        v_pos = tr_this.localPosition;
        // X swings up to 2 units either side of the start, with a period of 1/(0.05·|f_speed|)
        // seconds: 20 s at speed 1. Y uses 0.32·0.25 = 0.08, giving 12.5 s at speed 1.
        v_pos.x = v_startPos.x + 2.0f * Mathf.Sin((2.0f * Mathf.PI) * f_time * 0.05f * f_speed);
        v_pos.y = v_startPos.y + 2.0f * Mathf.Sin((2.0f * Mathf.PI) * f_time * 0.32f * 0.25f * f_speed);
        tr_this.localPosition = v_pos;

        // Only the visible model turns, at 60 degrees per second about z, which is one full turn
        // every 6 s.
        tr_type.Rotate(new Vector3(0, 0, 60.0f) * Time.deltaTime);
	}

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag != "Rocket") {
            return; //! Collected by someone else
        }

        o_nearMiss.Spoil();
        
        switch (en_type) {
            case PowerupType.FuelRefill:
                Rocket.Instance.FullRefill();
                Collectibles.Instance.PlaySound(CollectibleSound.FuelRecharge);

                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectFuelRefill, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectFuelRefillGlobal, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectFuelRefill, 1);
                break;
            case PowerupType.ShieldRefill:
                Rocket.Instance.FullRepair();
                Collectibles.Instance.PlaySound(CollectibleSound.ShieldRecharge);

                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectShieldRefill, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectShieldRefillGlobal, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectShieldRefill, 1);
                break;
            case PowerupType.LaserRefill:
                Rocket.Instance.FullRecharge();
                Collectibles.Instance.PlaySound(CollectibleSound.LaserRecharge);

                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectLaserRefill, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectLaserRefillGlobal, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectLaserRefill, 1);
                break;
            case PowerupType.MagneticHelmet:
                Rocket.Instance.StartMagneticEffect();

                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectMagneticHelmet, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.CollectMagneticHelmetGlobal, 1);
                MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectMagneticHelmet, 1);
                break;
        }

        // Whatever the type, every collection adds 1 to each of these general powerup counters.
        MissionHandler.Instance.AddIntStat(MissionTaskType.CollectPowerup, 1);
        MissionHandler.Instance.AddIntStat(MissionTaskType.CollectPowerupGlobal, 1);
        MissionHandler.Instance.AddIntStat(MissionTaskType.CollectPowerupExactly, 1);
        MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectPowerup, 1);

        if (Tutorial.Instance.isTutorial == true) {
            Tutorial.Instance.PowerupCollected();
        }

        Destroy(gameObject);
    }
}
