/*
 * Makes two star sprites twinkle by scaling their original alpha with a sine wave. A 0.03-second
 * InvokeRepeating started in OnEnable and cancelled in OnDisable drives it.
 */
using UnityEngine;

public class StarAlpha : MonoBehaviour 
{
	public SpriteRenderer[] o_stars;
	public float f_speed;
	private float f_timer;
	private float f_alpha;
	private bool b_init;
	private float[] f_baseAlphas = new float[2];
	private Color[] c_colors = new Color[2];

	void OnEnable()
	{
		// Base alphas are captured only once, so re-enabling does not start from an already faded
		// value.
		if (!b_init)
		{
			b_init = true;
			c_colors[0] = o_stars[0].color;
			c_colors[1] = o_stars[1].color;

			f_baseAlphas[0] = c_colors[0].a;
			f_baseAlphas[1] = c_colors[1].a;
		}

		f_timer = 0f;
		InvokeRepeating("Actor", 0.03f, 0.03f);
	}

	void Actor()
	{
		if (Global.b_gamePaused)
            return;

		// A fixed step matching the invoke interval; while paused, the wave holds still.
		f_timer += 0.03f;
		// Multiplier runs from 0 to 1, e.g. f_speed 1 gives one full twinkle per second.
		f_alpha = 0.5f + 0.5f * Mathf.Sin(6.28f * f_timer * f_speed);

		c_colors[0].a = f_alpha * f_baseAlphas[0];
		c_colors[1].a = f_alpha * f_baseAlphas[1];
		for (int i = 0; i < 2; i ++)
		{
			o_stars[i].color = c_colors[i];
		}
	}

	void OnDisable()
	{
		CancelInvoke("Actor");
	}
}
