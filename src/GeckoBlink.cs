/*
 * Makes an eye blink at random: the open eye stays visible for a random delay, then hides for a
 * random closed time. Update swaps between the two states each time the countdown runs out.
 */
using UnityEngine;

public class GeckoBlink : MonoBehaviour 
{
	public GameObject go_openEye;
	private string s_state;
	private float f_timer;
	public float f_minDelay;
	public float f_maxDelay;
	public float f_minClosedTime;
	public float f_maxClosedTime;

	private void Awake()
	{
		OpenEye();
	}

	private void OpenEye()
	{
		s_state = "open";
		f_timer = Random.Range(f_minDelay, f_maxDelay);
		go_openEye.SetActive(true);
	}

	private void CloseEye()
	{
		s_state = "closed";
		f_timer = Random.Range(f_minClosedTime, f_maxClosedTime);
		go_openEye.SetActive(false);
	}

	private void Update()
	{
		f_timer -= Time.deltaTime;
		if(f_timer <= 0f)
		{
			if(s_state == "open")
			{
				CloseEye();
			}
			else
			{
				OpenEye();
			}
		}
	}
}
