/*
 * Pulses its object's scale, shrinking it from f_start to f_minScale and then restarting at
 * f_maxScale. It uses unscaled time, so the pulse continues while the time scale is zero.
 */
using UnityEngine;

public class TutorialIndicator : MonoBehaviour 
{
	internal static TutorialIndicator Instance;
	public float f_minScale;
	public float f_maxScale;
	public float f_start;
	public float f_speed;
	float f_timer;
	private Transform tr_this;

	void Awake()
	{
        Instance = this;
		tr_this = transform;
		f_timer = f_start;

		tr_this.localScale = Vector3.one * f_start;
	}

	void Update()
	{
        f_timer -= Time.unscaledDeltaTime * f_speed;
		// Wraps back to the largest size instead of growing again.
		if (f_timer <= f_minScale) f_timer = f_maxScale;
		tr_this.localScale = Vector3.one * f_timer;
	}
}
