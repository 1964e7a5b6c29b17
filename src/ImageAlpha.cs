/*
 * Pulses an Image's alpha along a sine wave using unscaled time, so it keeps pulsing while the
 * game is paused. Each enable starts at a random phase, and the first enable also scales the speed
 * by 0.8 to 1.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAlpha : MonoBehaviour {

	public float f_speed = 3f;
	private Image o_image;
	private float f_timer;
	private Color c_imageColor;
	
	// Update is called once per frame
	void Update () 
	{
		if(o_image == null)
			return;
		f_timer += Time.unscaledDeltaTime;
		c_imageColor.a = Mathf.Sin(f_timer * f_speed);
		o_image.color = c_imageColor;
	}

	void OnEnable()
	{
		if(o_image == null)
		{
			o_image = GetComponent<Image>();
			c_imageColor = o_image.color;
			f_speed *= Random.Range(0.8f, 1.2f);
		}
		f_timer = Random.Range(0f, 10f);
		c_imageColor.a = Mathf.Sin(f_timer * f_speed);
		o_image.color = c_imageColor;
	}
}
