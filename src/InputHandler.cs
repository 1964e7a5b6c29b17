/*
 * Drives the level's input state machine from Update. A Launch state counts 3-2-1-0 on the shared
 * countdown text and then launches the rocket. A Countdown state counts 3-2-1 after a pause and
 * then resumes play. ControlRocket turns keys and UI button flags into steering, boost and fire on
 * Rocket.Instance. Setting InputState calls SetState, which seeds the timers for the new state, so
 * states are entered through the property. The same Update keeps the camera centred on the rocket
 * and scales its orthographic size with speed, after a five-second zoom-in that starts with
 * Launch.
 */
using UnityEngine;
using System.Collections;

public class InputHandler : MonoBehaviour {
	public float f_cameraMinSize = 50f;
	
	public AnimationCurve ac_transitionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	
	private InputStates en_state;
	
	/// <summary>
	/// Set in Awake, so it is available to other objects from Start onward.
	/// </summary>
	internal static InputHandler Instance;
	
	public Transform tr_camera;
	
	private Vector3 v_startPos;
	private Vector3 v_currentPos;
	private Vector2 v_inputStartPos;
	private bool b_isPress;
	
	private float f_currCameraSize;
	private float f_dampenedSpeed;
	private float f_zoomInTimer;
	
	private Ray ray;
	private RaycastHit hit;
	public Camera cam_level;
	
	private float f_launchTimer;
	private float f_countdownTimer;
	
	public GameObject[] go_startMessageWords;
	private bool b_turnLeft, b_turnRight;
	
	/// <summary>
	/// Every assignment runs SetState, even when the value is unchanged, so re-setting Launch or
	/// Countdown restarts their timers.
	/// </summary>
	public InputStates InputState {
		get {return en_state;}
		set {
			en_state = value;
			SetState();
		}
	}
	
	private void Awake() {
		Instance = this;
	}
	
	void Start() {
		// Assigned to the field directly, which bypasses SetState.
		en_state = InputStates.None;
	}
	
	public void SetRatio() {
	}
	
