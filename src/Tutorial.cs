using UnityEngine;

/// <summary>
/// Drives the guided first level as a step and action state machine. Wait shows the page for
/// en_step and pauses the game, Display arms tap-to-continue, and Act waits for that step's event.
/// It is also reused for the one-off laser bar message.
/// </summary>
public class Tutorial : MonoBehaviour {

	//objects
	internal static Tutorial 					Instance	= null;
		
	//primitive parameters
	public GameObject							go_moon;
	public GameObject							go_satellite;
	public GameObject							go_earth;
	public GameObject							go_pauseBtn;
	public GameObject							go_shieldBar;
	public GameObject							go_coinBar;
	public GameObject							go_gemBar;
	public GameObject[] 						go_GUIpages;
	public GameObject							go_tapToContinue;
	public GameObject							go_indicatorPrefab;				//the spheres around the other goals
	
	//other parameters
	private TutorialStep						en_step;
	private TutorialAction						en_action;
	private float								f_timer;
	
	//other fields
	internal bool 								isTutorial					= false;
	internal bool 								manualFire					= false;			//if the manual fire message has been shown (once) already
	internal bool								b_noFire					= false;			//if the player cannot fire	
	internal bool								b_hideLaser 				= false;			//if the player have no access to laser bar GUI
	private string 								key;
	private GameObject 							go_indicator;
	private GameObject							go_meteor;

////////////////////events////////////////////

	private void Awake () {
		// Static access point; if a second instance wakes, it takes over this reference.
		Instance	= this;

		// Seeds both keys on first run so later GetInt calls read a stored value: tutorial on,
		// laser message not shown yet.
		key			= "TutorialLevel";
		if(!PlayerPrefs.HasKey(key)) {											//first run => tutorial level is active
			PlayerPrefs.SetInt(key, 1);
		}

		key			= "ManualFire";
		if(!PlayerPrefs.HasKey(key)) {											//first run => laser bar message not shown yet
			PlayerPrefs.SetInt(key, 0);
		}
	}

////////////////////getter/setter methods////////////////////

	public void GameStarted () {
		key				= "TutorialLevel";
		// Only the stored value 1 turns the tutorial on; TutorialCompleted writes 0.
		isTutorial		= ( PlayerPrefs.GetInt(key) == 1 );	
		if(isTutorial) {															//=> show toturial
			go_moon.SetActive(false);
			go_satellite.SetActive(false);
			go_earth.SetActive(false);

			go_pauseBtn.SetActive(false);		
			go_shieldBar.SetActive(false);
			go_coinBar.SetActive(false);

			go_gemBar.SetActive(false);
			GameMenu.Instance.go_laserCooldown.SetActive(false);
			GameMenu.Instance.HideHelmetCounter();

			// The tutorial starts with firing blocked and autofire on. Fire is unblocked only for
			// the two shooting steps and blocked again once each target is shot.
			b_hideLaser			= true;
			b_noFire				= true;
			Global.b_autofire		= true;
			en_step				= TutorialStep.Turn;
			en_action				= TutorialAction.Wait;
			// The first page appears after 5 seconds of unscaled time.
			f_timer				= 5.0f;
		}
		else {																				//=> during normal game, so maybe show laser bar tutorial
			CheckManualFire();
		}
	}
	
	public void CheckManualFire() {
		if(!Global.b_autofire)	{										//manual fire active/allowed > show messages
			key		= "ManualFire";																	//did the first message already appear?
			if(PlayerPrefs.GetInt(key) == 0) {																//=> no, so show it and wait for response
				ShowLaserBarTutorial();
			}		
		}
	}

////////////////////events/functions////////////////////

