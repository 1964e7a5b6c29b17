/*
 * Drifts a UI element around its first-recorded local position by adding sine offsets of size
 * f_amplitude, using unscaled time so it keeps moving when timeScale is zero; each enable restarts
 * the clock and picks a speed 0.7 to 1.3 times f_speed.
 */
using UnityEngine;

public class Float : MonoBehaviour
{
	// Public properties
	public float f_speed = 10;
	public float f_amplitude = 50;
	
	// Private variables
	private RectTransform tr_this;
	private Vector3 v_startPos;
	private Vector3 v_pos;
	private float f_time;
	private float f_currSpeed;

	private void OnEnable()
	{
		if(tr_this == null)
		{
			// Cache
			tr_this = GetComponent<RectTransform>();
			
			// Store start position
			v_startPos = tr_this.localPosition;
		}

		// Reset variables
		f_time = 0;
		
		// Set speed
		f_currSpeed = Random.Range (0.7f, 1.3f)*f_speed;
	}
	
	private void Update()
	{
		if(tr_this == null)
		{
			return;
		}
		
		f_time += Time.unscaledDeltaTime;

		v_pos = tr_this.localPosition;
		v_pos.x = v_startPos.x + f_amplitude*Mathf.Sin(2*Mathf.PI*f_time * 0.05f * f_currSpeed);
		// With f_currSpeed 10, x completes 0.5 cycles per second and y 0.8, so the path does not
		// simply repeat along a line.
		v_pos.y = v_startPos.y + f_amplitude*Mathf.Sin(2*Mathf.PI*f_time * 0.32f*0.25f * f_currSpeed);
		tr_this.localPosition = v_pos;
		
	}
}
