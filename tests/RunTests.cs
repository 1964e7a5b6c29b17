/*
 * Plays whole runs: the start and countdown, steering with the on-screen buttons, firing modes,
 * pausing, and the guided first run. StartGame goes through the menu, and the waiting helpers call
 * Engine.Step frame by frame, with a cap, until a condition holds. Countdown waits until the
 * rocket is under control, Tap until the tutorial waits for a tap, and AutofireLaser until a laser
 * exists. Pointer fires a named button's EventTrigger entries directly, as a touch would.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RunTests : GameTest
{
	/// <summary>
	/// FindObjectsOfType lists only active objects, so inactive ones are not counted.
	/// </summary>
	static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }

	/// <summary>
	/// The countdown texts shown until the rocket is under control again.
	/// </summary>
	static List<string> Countdown()
	{
		List<string> l_seen = new List<string>();
		// Runs at most 400 frames. Consecutive repeats of the same text collapse, so 3, 3, 3, 2 is
		// recorded as 3, 2.
		for (int i = 0; i < 400 && InputHandler.Instance.InputState != InputStates.ControlRocket; i++)
		{
			Engine.Step();
			string s = GameMenu.Instance.o_countdownText.text;
			if (s != "" && (l_seen.Count == 0 || l_seen[l_seen.Count - 1] != s)) l_seen.Add(s);
		}
		return l_seen;
	}

	static void StartGame()
	{
		GameMenu.Instance.BtnPlay();
		Engine.Run(0.5f);
		ShipSelect_Screen.Instance.BtnStartGame();
	}

	static float Fuel() { return GameMenu.Instance.o_progBarFuel.fillAmount; }

	/// <summary>
	/// A touch on the in-game button: its EventTrigger entries for the event.
	/// </summary>
	static void Pointer(string as_button, EventTriggerType aen_event)
	{
		// Each matching entry's callback receives null as its event data.
		foreach (EventTrigger.Entry o_entry in GameObject.Find(as_button).GetComponent<EventTrigger>().triggers.Where(e => e.eventID == aen_event))
			o_entry.callback.Invoke(null);
	}

	[Fact]
	public void RunCountsDownLaunchesAndTheRocketSteersBoostsAndBrakes()
	{
		Load();
		Transform tr_orbit = LevelHandler.Instance.tr_orbitParents[0];
		// The orbit parent is moved 40 units before the start, so the distance check below shows
		// the satellite follows the moved parent.
		tr_orbit.position += new Vector3(40f, 0f, 0f);
		StartGame();
		Assert.Equal(new[] { "3", "2", "1", "0" }, Countdown());
		// the satellite orbits its parent at the mission's height
		Satellite o_sat = Satellite.Instance;
		// The expected height interpolates between the minimum and maximum orbit heights by the
		// difficulty rate, so a rate of 0.5 gives the midpoint.
		Assert.Equal(o_sat.f_minOrbitHeight + (o_sat.f_maxOrbitHeight - o_sat.f_minOrbitHeight) * MissionHandler.Instance.DifficultyRate,
			(o_sat.transform.position - tr_orbit.position).magnitude, 2);
		Assert.False(GameMenu.Instance.o_countdownText.gameObject.activeSelf);
		Rocket o_rocket = Rocket.Instance;
		Assert.True(o_rocket.GetComponent<PolygonCollider2D>().enabled);
		Assert.Equal(MainMenuState.Ingame, GameMenu.Instance.CurrentMenuState);

		// straight on, then the right button held: it turns and burns more fuel
		float f_fuel = Fuel(), f_angle = o_rocket.transform.eulerAngles.z;
		Engine.Run(1f);
		float f_straight = f_fuel - Fuel();
		Assert.Equal(f_angle, o_rocket.transform.eulerAngles.z, 1);
		// Holding right for a second must turn the rocket and burn more than 1.5 times the
		// straight-flight fuel.
		Pointer("RightButton", EventTriggerType.PointerDown);
		f_fuel = Fuel();
		Engine.Run(1f);
		Assert.NotEqual(f_angle, o_rocket.transform.eulerAngles.z, 1);
		Assert.True(f_fuel - Fuel() > 1.5f * f_straight, "turning burns fuel");

		// both held boost; released, neither turns nor boosts
		Pointer("LeftButton", EventTriggerType.PointerDown);
		Engine.Run(0.2f);
		Assert.True(o_rocket.SpeedUp);
		Assert.True(o_rocket.ps_speedupThrusters[0].isPlaying);
		Pointer("LeftButton", EventTriggerType.PointerUp);
		Pointer("RightButton", EventTriggerType.PointerUp);
		// After release, 0.2 s lets the rocket settle, and the next 0.2 s must leave the angle
		// unchanged.
		Engine.Run(0.2f);
		f_angle = o_rocket.transform.eulerAngles.z;
		Engine.Run(0.2f);
		Assert.False(o_rocket.SpeedUp);
		Assert.Equal(f_angle, o_rocket.transform.eulerAngles.z, 1);

		InputHandler.Instance.BtnSlowDown();
		Engine.Step();
		Assert.True(o_rocket.ps_brakeThruster.isPlaying);

		// the camera follows; meteors keep coming; the obstacles were placed at the start
		Vector3 v_cam = InputHandler.Instance.tr_camera.position, v_rocket = o_rocket.transform.position;
		// The camera matches the rocket in x and y to three decimals.
		Assert.Equal(v_rocket.x, v_cam.x, 3);
		Assert.Equal(v_rocket.y, v_cam.y, 3);
		int i_meteors = Count<Meteor>();
		Engine.Run(1f);
		Assert.True(Count<Meteor>() > i_meteors && i_meteors > 0, "meteors spawn over time");
		// Counts fixed at the start: 4 double stars, 4 neutron stars, 4 object sounds, 1 container
		// ship and 24 mine parents.
		Assert.Equal(4, Count<DoubleStar>());
		Assert.Equal(4, Count<NeutronStar>());
		Assert.Equal(4, Count<ObjectSound>());
		Assert.Equal(1, Count<Container_ship>());
		Assert.Equal(24, Count<SpaceMineParent>());
	}

	[Fact]
	public void ManualModeShootsOnSpaceAndTheFireButtonFromTheLaserBar()
	{
		PlayerPrefs.SetInt("Autofire", 0);
		PlayerPrefs.SetInt("ManualFire", 1);
		Load();
		Rocket o_rocket = StartRun();
		// Firing is checked only after the rocket is reported as leaving the Earth's trigger.
		Engine.TriggerExit(Earth.Instance.gameObject, o_rocket.gameObject);
		Engine.Run(1f);
		Assert.Equal(0, Count<Laser>());
		Assert.True(GameMenu.Instance.go_laserCooldown.activeSelf);
		// Space fires one laser and the fire button a second. After both, the cooldown bar sits
		// between 0.6 and 0.63.
		Engine.SetKey(KeyCode.Space, true);
		Engine.Run(0.1f);
		Assert.Equal(1, Count<Laser>());
		InputHandler.Instance.BtnFire();
		Engine.Run(0.1f);
		Assert.Equal(2, Count<Laser>());
		Assert.InRange(GameMenu.Instance.o_progBarLaserCooldown.fillAmount, 0.6f, 0.63f);
	}

	// autofire upgrade level 2: bursts of three shots 0.25 s apart, 0.5 s between bursts
	[Fact]
	public void AutofireShootsInBursts()
	{
		PlayerPrefs.SetInt("Upgrade_AutoFireRate_0", 2);
		Load();
		Rocket o_rocket = StartRun();
		Engine.TriggerExit(Earth.Instance.gameObject, o_rocket.gameObject);
		// Three lasers by 1.2 s, none added in the next 0.25 s, and three more by 2.2 s; in
		// autofire the cooldown bar stays hidden.
		Engine.Run(1.2f);
		Assert.Equal(3, Count<Laser>());
		Engine.Run(0.25f);
		Assert.Equal(3, Count<Laser>());
		Engine.Run(0.75f);
		Assert.Equal(6, Count<Laser>());
		Assert.False(GameMenu.Instance.go_laserCooldown.activeSelf);
	}

	[Fact]
	public void PauseHoldsTheRunContinueCountsDownAndLeaveReturnsToTheMainMenu()
	{
		Load();
		Rocket o_rocket = StartRun();
		GameMenu.Instance.BtnPauseGame();
		Engine.Run(0.5f);
		Assert.Equal(MainMenuState.Pause, GameMenu.Instance.CurrentMenuState);
		Assert.True(GameMenu.Instance.go_missions.activeSelf);
		// The rocket's height must not change over a paused second.
		float f_y = o_rocket.transform.position.y;
		Engine.Run(1f);
		Assert.Equal(f_y, o_rocket.transform.position.y);

		GameMenu.Instance.BtnContinueGame();
		// Continue counts 3, 2, 1 without the launch countdown's 0, and the rocket then moves
		// again.
		Assert.Equal(new[] { "3", "2", "1" }, Countdown());
		Assert.Equal(MainMenuState.Ingame, GameMenu.Instance.CurrentMenuState);
		Engine.Run(0.5f);
		Assert.NotEqual(f_y, o_rocket.transform.position.y);

		GameMenu.Instance.BtnPauseGame();
		Engine.Run(0.5f);
		GameMenu.Instance.BtnLeaveGame();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.Main, GameMenu.Instance.CurrentMenuState);
		// Leaving removes the rocket instance.
		Assert.Null(Rocket.Instance);
	}

	[Fact]
	public void PauseIsRefusedDuringLaunchAndCountdown()
	{
		Load();
		StartGame();
		// One second in, the run is still launching, so pause is ignored.
		Engine.Run(1f);
		GameMenu.Instance.BtnPauseGame();
		Engine.Run(0.5f);
		Assert.Equal(MainMenuState.Ingame, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(InputStates.Launch, InputHandler.Instance.InputState);
		Engine.Run(4f);
		GameMenu.Instance.BtnPauseGame();
		Engine.Run(0.5f);
		// Continue starts the countdown, during which a further pause is ignored, and 2 s later
		// the game is not paused.
		GameMenu.Instance.BtnContinueGame();
		Engine.Run(0.5f);
		GameMenu.Instance.BtnPauseGame();
		Engine.Run(0.5f);
		Assert.Equal(MainMenuState.Ingame, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(InputStates.Countdown, InputHandler.Instance.InputState);
		Engine.Run(2f);
		Assert.False(Global.b_gamePaused);
	}

	/// <summary>
	/// Waits for the tutorial's page and its "tap to continue", checks the page, and taps.
	/// </summary>
	static void Tap(TutorialStep aen_page)
	{
		// Waits up to 600 frames. While the tutorial waits, its page must be active and the game
		// paused.
		for (int i = 0; i < 600 && !Tutorial.Instance.go_tapToContinue.activeSelf; i++) Engine.Step();
		Assert.True(Tutorial.Instance.go_GUIpages[(int)aen_page].activeSelf, aen_page + " page shown");
		Assert.True(Global.b_gamePaused);
		Engine.Click();
		Engine.Step();
		Assert.False(Tutorial.Instance.go_tapToContinue.activeSelf);
	}

	static Laser AutofireLaser()
	{
		// Waits up to 120 frames for autofire to produce a laser, then marks it visible so its hit
		// counts.
		for (int i = 0; i < 120 && Object.FindObjectOfType<Laser>() == null; i++) Engine.Step();
		Laser o_laser = Object.FindObjectOfType<Laser>();
		Engine.SetVisible(o_laser.gameObject, true);
		return o_laser;
	}

	static GameObject Newest<T>() where T : Component
	{
		// Returns the last object in the list FindObjectsOfType returns.
		return Object.FindObjectsOfType<T>().Last().gameObject;
	}

	[Fact]
	public void FirstRunIsTheGuidedLevelAndNeverAgain()
	{
		Load(false);
		Rocket o_rocket = StartRun();
		// Earth is hidden during the guided run.
		Assert.False(Earth.Instance.gameObject.activeSelf);
		Tap(TutorialStep.Turn);
		// The turn page closes on its own within 3.5 s.
		Engine.Run(3.5f);
		Assert.False(Tutorial.Instance.go_GUIpages[(int)TutorialStep.Turn].activeSelf);
		Tap(TutorialStep.Boost);
		// A and D held together for 0.2 s give the boost, as the two buttons do.
		Engine.SetKey(KeyCode.A, true);
		Engine.SetKey(KeyCode.D, true);
		Engine.Run(0.2f);
		Engine.SetKey(KeyCode.A, false);
		Engine.SetKey(KeyCode.D, false);

		Tap(TutorialStep.CollectCoin);
		Engine.Collide(Newest<Meteor>(), o_rocket.gameObject);
		// The coin meteor pays either 10 or 20.
		Assert.Contains(Collectibles.Instance.o_coinsLabelIngame.text, new[] { "10", "20" });

		Tap(TutorialStep.ShootUnityMeteor);
		Meteor o_unity = Object.FindObjectsOfType<Meteor>().Single(m => m.en_type == MeteorType.Unity);
		Engine.TriggerEnter(AutofireLaser().gameObject, o_unity.GetComponentInChildren<MeteorSprite>().gameObject);

		Tap(TutorialStep.CollectPowerup);
		Engine.TriggerEnter(Newest<Powerup>(), o_rocket.gameObject);

		Tap(TutorialStep.ShootMeteor);
		Meteor o_meteor = Object.FindObjectsOfType<Meteor>().Single(m => m.en_type == MeteorType.Regular);
		Engine.TriggerEnter(AutofireLaser().gameObject, o_meteor.GetComponentInChildren<MeteorSprite>().gameObject);

		Tap(TutorialStep.CollectHelmet);
		Engine.Collide(Newest<ExcapePod>(), o_rocket.gameObject);
		Assert.Equal(1, Collectibles.Instance.CollectedHelmets);

		Tap(TutorialStep.DeliverHelmet);
		Assert.True(Satellite.Instance.gameObject.activeSelf);
		// Delivering the helmet to the satellite ends the run and saves TutorialLevel as 0. The
		// next run is then normal: Earth shown, no pages, not paused.
		Engine.Collide(Satellite.Instance.gameObject, o_rocket.gameObject);
		Engine.Run(1.5f);
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialLevel"));

		GameMenu.Instance.BtnQuitWin();
		Engine.Run(1f);
		StartRun();
		Engine.Run(5f);
		Assert.True(Earth.Instance.gameObject.activeSelf);
		Assert.DoesNotContain(Tutorial.Instance.go_GUIpages, go => go.activeSelf);
		Assert.False(Global.b_gamePaused);
	}

	[Fact]
	public void WithAutofireOffTheLaserBarHintShowsOnce()
	{
		// With autofire off, the first normal run shows the laser bar page, and the pause button
		// stays hidden until that page is tapped away.
		PlayerPrefs.SetInt("Autofire", 0);
		Load();
		StartGame();
		Engine.Run(1f);
		Assert.False(Tutorial.Instance.go_pauseBtn.activeSelf);
		Tap(TutorialStep.TapLaserBar);
		Engine.Run(1f);
		Assert.Equal(InputStates.ControlRocket, InputHandler.Instance.InputState);
		Assert.False(Tutorial.Instance.go_GUIpages[(int)TutorialStep.TapLaserBar].activeSelf);
		Assert.True(Tutorial.Instance.go_pauseBtn.activeSelf);
		Assert.False(Global.b_gamePaused);

		// Pause and leave with no frame in between. The next run shows no page and keeps the pause
		// button.
		GameMenu.Instance.BtnPauseGame();
		GameMenu.Instance.BtnLeaveGame();
		Engine.Run(1f);
		StartRun();
		Engine.Run(5f);
		Assert.DoesNotContain(Tutorial.Instance.go_GUIpages, go => go.activeSelf);
		Assert.True(Tutorial.Instance.go_pauseBtn.activeSelf);
	}
}
