/*
 * Grows and fades a score popup: every 0.03 s, skipping paused frames, Actor advances a timer that
 * scales it from 1 toward 2 and alpha from 1 toward 0, then destroys it once f_duration is
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;


public class FlyingScore : MonoBehaviour {

    public Text o_text;
	public float f_duration = 0.75f;

	private Color c_text;
	private float f_timer;
	private Transform tr_this;

	void OnEnable()
	{
		c_text = o_text.color;

		tr_this = transform;

		InvokeRepeating("Actor", 0.03f, 0.03f);
	}

	private void Actor()
	{	
		if(Global.b_gamePaused)
		{
			return;
		}
		
		f_timer += 0.03f;

		tr_this.localScale = (1 + f_timer/f_duration)*Vector3.one;

		c_text.a = 1 - f_timer/f_duration;
		o_text.color = c_text;

		if(f_timer >= f_duration)
		{
			CancelInvoke("Actor");

			Destroy(gameObject);
		}
	}

}
