/*
 * Runs the menu screens and the in-game HUD through one static instance. Awake loads the sound,
 * music and autofire flags from PlayerPrefs into Global and copies them onto both the options
 * toggles and the pause toggles; Start then loads the mission data and opens the first screen. A
 * screen change goes through ChangeGUI, which raises onPageDismissed and waits until
 * ActiveTransitions reaches zero. SetState then applies that screen's side effects, and the panel
 * manager shows the panel whose index is the enum value. A second panel manager shows overlays
 * such as messages and refill offers. Update refreshes the fuel, health and laser bars from the
 * rocket and runs two timed slide animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour 
{
	//making the GameMenu script accessable in all scenes/levels
	//this is the singleton pattern - classic way to make global objects in OOP
	//check out: http://en.wikipedia.org/wiki/Singleton_pattern
	internal static GameMenu Instance;
	/// <summary>
	/// Scratch PlayerPrefs key shared by Awake and every toggle handler; each one assigns it just
	/// before use.
	/// </summary>
	private string key;
	public GameObject go_GUIcam;
	public UIPanelManager o_panelManager;
	public GameObject go_missions;
	/// <summary>
	/// Number of panel transitions in progress. While it is above zero, most buttons ignore
	/// presses, and ChangeGUI, StartGame and BtnContinueGame wait before acting. Nothing in this
	/// class changes it.
	/// </summary>
	internal int ActiveTransitions;
	/// <summary>
	/// Records whether the shop was opened from Main or from ShipSelect, so closing the shop or
	/// starting from it goes back the right way.
	/// </summary>
	private ShopOpenState en_shopOpen;
	/// <summary>
	/// Current main panel. SetState reads the old value to undo its effects before it overwrites
	/// it.
	/// </summary>
	private MainMenuState en_state;
	public UIPanelManager o_panelManagerOverlay;
	private OverlayState en_overlay;
	/// <summary>
	/// Indexed by Global.i_currShipType, so it needs one background per ship type.
	/// </summary>
	public GameObject[] go_ingameBGs;
	public GameObject go_outofFuel;
	public GameObject go_fuel;
	public GameObject go_laserCooldown;
	public GameObject[] go_rocketHealthPics;
	internal Image o_rocketShield;
	public Image o_progBarFuel;
	public Image o_progBarPUFuel;
	public Image o_progBarLaserCooldown;
	public Image o_progBarPULaserCooldown;
	public Image o_progBarHealth;
	public Image o_progBarPUHealth;
	public Text o_countdownText;
	public Image o_healthBarBG;
	public Image o_fuelBarBG;
	public Transform tr_helmetCounter;
	private float f_helmetCounterTimer;
	/// <summary>
	/// Takes the values "displayed", "dismiss", "stay" and "bringin". Update has no case for
	/// "displayed", so the counter rests there until MissionTaskReady or ShowHelmetCounter starts
	/// it again.
	/// </summary>
	private string s_helmetCounterState = "displayed";
	/// <summary>
	/// y is 0 when the counter is shown and -200 when it is hidden.
	/// </summary>
	private Vector3 v_helmetCounterPos = Vector3.zero;
	public Transform tr_rescueSprite;
	/// <summary>
	/// Cycles "hidden" → "bringin" → "stay" → "dismiss" → "hidden", spending one second in each
	/// moving or waiting step.
	/// </summary>
	private string s_rescueState = "hidden";
	private float f_rescueTimer;
	/// <summary>
	/// y is -20 when hidden and 100 when shown, so the start value matches the hidden position.
	/// </summary>
	private Vector3 v_rescuePos = new Vector3(0, -20, 0);
	public Text o_simpleMessageText;
	public Text o_okMessageText;
	public Text o_okCancelMessageText;
	public Text o_rewardMessageText;
	/// <summary>
	/// The argument sent with SendMessage("Callback") when Ok is pressed in the ok/cancel dialog.
	/// </summary>
	private string s_messageCallback = string.Empty;
	private GameObject go_messageCallback;
	public Toggle o_soundToggle;
	public Toggle o_musicToggle;
	public Toggle o_autofireToggle;
	public Toggle o_pauseSoundToggle;
	public Toggle o_pauseMusicToggle;
	public Toggle o_pauseAutofireToggle;
	/// <summary>
	/// The toggle handlers return early until this is set at the end of Awake. Assigning isOn there
	/// can raise the toggles' change events, and without the flag that would flip and save the
	/// settings.
	/// </summary>
	private bool b_optionsInit = false;
	/// <summary>
	/// Indexed by (int)GameMenuSound, so the array order must match the enum.
	/// </summary>
	public AudioSource[] as_sounds;
	/// <summary>
	/// Maps each slide timer (0 to 1) to a lerp factor; the default is linear.
	/// </summary>
	public AnimationCurve ac_transitionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

	public delegate void SimpleDelegate();

	/// <summary>
	/// Raised before every screen change and on Continue; both callers check for listeners first.
	/// </summary>
	public static event SimpleDelegate onPageDismissed;

	// Use this for initialization
	void Awake () 
	{
		// The SDK publisher for Android can be set in Unity inspector or right here in code
		Global.en_publisher = PublisherType.GooglePlay;

		//assigns the script to the variable own
		Instance = this;

		//set game paused
		Global.b_gamePaused = true; 

		// sound
		key = "SoundEnabled";
		// A missing key defaults to 1, so a first launch starts with the feature enabled. The same
		// pattern repeats for music and autofire.
		if(!PlayerPrefs.HasKey(key))
			PlayerPrefs.SetInt(key, 1);
		// Only a stored 1 counts as enabled; any other value reads as off.
		Global.b_soundEnabled = (PlayerPrefs.GetInt(key) == 1);
		o_soundToggle.isOn = Global.b_soundEnabled;
		o_pauseSoundToggle.isOn = Global.b_soundEnabled;

		// music
		key = "MusicEnabled";
		if(!PlayerPrefs.HasKey(key))
			PlayerPrefs.SetInt(key, 1);
		Global.b_musicEnabled = (PlayerPrefs.GetInt(key) == 1);
		o_musicToggle.isOn = Global.b_musicEnabled;
		o_pauseMusicToggle.isOn = Global.b_musicEnabled;

		// autofire
		key = "Autofire";
		if(!PlayerPrefs.HasKey(key))
			PlayerPrefs.SetInt(key, 1);
		Global.b_autofire = (PlayerPrefs.GetInt(key) == 1);
		o_autofireToggle.isOn = Global.b_autofire;
		o_pauseAutofireToggle.isOn = Global.b_autofire;

		b_optionsInit = true;
	}

	// Use this for initialization
	void Start () 
	{
		//Load missionary json
		Global.o_missionary = new Dictionary();
		// Parses the "Missionary" TextAsset from Resources. If the asset is missing,
		// Resources.Load returns null and reading .text throws.
		Global.o_missionary.Init(((TextAsset)Resources.Load("Missionary")).text);

		// BtnRestartGameOver sets the flag before reloading the scene. After that reload, the menu
		// skips Main and goes straight to ShipSelect. It clears the flag so the next load is
		// normal, and it saves and refreshes missions one second later.
		if (!Global.b_restartAfterLoad)
		{
			ChangeGUI(MainMenuState.Main);
		}
		else
		{
			Global.b_restartAfterLoad = false;
			ChangeGUI(MainMenuState.ShipSelect);
			Invoke("UpdateMissions", 1f);
		}

		CheckScreenRatio();
		// In the editor the ratio is rechecked every 0.03 s, so resizing the Game view takes
		// effect.
		if(Application.isEditor)
			InvokeRepeating("CheckScreenRatio", 0.03f, 0.03f);
	}

	void UpdateMissions()
	{
		MissionHandler.Instance.Save();
		MissionHandler.Instance.UpdateTasks();
	}

	/// <summary>
	/// Divides the shorter screen side by the longer one, so orientation doesn't matter. For
	/// example, 1536×2048 gives 0.75 (3:4), 640×960 gives about 0.667 (2:3), and 1080×1920 gives
	/// 0.5625 (9:16). InputHandler is then told to use the new ratio.
	/// </summary>
	void CheckScreenRatio ()
	{
		float ratio;
		if(Screen.width < Screen.height)
			ratio = Convert.ToSingle(Screen.width) / Convert.ToSingle(Screen.height);
		else
			ratio = Convert.ToSingle(Screen.height) / Convert.ToSingle(Screen.width);
		if(ratio >= 0.725f)
			Global.o_ratio = GameScreenRatio.ratio_3_4;
		else if(ratio < 0.725f && ratio >= 0.65f)
			Global.o_ratio = GameScreenRatio.ratio_2_3;
		else if(ratio < 0.65)
			Global.o_ratio = GameScreenRatio.ratio_9_16;
		InputHandler.Instance.SetRatio();
	}

	//update progress bars during ingame scene
	void Update()
	{
		// While paused nothing here runs, including the rescue and helmet slides.
		if (Global.b_gamePaused) 
		{
			return;
		}
		if(Rocket.Instance != null)
		{
			// The rocket values are used as fractions, because Image.fillAmount clamps to 0..1.
			o_progBarHealth.fillAmount = Rocket.Instance.Health;
			o_progBarPUHealth.fillAmount = Rocket.Instance.HealthPUValue;
		}
		// The fuel group is shown only while a rocket exists; SetActive is called only when the
		// visibility actually has to change.
		if (Rocket.Instance == null && go_fuel.activeSelf) 
		{
			go_fuel.SetActive(false);
		}
		else if (Rocket.Instance != null && go_fuel.activeSelf == false)
		{
			go_fuel.SetActive(true);
		}
		if(Rocket.Instance != null)
		{
			o_progBarFuel.fillAmount = Rocket.Instance.FuelLevel;
			o_progBarPUFuel.fillAmount = Rocket.Instance.FuelPUValue;
		}
		// The laser cooldown bar shows only when autofire is off, the tutorial isn't hiding the
		// laser and a rocket exists; otherwise it is hidden.
		if (!Global.b_autofire && !Tutorial.Instance.b_hideLaser) 
		{
			if (Rocket.Instance == null && go_laserCooldown.activeSelf) 
			{
				go_laserCooldown.SetActive(false);
			}
			else if (Rocket.Instance != null && go_laserCooldown.activeSelf == false)
			{
				go_laserCooldown.SetActive(true);
			}
		}
		else if (go_laserCooldown.activeSelf) 
		{
			go_laserCooldown.SetActive(false);
		}
		if(Rocket.Instance != null)
		{
			o_progBarLaserCooldown.fillAmount = Rocket.Instance.LaserChargePercent;
			o_progBarPULaserCooldown.fillAmount = Rocket.Instance.LaserPUValue;
		}
		switch(s_rescueState)
		{
		case "bringin":
			f_rescueTimer += Time.deltaTime;
			// With the default linear curve, a timer of 0.5 gives y = -20 + 0.5 × 120 = 40.
			v_rescuePos.y = Mathf.Lerp(-20, 100, ac_transitionCurve.Evaluate(f_rescueTimer));
			tr_rescueSprite.localPosition = v_rescuePos;
			if(f_rescueTimer >= 1f)
			{
				f_rescueTimer = 0f;
				s_rescueState = "stay";
			}
			break;
		case "stay":
			f_rescueTimer += Time.deltaTime;
			if(f_rescueTimer >= 1f)
			{
				f_rescueTimer = 0f;
				s_rescueState = "dismiss";
			}
			break;
		case "dismiss":
			f_rescueTimer += Time.deltaTime;
			v_rescuePos.y = Mathf.Lerp(100, -20, ac_transitionCurve.Evaluate(f_rescueTimer));
			tr_rescueSprite.localPosition = v_rescuePos;
			if(f_rescueTimer >= 1f)
			{
				f_rescueTimer = 0f;
				s_rescueState = "hidden";
			}
			break;
		}
		// The counter slides down to -200 over 1 s, stays hidden for 3 s, then slides back to 0
		// over 1 s: about 5 s in all.
		switch(s_helmetCounterState)
		{
		case "dismiss":
			f_helmetCounterTimer += Time.deltaTime;
			v_helmetCounterPos.y = Mathf.Lerp(0, -200, ac_transitionCurve.Evaluate(f_helmetCounterTimer));
			tr_helmetCounter.localPosition = v_helmetCounterPos;
			if(f_helmetCounterTimer >= 1f)
			{
				f_helmetCounterTimer = 0f;
				s_helmetCounterState = "stay";
			}
			break;
		case "stay":
			f_helmetCounterTimer += Time.deltaTime;
			if(f_helmetCounterTimer >= 3f)
			{
				f_helmetCounterTimer = 0f;
				s_helmetCounterState = "bringin";
			}
			break;
		case "bringin":
			f_helmetCounterTimer += Time.deltaTime;
			v_helmetCounterPos.y = Mathf.Lerp(-200, 0, ac_transitionCurve.Evaluate(f_helmetCounterTimer));
			tr_helmetCounter.localPosition = v_helmetCounterPos;
			if(f_helmetCounterTimer >= 1f)
			{
				f_helmetCounterTimer = 0f;
				s_helmetCounterState = "displayed";
			}
			break;
		}
	}

	#region Manage Menu States

	public MainMenuState CurrentMenuState
	{
		get { return en_state; }
	}
	/// <summary>
	/// The event fires before the coroutine starts. Anything a listener does to ActiveTransitions
	/// is therefore already counted when the wait loop first checks it.
	/// </summary>
	public void ChangeGUI(MainMenuState aen_state)
	{
		if (onPageDismissed != null){
			onPageDismissed();
		}
		StartCoroutine(ChangeGUI_coroutine(aen_state));
	}

	IEnumerator ChangeGUI_coroutine(MainMenuState aen_state)
	{
		// WaitForSeconds runs on scaled time, so while Time.timeScale is 0 this wait does not
		// resume until time runs again.
		while(ActiveTransitions > 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		SetState(aen_state);
		// The panel index is the enum's integer value, so the panel order in the manager must
		// match MainMenuState.
		o_panelManager.BringInImmediate((int) aen_state);
	}

	/// <summary>
	/// Skips both the event and the transition wait; used where the caller has already waited, or
	/// needs the switch at once.
	/// </summary>
	public void ChangeGUIImmedtiate(MainMenuState aen_state)
	{
		SetState(aen_state);
		o_panelManager.BringInImmediate((int) aen_state);
	}

	/// <summary>
	/// Moving to None runs SetState's cleanup for the screen being left.
	/// </summary>
	public void DismissGUI()
	{
		o_panelManager.DismissImmediate();
		SetState(MainMenuState.None);
	}

	/// <summary>
	/// First applies the entry effects of the new state. Then, with en_state still holding the old
	/// state, it undoes the old state's missions panel, thruster sound and banner. Only after that
	/// does it store the new state.
	/// </summary>
	void SetState(MainMenuState aen_state)
	{
		// special treatments
		switch (aen_state)
		{
		case MainMenuState.Main:
			// Thruster sound starts after 0.5 s; leaving Main stops it further down.
			Invoke("PlayThrusterSound", 0.5f);
			SetGUICam(true);
			break;
		case MainMenuState.Ingame:
			SetGUICam(false);
			// During the tutorial, the laser bar visibility is left to Update.
			if (!Tutorial.Instance.isTutorial) 
			{
				go_laserCooldown.SetActive(!Global.b_autofire);
			}
			break;
		case MainMenuState.Pause:
			SetGUICam(false);
			// Pausing saves mission progress and refreshes the tasks shown on the missions panel.
			MissionHandler.Instance.Save();
			MissionHandler.Instance.UpdateTasks();
			go_missions.SetActive(true);
			break;
		case MainMenuState.GameEnd:
			go_GUIcam.SetActive(true);
			BannerAdHandler.Instance.ShowBannerAd();
			break;
		case MainMenuState.ShipSelect:
			SetGUICam(true);
			MissionHandler.Instance.UpdateTasks();
			go_missions.SetActive(true);
			break;
		case MainMenuState.Options:
			SetGUICam(true);
			break;
		case MainMenuState.Shop:
			SetGUICam(true);
			Upgrades_Screen.Instance.UpdateSelectedShip();
			break;
		case MainMenuState.Loading:
			SetGUICam(true);
			break;
		}
		if (en_state == MainMenuState.ShipSelect || en_state == MainMenuState.Pause) 
		{
			go_missions.SetActive(false);
		}
		// off sounds
		if (en_state == MainMenuState.Main)
			as_sounds[(int) GameMenuSound.Thruster].Stop();

		// off banners
		if (en_state == MainMenuState.GameEnd)
			BannerAdHandler.Instance.HideBannerAd();

		en_state = aen_state;
	}

	void SetGUICam(bool ab_value)
	{
		go_GUIcam.SetActive(ab_value);
	}

	void PlayThrusterSound()
	{
		as_sounds[(int) GameMenuSound.Thruster].pitch = 1f;
		PlaySound(GameMenuSound.Thruster);
	}

	/// <summary>
	/// A timeScale of 0 freezes physics and scaled-time waits. The rocket is told separately so it
	/// can handle its rigidbodies.
	/// </summary>
	public void SetGamePaused(bool ab_value)
	{
		Global.b_gamePaused = ab_value;
		Time.timeScale = ab_value ? 0f : 1f;

		// trigger pause event for game objects with rigidbodies
		if(Rocket.Instance != null)
			Rocket.Instance.GamePaused(ab_value);
	}

	#endregion

	#region Manage Overlay States

	public OverlayState CurrentOverlay
	{
		get { return en_overlay; }
	}

	/// <summary>
	/// Overlays switch at once, without the event or the transition wait used for main screens.
	/// </summary>
	public void ChangeOverlay(OverlayState aen_state)
	{
		SetOverlay(aen_state);
		o_panelManagerOverlay.BringInImmediate((int) aen_state);
	}

	public void DismissOverlay()
	{
		o_panelManagerOverlay.DismissImmediate();
		SetOverlay(OverlayState.None);
	}

	void SetOverlay(OverlayState aen_state)
	{
		en_overlay = aen_state;
	}

	#endregion

	#region Button Methods - Main Screen

	/// <summary>
	/// Leaving Main raises the thruster pitch to 2; PlayThrusterSound resets it to 1 the next time
	/// Main opens.
	/// </summary>
	public void BtnPlay()
	{
		if (ActiveTransitions > 0)
			return;

		ChangeGUI(MainMenuState.ShipSelect);
		PlaySound(GameMenuSound.Button);
		as_sounds[(int) GameMenuSound.Thruster].pitch = 2f;
	}
	
	public void BtnOptions()
	{
		if (ActiveTransitions > 0)
			return;

		ChangeGUI(MainMenuState.Options);
		PlaySound(GameMenuSound.Button);
		as_sounds[(int) GameMenuSound.Thruster].pitch = 2f;
	}

	public void BtnShop()
	{
		if (ActiveTransitions > 0)
			return;
		
		en_shopOpen = ShopOpenState.Main;
		ChangeGUI(MainMenuState.Shop);
		PlaySound(GameMenuSound.Button);
		as_sounds[(int) GameMenuSound.Thruster].pitch = 2f;
	}
	
	public void BtnGameCenter()
	{
		if (ActiveTransitions > 0)
			return;

		GamerDataHandler.Instance.OpenGamecenter();
	}

	public void BtnAchievements()
	{
		if (ActiveTransitions > 0)
			return;

		GamerDataHandler.Instance.OpenAchievements();
	}

	public void BtnEveryplay()
	{
		if (ActiveTransitions > 0)
			return;
		ChangeOverlay(OverlayState.Everyplay);
		PlaySound(GameMenuSound.Button);
	}
	
	public void BtnCloseEveryplay()
	{
		PlaySound(GameMenuSound.Button);
		DismissOverlay();
	}



	/// <summary>
	/// Has no transition guard. It switches the panel first, then unpauses only after every
	/// transition has finished.
	/// </summary>
	public void StartGame()
	{
		go_ingameBGs[Global.i_currShipType].SetActive(true);
		ChangeGUI(MainMenuState.Ingame);
		StartCoroutine(StartGameCoroutine());
	}

	IEnumerator StartGameCoroutine()
	{
		while(ActiveTransitions > 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		Global.GameStart();
		SetGamePaused(false);
	}

	public void BtnQuitShips()
	{
		if (ActiveTransitions > 0)
			return;

		ChangeGUI(MainMenuState.Main);
		PlaySound(GameMenuSound.Button);
	}

	public void BtnShopShips()
	{
		if (ActiveTransitions > 0)
			return;

		en_shopOpen = ShopOpenState.ShipSelect;
		ChangeGUI(MainMenuState.Shop);
		PlaySound(GameMenuSound.Button);
		as_sounds[(int) GameMenuSound.Thruster].pitch = 2f;
	}

	/// <summary>
	/// Pausing is ignored during launch and countdown.
	/// </summary>
	public void BtnPauseGame()
	{
		if(InputHandler.Instance.InputState == InputStates.Launch
		   || InputHandler.Instance.InputState == InputStates.Countdown)
			return;

		SetGamePaused(true);
		ChangeGUI(MainMenuState.Pause);

		PlaySound(GameMenuSound.PopUp);
		MusicHandler.Instance.GamePaused();
	}

	#endregion
	
	#region Button Methods - Pause Screen

	/// <summary>
	/// For example, with three pictures and ship type 1, only picture 1 is shown and o_rocketShield
	/// becomes its Image. An out-of-range type hides them all and leaves o_rocketShield as it was.
	/// </summary>
	public void SetRocketHealthPic()
	{
		for (int i = 0; i < go_rocketHealthPics.Length; i++ )
		{
			if (i == Global.i_currShipType)
			{
				go_rocketHealthPics[i].SetActive(true);
				o_rocketShield = go_rocketHealthPics[i].GetComponent<Image>();
			}
			else
			{
				go_rocketHealthPics[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Restarts the rescue slide from the beginning, even if it is already running.
	/// </summary>
	public void HelmetCollected()
	{
		f_rescueTimer = 0f;
		s_rescueState = "bringin";
	}

	public void MissionTaskReady()
	{
		f_helmetCounterTimer = 0f;
		s_helmetCounterState = "dismiss";
	}

	/// <summary>
	/// Snaps the counter into place without changing its state, so a slide that is still running
	/// overwrites the position on the next frame.
	/// </summary>
	public void HideHelmetCounter()
	{
		v_helmetCounterPos = new Vector3(0, -200, 0);
		tr_helmetCounter.localPosition = v_helmetCounterPos;
	}

	public void ShowHelmetCounter()
	{
		f_helmetCounterTimer = 0f;
		s_helmetCounterState = "bringin";
	}

	public void BtnCloseExtraFuel()
	{
		Global.b_bringinExtraFuel = false;
		DismissOverlay();
		PlaySound(GameMenuSound.Button);
		GameMenu.Instance.SetGamePaused(false);
	}


	/// <summary>
	/// Costs 10 gems, and refills only if they can be paid. The overlay closes, the countdown
	/// starts and the refill stat is counted either way.
	/// </summary>
	public void BtnHalfRefill()
	{
		if (Collectibles.Instance.CanBuyFromGems(10))
		{
			Collectibles.Instance.BuyFromGems(10);
			Rocket.Instance.HalfRefill();
		}
		DismissOverlay();
		PlaySound(GameMenuSound.Button);
		InputHandler.Instance.InputState = InputStates.Countdown;
		MissionHandler.Instance.AddIntStat(MissionTaskType.RefillWithGemsGlobal, 1);
	}

	/// <summary>
	/// Same as the half refill, but costs 20 gems and refills fully.
	/// </summary>
	public void BtnFullRefill()
	{
		if (Collectibles.Instance.CanBuyFromGems(20))
		{
			Collectibles.Instance.BuyFromGems(20);
			Rocket.Instance.FullRefill();
		}
		DismissOverlay();
		PlaySound(GameMenuSound.Button);
		InputHandler.Instance.InputState = InputStates.Countdown;
		MissionHandler.Instance.AddIntStat(MissionTaskType.RefillWithGemsGlobal, 1);
	}

	public void BtnContinueGame()
	{
		if (onPageDismissed != null)
			onPageDismissed();
		StartCoroutine(ContinueGameCoroutine());
	}

	/// <summary>
	/// Polls every frame with yield return null, which keeps running while Time.timeScale is 0, as
	/// it is during pause.
	/// </summary>
	IEnumerator ContinueGameCoroutine()
	{
		while(ActiveTransitions > 0)
		{
			yield return null;
		}

		// Uses the immediate switch because the wait has already happened. Unpausing is left to
		// the countdown.
		ChangeGUIImmedtiate(MainMenuState.Ingame);
		InputHandler.Instance.InputState = InputStates.Countdown;
		PlaySound(GameMenuSound.Button);
		MusicHandler.Instance.GameUnpaused();
	}

	public void BtnLeaveGame()
	{
		StartCoroutine(ReLoadLevel());
	}

	/// <summary>
	/// When PlayAd returns true, the video-ad upgrade runs instead of the restart.
	/// </summary>
	public void BtnRestartGameOver()
	{
		if(!GameEnd_Screen.Instance.PlayAd())
		{
			Global.b_restartAfterLoad = true;
			StartCoroutine(ReLoadLevel());
		}
		else
			FeatureHandler.Instance.BtnVideoAdUpgrade();
	}

	public void BtnQuitGameOver()
	{
		if(!GameEnd_Screen.Instance.PlayAd())
		{
			StartCoroutine(ReLoadLevel());
		}
		else
			FeatureHandler.Instance.BtnVideoAdUpgrade();
	}

	public void BtnQuitWin()
	{
		StartCoroutine(ReLoadLevel());
	}

	/// <summary>
	/// timeScale is reset first because WaitForSeconds uses scaled time and would never finish at 0
	/// after a pause. Reloading the current scene runs a new GameMenu's Awake and Start.
	/// </summary>
	IEnumerator ReLoadLevel()
	{
		ChangeGUIImmedtiate(MainMenuState.Loading);
		Time.timeScale = 1;
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(Application.loadedLevelName);
	}

	#endregion
	
	#region Button Methods - Simple Messages

	/// <summary>
	/// The target and argument stay stored until overwritten; only the Ok button of the ok/cancel
	/// dialog uses them.
	/// </summary>
	public void SetMessageCallback(GameObject ago_callback, string as_callback)
	{
		go_messageCallback = ago_callback;
		s_messageCallback = as_callback;
	}

	public void OpenSimpleMessageText(string as_message)
	{
		o_simpleMessageText.text = as_message;
		ChangeOverlay(OverlayState.SimpleMessage);
		PlaySound(GameMenuSound.PopUp);
	}

	public void OpenOkMessageText(string as_message)
	{
		o_okMessageText.text = as_message;
		ChangeOverlay(OverlayState.OkMessage);
		PlaySound(GameMenuSound.PopUp);
	}

	public void BtnOkMessageOk()
	{
		DismissOverlay();
		PlaySound(GameMenuSound.Button);
	}

	public void OpenOkCancelMessageText(string as_message)
	{
		o_okCancelMessageText.text = as_message;
		ChangeOverlay(OverlayState.OkCancelMessage);
		PlaySound(GameMenuSound.PopUp);
	}

	public void BtnOkCancelMessageOk()
	{
		DismissOverlay();
		PlaySound(GameMenuSound.ButtonYes);
		// Calls any method named Callback on the target's components, passing the stored string.
		// Cancel never calls back.
		if (go_messageCallback != null)
			go_messageCallback.SendMessage("Callback", s_messageCallback);
	}

	public void BtnOkCancelMessageCancel()
	{
		DismissOverlay();
		PlaySound(GameMenuSound.ButtonNo);
	}

	public void BtnRewardMessageOk()
	{
		DismissOverlay();
		PlaySound(GameMenuSound.Button);
	}
	#endregion

	#region Button Methods - Options Screen

	public void BtnCloseOptions()
	{
		ChangeGUI(MainMenuState.Main);
		PlaySound(GameMenuSound.Button);
	}

	/// <summary>
	/// Only the handler for the visible screen acts. Mirroring the other screen's toggle can raise
	/// that toggle's handler, which then returns because the state doesn't match, so the setting
	/// isn't flipped back.
	/// </summary>
	public void BtnToggleSound()
	{
		if(b_optionsInit == false)
			return;
		if(en_state != MainMenuState.Options)
			return;
		Global.b_soundEnabled = !Global.b_soundEnabled;
		key = "SoundEnabled";
		PlayerPrefs.SetInt(key, Global.b_soundEnabled? 1 : 0);
		PlaySound(GameMenuSound.Button);
		o_pauseSoundToggle.isOn = Global.b_soundEnabled;
	}

	public void BtnToggleSoundPause()
	{
		if(b_optionsInit == false)
			return;
		if(en_state != MainMenuState.Pause)
			return;
		Global.b_soundEnabled = !Global.b_soundEnabled;
		key = "SoundEnabled";
		PlayerPrefs.SetInt(key, Global.b_soundEnabled? 1 : 0);
		PlaySound(GameMenuSound.Button);
		o_soundToggle.isOn = Global.b_soundEnabled;
	}

	public void BtnToggleMusic()
	{
		if(b_optionsInit == false)
			return;
		if(en_state != MainMenuState.Options)
			return;
		Global.b_musicEnabled = !Global.b_musicEnabled;
		key = "MusicEnabled";
		PlayerPrefs.SetInt(key, Global.b_musicEnabled? 1 : 0);
		// Music is switched on or off at once, not only saved.
		MusicHandler.Instance.ToggleMusic(Global.b_musicEnabled);
		PlaySound(GameMenuSound.Button);
		o_pauseMusicToggle.isOn = Global.b_musicEnabled;
	}

	public void BtnToggleMusicPause()
	{
		if(b_optionsInit == false)
			return;
		if(en_state != MainMenuState.Pause)
			return;
		Global.b_musicEnabled = !Global.b_musicEnabled;
		key = "MusicEnabled";
		PlayerPrefs.SetInt(key, Global.b_musicEnabled? 1 : 0);
		MusicHandler.Instance.ToggleMusic(Global.b_musicEnabled);
		PlaySound(GameMenuSound.Button);
		o_musicToggle.isOn = Global.b_musicEnabled;
	}

	public void BtnToggleAutofire()
	{
		if(b_optionsInit == false)
			return;
		if(en_state != MainMenuState.Options)
			return;
		Global.b_autofire = !Global.b_autofire;
		key = "Autofire";
		PlayerPrefs.SetInt(key, Global.b_autofire? 1 : 0);
		PlaySound(GameMenuSound.Button);
		o_pauseAutofireToggle.isOn = Global.b_autofire;
	}

	public void BtnToggleAutofirePause()
	{
		if(b_optionsInit == false)
			return;
		if(en_state != MainMenuState.Pause)
			return;
		Global.b_autofire = !Global.b_autofire;
		key = "Autofire";
		PlayerPrefs.SetInt(key, Global.b_autofire? 1 : 0);
		PlaySound(GameMenuSound.Button);
		o_autofireToggle.isOn = Global.b_autofire;
	}
	#endregion

	#region Button Methods - Status Screen

	public void BtnCloseShop()
	{
		if (en_shopOpen == ShopOpenState.Main)
			ChangeGUI(MainMenuState.Main);
		else ChangeGUI(MainMenuState.ShipSelect);
		PlaySound(GameMenuSound.Button);
	}

	/// <summary>
	/// A shop opened from Main leads to ship selection; a shop opened from ship selection starts
	/// the game directly.
	/// </summary>
	public void BtnStartGameFromShop()
	{
		if (en_shopOpen == ShopOpenState.Main)
			ChangeGUI(MainMenuState.ShipSelect);
		else
			StartGame();
		PlaySound(GameMenuSound.Button);
	}

	#endregion
	
	#region Static Sound Methods

	/// <summary>
	/// When sound is disabled, nothing plays; the enum value is the index into as_sounds.
	/// </summary>
	public void PlaySound(GameMenuSound en_sound)
	{
		if(Global.b_soundEnabled == false)
			return;
		as_sounds[(int) en_sound].Play();
	}

	#endregion
}
