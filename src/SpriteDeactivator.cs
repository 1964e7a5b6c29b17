/*
 * Sets the sprite to half opacity, waits two seconds of unpaused time, then fades the alpha to
 * zero over one second and destroys the object.
 */
using UnityEngine;

public class SpriteDeactivator : MonoBehaviour {
	
	//objects
	private SpriteRenderer 					o_sprite;
	private Color 							c_sprite;
	
	//other parameters
	private float							f_timer;
	private string							s_state;
	
	//events
	private void Awake () {
		s_state		= "none";
		o_sprite 	= GetComponent<SpriteRenderer>();
		
		c_sprite 	= o_sprite.color;
		c_sprite.a 	= 0.5f;
		o_sprite.color = c_sprite;
		
		f_timer		= 0;
		s_state		= "wait";
	}
	
	private void Update () {
		// Neither the wait nor the fade advances while the game is paused.
		if(Global.b_gamePaused) {
			return;
		}
		
		if(s_state == "wait") {
			f_timer 	+= Time.deltaTime;
			if(f_timer >= 2f) {		//wait for 2s
				// Restarting the timer at 0.5 matches the current alpha, so the fade runs from 0.5
				// down to 0 at 0.5 per second.
				f_timer	= 0.5f;
				s_state	= "fadeOut";
			}		
		}
		else if(s_state == "fadeOut") {
			f_timer 	-= Time.deltaTime*0.5f;		//one-second fading				
			if(f_timer <= 0f) {
				f_timer 	= 0f;
				s_state		= "dead";
				Destroy(gameObject);
			}
			c_sprite.a	= f_timer;
			o_sprite.color = c_sprite;

		}
	}
}
