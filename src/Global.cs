using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Values shared by all scripts, and the start and end of a run.
/// </summary>
public static class Global
{
	public static bool b_gamePaused;
	public static bool b_soundEnabled;
	public static bool b_musicEnabled;
	public static bool b_autofire;
	/// <summary>
	/// Set by Restart on the end screen, so the reloaded level opens on ship select.
	/// </summary>
	public static bool b_restartAfterLoad;
	/// <summary>
	/// Whether running out of fuel offers the extra fuel; set at each run's start, it offers it again
	/// after every refill until BtnCloseExtraFuel clears it.
	/// </summary>
	public static bool b_bringinExtraFuel;
	public static bool b_gameWon;
	public static int i_currShipType;
	public static GameScreenRatio o_ratio;
	public static PublisherType en_publisher;
	public static Dictionary o_missionary;
	/// <summary>
	/// Centre of the level.
	/// </summary>
	public static Vector3 v_levelOffset = new Vector3(2000, 0, 0);

	/// <summary>
	/// Groups thousands the same way on every device, e.g. 1250 gives "1,250".
	/// </summary>
	public static string BigNumber(int ai_value)
	{
		return ai_value.ToString("N0", CultureInfo.InvariantCulture);
	}

	public static void GameStart()
	{
		b_gameWon = false;
		b_bringinExtraFuel = true;

		// Tutorial goes first, the others read isTutorial.
		Tutorial.Instance.GameStarted();
		Collectibles.Instance.StartGame();
		MissionHandler.Instance.Reset_();
		LaunchStation.Instance.CreateRocket();
		LevelHandler.Instance.GameStarted();
		Satellite.Instance.GameStarted();
		MusicHandler.Instance.GameStart();

		InputHandler.Instance.InputState = InputStates.Launch;
	}

	/// <summary>
	/// Started on the rocket, which the end screen destroys, so the screen change comes last.
	/// </summary>
	public static IEnumerator GameOver()
	{
		b_gameWon = false;
		GameEnd();
		yield break;
	}

	/// <summary>
	/// Started on the satellite; the docked rocket stays in view for a second.
	/// </summary>
	public static IEnumerator GameWon()
	{
		b_gameWon = true;
		// Play stops at once; timeScale stays 1, so the wait runs.
		b_gamePaused = true;
		yield return new WaitForSeconds(1f);
		GameEnd();
	}

	/// <summary>
	/// Stops play without touching timeScale, as the end screen counts with Invoke.
	/// </summary>
	static void GameEnd()
	{
		b_gamePaused = true;
		MissionHandler.Instance.GameEnd();
		MusicHandler.Instance.GameEnd();
		GameMenu.Instance.ChangeGUI(MainMenuState.GameEnd);
	}
}
