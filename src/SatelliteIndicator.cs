/*
 * Moves an arrow sprite to the rocket each frame and turns it toward a target. In normal play with
 * at least one helmet, it aims at the satellite. It fades in while the rocket is within a reveal
 * range that grows with the current ship's stored radar upgrade. In the tutorial it aims at the
 * transform given to SetTarget and hides within 10 units of it.
 */
using UnityEngine;

public class SatelliteIndicator : MonoBehaviour 
{
	internal static SatelliteIndicator Instance;
	public SpriteRenderer o_sprite;
	private Color c_color;
	private Transform tr_this;
	private Vector3 v_lookAt;
	private Transform tr_target;
	private float f_distance;
	public float f_baseDistance;
	public float f_upgradeStep;
	private float f_currDistance;
	private float f_activeDistance;
	private float f_currAlpha;
	private float f_targetAlpha;
	
	private string key;

	void Awake ()
	{
		Instance = this;
		tr_this = transform;
	}

	void Start()
	{
		// Reparented under LevelHandler, so it does not follow its original parent.
		tr_this.parent = LevelHandler.Instance.transform;
		c_color = o_sprite.color;

		key = "Upgrade_" + UpgradeType.RadarRange.ToString() + "_" + Rocket.Instance.i_shipID;
		// Reveal range grows with the stored radar upgrade level, e.g. base 50, step 10, level 3
		// gives 80.
		f_activeDistance = f_baseDistance + PlayerPrefs.GetInt(key) * f_upgradeStep;
	}

	void Update()
	{
		if (Rocket.Instance == null || Satellite.Instance == null)
		{
			return;
		}

		if (!Tutorial.Instance.isTutorial && Collectibles.Instance.CollectedHelmets > 0)
		{
			tr_this.position = Rocket.Instance.RocketTransform.position;
			f_currDistance = Vector3.Distance(tr_this.position, Satellite.Instance.SatelliteTransform.position);

			if (f_currDistance <= f_activeDistance)
			{
				// Target alpha is still 0 only on the first in-range frame, so the sound plays
				// once each time the range is entered.
				if (f_targetAlpha == 0f)
				{
					LevelHandler.Instance.PlaySound(LevelSound.RadarShown);
				}

				f_targetAlpha = 1f;
			}
			else
			{
				f_targetAlpha = 0f;
			}

			if (f_currAlpha != f_targetAlpha)
			{
				// Eases toward the target, e.g. at 60 fps each frame covers about 3% of the
				// remaining gap.
				f_currAlpha = Mathf.Lerp(f_currAlpha, f_targetAlpha, Time.deltaTime * 2f);
			}
			
			c_color.a = f_currAlpha;
			o_sprite.color = c_color;

			if (f_currAlpha != 0)
			{
				v_lookAt = Satellite.Instance.SatelliteTransform.position;
				// Flattening Z to the arrow's own depth keeps LookAt turning it within the 2D
				// plane.
				v_lookAt.z = tr_this.position.z;

				tr_this.LookAt(v_lookAt);
			}
		}
		else if (Tutorial.Instance.isTutorial && tr_target != null)
		{
			tr_this.position = Rocket.Instance.RocketTransform.position;

			v_lookAt = tr_target.position;
			v_lookAt.z= tr_this.position.z;

			tr_this.LookAt(v_lookAt);

			f_distance = Vector3.Distance(tr_this.position, tr_target.position);
			if (f_distance < 10f && o_sprite.enabled)
			{
				o_sprite.enabled = false;
			}
			else if (f_distance >= 10f && !o_sprite.enabled)
			{
				o_sprite.enabled = true;
			}
		}
	}
	
	public void SetTarget(Transform atr_target)
	{
		// A new tutorial target makes the arrow fully opaque at once.
		c_color.a = 1f;
		o_sprite.color = c_color;
		tr_target = atr_target;
	}

	public void RemoveTarget()
	{
		c_color.a = 0f;
		o_sprite.color = c_color;
		tr_target = null;
	}
}
