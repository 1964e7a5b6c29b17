/*
 * Shows frames per second from the smoothed delta time, frozen while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS_counter : MonoBehaviour 
{
	public Text o_label;

	private void Update()
	{
		if( Global.b_gamePaused ) return;

		o_label.text = (1f/Time.smoothDeltaTime).ToString("0.0");
	}
}