	void Update()
	{
		// Handled before the pause check and driven by unscaled time, so it keeps counting while
		// Global.b_gamePaused is set and is not affected by Time.timeScale. The 1.33 factor makes
		// the three steps last about 2.26 seconds in all.
		if(en_state == InputStates.Countdown) {
			f_countdownTimer -= Time.unscaledDeltaTime * 1.33f;
			if(f_countdownTimer > 2f) {
				if(!GameMenu.Instance.o_countdownText.gameObject.activeSelf) {
					GameMenu.Instance.o_countdownText.gameObject.SetActive(true);
				}
				if(GameMenu.Instance.o_countdownText.text != "3") {
					GameMenu.Instance.o_countdownText.text = "3";
				}
				// Within each one-second step the digit grows and fades. At timer 2.5 the scale is
				// 1 + (1 - 0.5) = 1.5 and the alpha is 0.5; at 2.0 the scale is 2 and the alpha is
				// 0.
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - (f_countdownTimer - 2f))) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_countdownTimer - 2);
			}
			else if(f_countdownTimer > 1f) {
				if(GameMenu.Instance.o_countdownText.text != "2") {
					GameMenu.Instance.o_countdownText.text = "2";
				}
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - (f_countdownTimer - 1f))) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_countdownTimer - 1);
			}
			else {
				if(GameMenu.Instance.o_countdownText.text != "1") {
					GameMenu.Instance.o_countdownText.text = "1";
				}
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - f_countdownTimer)) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_countdownTimer);
			}
			if(f_countdownTimer <= 0f) {
				GameMenu.Instance.o_countdownText.gameObject.SetActive(false);
				// Unpausing here is what lets the rest of Update run on later frames.
				InputState = InputStates.ControlRocket;
				GameMenu.Instance.SetGamePaused(false);
				
				Tutorial.Instance.CheckManualFire();
				
			}
		}
		if(Global.b_gamePaused) {
			return;
		}
		if(en_state == InputStates.Launch)
		{
			// Starts at 4.6, so the first 0.6 seconds show blank text before the 3, 2, 1, 0 steps.
			f_launchTimer -= Time.deltaTime;
			if(f_launchTimer > 4f) {
				if(GameMenu.Instance.o_countdownText.text != string.Empty) {
					GameMenu.Instance.o_countdownText.text = string.Empty;
				}
			}
			else if(f_launchTimer > 3f) {
				if(GameMenu.Instance.o_countdownText.text != "3") {
					GameMenu.Instance.o_countdownText.text = "3";
				}
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - (f_launchTimer - 3f))) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_launchTimer - 3);
			}
			else if(f_launchTimer > 2f) {
				if(GameMenu.Instance.o_countdownText.text != "2") {
					GameMenu.Instance.o_countdownText.text = "2";
				}
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - (f_launchTimer - 2f))) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_launchTimer - 2);
			}
			else if(f_launchTimer > 1f) {
				if(GameMenu.Instance.o_countdownText.text != "1") {
					GameMenu.Instance.o_countdownText.text = "1";
				}
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - (f_launchTimer - 1f))) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_launchTimer - 1);
			}
			else {
				if(GameMenu.Instance.o_countdownText.text != "0") {
					GameMenu.Instance.o_countdownText.text = "0";
				}
				GameMenu.Instance.o_countdownText.rectTransform.localScale = (1f + (1f - f_launchTimer)) * Vector3.one;
				GameMenu.Instance.o_countdownText.color = new Color(1f, 1f, 1f, f_launchTimer);
			}
			if(f_launchTimer <= 0f) {
				GameMenu.Instance.o_countdownText.gameObject.SetActive(false);
				// The state switches before the rocket launches, so the steering block below
				// already runs in this same frame.
				InputState = InputStates.ControlRocket;
				Rocket.Instance.Launch();
				if(!Tutorial.Instance.isTutorial) 
					StartCoroutine(StartMessageCoroutine());
			}
		}
		if(en_state == InputStates.ControlRocket && Rocket.Instance != null) {
			
			
			
			// Holding both directions cancels steering and requests a boost. Left alone maps to +1
			// on moveInput.x and right alone to -1.
			if((b_turnLeft && b_turnRight) || ((Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.RightArrow)) || (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D)))) { // touching both button at same time
				Rocket.Instance.moveInput.x = 0f;
				Rocket.Instance.SpeedUp = true;
			}
			else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || b_turnLeft) {
				Rocket.Instance.moveInput.x = 1f;
				Rocket.Instance.SpeedUp = false;
			}
			else if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || b_turnRight) {
				Rocket.Instance.moveInput.x = -1f;
				Rocket.Instance.SpeedUp = false;
			}
			else {
				Rocket.Instance.moveInput.x = 0f;
				Rocket.Instance.SpeedUp = false;
			}
			
			if(Input.GetKeyDown(KeyCode.Space))
			{
				Rocket.Instance.TryFireLaser();
			}
			// Follows the rocket in x and y only and keeps the camera's own z.
			v_currentPos = tr_camera.position;
			v_currentPos.x = Rocket.Instance.RocketTransform.position.x;
			v_currentPos.y = Rocket.Instance.RocketTransform.position.y;
			tr_camera.position = v_currentPos;
			if(f_zoomInTimer <= 0f) {
				// Speed is smoothed toward the rocket's value at a rate of 3 per second and then
				// passed through the curve. With the default linear curve, a smoothed speed of 0.5
				// gives the midpoint between f_cameraMinSize and the rocket's maximum size.
				f_dampenedSpeed = Mathf.Lerp(f_dampenedSpeed, Rocket.Instance.SpeedValue, Time.deltaTime * 3f);
				cam_level.orthographicSize = Mathf.Lerp(f_cameraMinSize, Rocket.Instance.f_cameraMaxSize, ac_transitionCurve.Evaluate(f_dampenedSpeed));
			}
		}
		
		if(f_zoomInTimer > 0f) {
			// Runs in any state while unpaused. Over five seconds the size moves from 70 to
			// f_cameraMinSize; at timer 2.5 the curve is sampled at 0.5. The speed zoom above
			// waits until this timer reaches zero.
			cam_level.orthographicSize = Mathf.Lerp(70f, f_cameraMinSize, ac_transitionCurve.Evaluate(1f - (f_zoomInTimer / 5f)));
			f_zoomInTimer-= Time.deltaTime;
		}
	}
	/// <summary>
	/// Reveals the start words in array order, 0.25 seconds apart in scaled time.
	/// </summary>
	private IEnumerator StartMessageCoroutine() {
		for(int i = 0; i < go_startMessageWords.Length; i++) {
			go_startMessageWords[i].SetActive(true);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	#region EventToRocketSide
	/// <summary>
	/// Press and release handlers for the on-screen turn buttons. Update reads these flags only in
	/// ControlRocket.
	/// </summary>
	public void EventLeftDown() {
		b_turnLeft = true;
	}
	
	public void EventLeftUp() {
		b_turnLeft = false;
	}
	
	public void EventRightDown() {
		b_turnRight = true;
	}
	
	public void EventRightUp() {
		b_turnRight = false;
	}
	#endregion
	
	#region EventToRocketFire
	/// <summary>
	/// Ignored outside ControlRocket, like the Space key in Update.
	/// </summary>
	public void BtnFire() {
		if(en_state != InputStates.ControlRocket) {
			return;
		}
		Rocket.Instance.TryFireLaser();
	}
	
	public void BtnSlowDown() {
		if(en_state != InputStates.ControlRocket) {
			return;
		}
		Rocket.Instance.Brake();
	}
	#endregion

	
	/// <summary>
	/// Only Launch and Countdown need setup. Any other state leaves the timers as they are.
	/// </summary>
	private void SetState() {
		switch(en_state) {
			case InputStates.Launch:
				f_launchTimer = 4.6f; // because first 0.6 second is still before hiding music and planet animation.
				// Holds off the speed-driven zoom for five seconds while the zoom-in plays.
				f_zoomInTimer = 5f;
				if(!Tutorial.Instance.isTutorial)
					LevelHandler.Instance.PlaySound(LevelSound.LaunchCountdown);
				break;
			case InputStates.Countdown:
				f_countdownTimer = 3f;
				break;
		}
	}
}