	private void Update () {
		if(isTutorial || manualFire) {
			//check timer
			f_timer	-= Time.unscaledDeltaTime;
			if(f_timer <= 0) {
				switch(en_action) {
				case TutorialAction.Wait:
					// The step's enum value doubles as the index into go_GUIpages, so the page
					// order must match TutorialStep.
					SetGUIPage((int)en_step);											//which page to display
					en_action	= TutorialAction.Display;												//switch state
					Pause();

					switch(en_step) {
					case TutorialStep.Turn:
					case TutorialStep.Boost:
					case TutorialStep.TapLaserBar:
						// After 3 more seconds the Display branch shows tap-to-continue.
						f_timer 	= 3.0f;													
					break;
					case TutorialStep.CollectCoin:	
						//gold meteor
						GameObject goldMeteor		= Instantiate(LevelHandler.Instance.go_goldMeteorPrefab, Rocket.Instance.RocketTransform.position, Quaternion.identity);
						goldMeteor.transform.parent	= LevelHandler.Instance.tr_stationaryParent;
						// Moves the spawn 20 units diagonally toward x = 2000, y = 0. A rocket at
						// (2500, 300) gets the gold meteor at (2480, 280).
						goldMeteor.transform.position += GetCollectableOffset();		
					
						//indicator
						go_indicator		= Instantiate(go_indicatorPrefab, goldMeteor.transform.position, Quaternion.identity);
						go_indicator.transform.parent	= goldMeteor.transform;

						//satellite arrow
						SatelliteIndicator.Instance.SetTarget(goldMeteor.transform);

						//gui
						go_coinBar.SetActive(true);
						
						f_timer 		= 3.0f;
						break;
					case TutorialStep.ShootUnityMeteor:
						go_shieldBar.SetActive(true);
						
						//unity meteor
						GameObject unityMeteor		= Instantiate(LevelHandler.Instance.go_unityMeteorPrefab, Rocket.Instance.RocketTransform.position, Quaternion.identity);
						unityMeteor.transform.parent		= LevelHandler.Instance.tr_stationaryParent;
						// The unity meteor sits 20 below the rocket. The two fractions below sit
						// 15 up and 15 to either side, all shifted by the same offset.
						Vector3 center	= new Vector3(0, -20, 0);					
						unityMeteor.transform.position	+= center + GetCollectableOffset();				
						
						//fractions
						go_meteor		= Instantiate(GlobalParamsHolder.Instance.go_meteorFractionPrefab, Rocket.Instance.RocketTransform.position, Quaternion.identity);
						go_meteor.transform.parent	= LevelHandler.Instance.tr_stationaryParent;
						center			= new Vector3(-15, 15, 0);					
						go_meteor.transform.position	+= center + GetCollectableOffset();
						
						// go_meteor is reassigned here, so only the second fraction stays
						// referenced.
						go_meteor		= Instantiate(GlobalParamsHolder.Instance.go_meteorFractionPrefab, Rocket.Instance.RocketTransform.position, Quaternion.identity);
						go_meteor.transform.parent	= LevelHandler.Instance.tr_stationaryParent;
						center			= new Vector3(15, 15, 0);					
						go_meteor.transform.position	+= center + GetCollectableOffset();
						
						//indicator
						go_indicator		= Instantiate(go_indicatorPrefab, unityMeteor.transform.position, Quaternion.identity);
						go_indicator.transform.parent	= unityMeteor.transform;
						
						//satellite arrow
						SatelliteIndicator.Instance.SetTarget(unityMeteor.transform);
						
						//gui
						b_noFire						= false;
						f_timer 						= 3.0f;
					break;
					case TutorialStep.ShootMeteor:
						//meteor
						go_meteor		= Instantiate(LevelHandler.Instance.go_meteorPrefab, Rocket.Instance.RocketTransform.position, Quaternion.identity);
						go_meteor.transform.parent	= LevelHandler.Instance.tr_stationaryParent;
						go_meteor.transform.position += GetCollectableOffset();
						
						//indicator
						go_indicator		= Instantiate(go_indicatorPrefab, go_meteor.transform.position, Quaternion.identity);
						go_indicator.transform.parent	= go_meteor.transform;
						
						//satellite arrow
						SatelliteIndicator.Instance.SetTarget(go_meteor.transform);
						
						//gui
						b_noFire			= false;
						f_timer 			= 3.0f;
						break;
					case TutorialStep.DeliverHelmet:
						go_satellite.SetActive(true);
						
						//satellite arrow
						SatelliteIndicator.Instance.SetTarget(go_satellite.transform);
						
						f_timer 			= 3.0f;
					break;
					}
				break;
				case TutorialAction.Display:
					go_tapToContinue.SetActive(true);
					en_action		= TutorialAction.TapToContinue;						
				break;
				case TutorialAction.Act:
					switch(en_step) {
						// Turn is the only step that advances on a timer. Other steps wait for an
						// event method such as BoostUsed.
						case TutorialStep.Turn: 	//show gui for 3 seconds then advance automatically
							SetGUIPage(-1);										//no GUI
							Advance(3.0f);
							break;
					}
				break;
				}
			}
			
			//check user input, to continue
			if(go_tapToContinue.activeSelf) {
				// Either a left click or exactly one new touch continues.
				if(Input.GetKeyDown(KeyCode.Mouse0) || (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)) {
					en_action	= TutorialAction.Act;

					go_tapToContinue.SetActive(false);
					Unpause();
					
					switch(en_step) {
					// The Act branch fires when this timer runs out, hiding the page and
					// advancing.
					case TutorialStep.Turn:	//wait 3 seconds before showing next message
						f_timer		= 3;
					break;
					// The laser bar message ends here instead of advancing, and the saved flag
					// keeps it from showing again.
					case TutorialStep.TapLaserBar	:						//reset this tutorial
						manualFire 	= false;
						SetGUIPage(-1);
						go_pauseBtn.SetActive(true);
						
						key = "ManualFire";
						PlayerPrefs.SetInt(key, 1);											//the laser message was shown, don't shown anymore
					break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The offset always points from the rocket toward the level centre, x = 2000, y = 0. Values
	/// exactly on x = 2000 or y = 0 fall into the &lt;= branches.
	/// </summary>
	private Vector3 GetCollectableOffset() {
		Vector3 offset		= Vector3.zero;
		Vector3 v3_rocket	= Rocket.Instance.RocketTransform.position;
		
		if((v3_rocket.x - Global.v_levelOffset.x) > 0 && (v3_rocket.y) > 0) {						//+x +y
			offset		= new Vector3(-20, -20, 0);
		}
		else if((v3_rocket.x - Global.v_levelOffset.x) > 0 && (v3_rocket.y) <= 0) {				//+x -y
			offset		= new Vector3(-20, 20, 0);
		}
		else if((v3_rocket.x - Global.v_levelOffset.x) <= 0 && (v3_rocket.y) <= 0) {				//-x -y			
			offset		= new Vector3(20, 20, 0);
		}
		else if((v3_rocket.x - Global.v_levelOffset.x) <= 0 && (v3_rocket.y) > 0) {				//-x +y
			offset		= new Vector3(20, -20, 0);
		}

		return offset;
	}

	/// <summary>
	/// Shows only the page at ai_value; -1 or any out-of-range value hides every page.
	/// </summary>
	private void SetGUIPage(int ai_value) {
		for(int i = 0; i < go_GUIpages.Length; i++) {
			if(i == ai_value) {
				go_GUIpages[i].SetActive(true);
			}
			else {
				go_GUIpages[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Relies on TutorialStep values being consecutive in play order.
	/// </summary>
	private void Advance(float af_timer) {	
		en_step+=1;
		en_action	= TutorialAction.Wait;
		f_timer		= af_timer;
	}

	/// <summary>
	/// timeScale 0 stops scaled time and physics; Update keeps counting with unscaled time.
	/// </summary>
	private void Pause() {				//pause the game
		Global.b_gamePaused		= true;
		Time.timeScale				= 0;	
	}

	private void Unpause() {
		Global.b_gamePaused		= false;
		Time.timeScale				= 1;
	}
	
	public void BoostUsed() {
		// Only accepted after the Boost page was dismissed, since tapping sets Act.
		if(en_step == TutorialStep.Boost && en_action == TutorialAction.Act) {	//event can be processed
			SetGUIPage(-1);		
			Advance(3.0f);
		}
	}
	
	public void GoldMeteorCollected() {											//called on gold meteor collection
		if(en_step == TutorialStep.CollectCoin) {								//event can be processed
			SatelliteIndicator.Instance.RemoveTarget();
			SetGUIPage(-1);
			Advance(3.0f);
		}
	}

	public void UnityMeteorShot() {											//called when unityt meteor is shot
		if(en_step == TutorialStep.ShootUnityMeteor) {							//event can be processed
			b_noFire		= true;
			SatelliteIndicator.Instance.RemoveTarget();
			SetGUIPage(-1);
			// Advance(0) shows the next page on the very next frame.
			Advance(0.0f);
		}	
	}

	public void PowerupCollected() {
		if(en_step == TutorialStep.CollectPowerup) {							//event can be processed
			SatelliteIndicator.Instance.RemoveTarget();
			SetGUIPage(-1);
			Advance(3.0f);
		}	
	}

	public void MeteorShot() {										//called when a meteor is shot
		if(en_step == TutorialStep.ShootMeteor) {							//event can be processed
			b_noFire		= true;
			SatelliteIndicator.Instance.RemoveTarget();
			GameMenu.Instance.ShowHelmetCounter();
			SetGUIPage(-1);
			Advance(0);		
		}	
	}

	public void HelmetCollected() {					//called when all the helmets are collected
		if(en_step == TutorialStep.CollectHelmet) {							//event can be processed
			SatelliteIndicator.Instance.RemoveTarget();
			SetGUIPage(-1);
			Advance(3.0f);
		}	
	}

	/// <summary>
	/// Writing 0 makes GameStarted skip the tutorial on later runs.
	/// </summary>
	public void TutorialCompleted() {					//reset this tutorial's parameters
		SetGUIPage(-1);
		isTutorial = false;
		
		key = "TutorialLevel";
		PlayerPrefs.SetInt(key, 0);
	}

	private void ShowLaserBarTutorial() {				//when player is not aware yet of fire bar GUI, show message
		en_step							= TutorialStep.TapLaserBar;
		en_action							= TutorialAction.Wait;
		// The laser bar page appears after 4 seconds. The pause button stays hidden until the tap
		// dismisses the page.
		f_timer							= 4;	
		manualFire						= true;
		go_pauseBtn.SetActive(false);
	}
}
