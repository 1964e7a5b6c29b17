// Base of the tests: each test loads the game's "New" scene through the start's scene builder, with a new
// data folder, and acts as the player, the physics engine and the renderer would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string s_dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.Reset();
		Application.persistentDataPath = s_dataPath;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Screen.width = 1080;
		Screen.height = 1920;
		UnityEngine.Random.InitState(7);
		Global.b_restartAfterLoad = false;
		Global.i_currShipType = 0;
		Global.b_gameWon = false;
		SceneBuilder.Register();
	}

	/// <summary>
	/// Starts as the game does: "Loader", which loads "New"; by default the tutorial is already done.
	/// </summary>
	protected void Load(bool ab_tutorialDone = true)
	{
		if (ab_tutorialDone && !PlayerPrefs.HasKey("TutorialLevel"))
			PlayerPrefs.SetInt("TutorialLevel", 0);
		Application.LoadLevel("Loader");
		Engine.Run(1.5f);
	}

	/// <summary>
	/// From the main menu through ship select to a launched rocket under control.
	/// </summary>
	protected Rocket StartRun(int ai_ship = 0)
	{
		GameMenu.Instance.BtnPlay();
		Engine.Run(0.5f);
		ShipSelect_Screen.Instance.BtnSelectShip(ai_ship);
		ShipSelect_Screen.Instance.BtnStartGame();
		Engine.Run(5f);
		Assert.Equal(InputStates.ControlRocket, InputHandler.Instance.InputState);
		return Rocket.Instance;
	}

	protected static GameObject Spawn(GameObject ago_prefab, Vector3 av_pos)
	{
		return UnityEngine.Object.Instantiate(ago_prefab, av_pos, Quaternion.identity);
	}

	protected static Text OverlayText()
	{
		return GameMenu.Instance.o_rewardMessageText;
	}

	public void Dispose()
	{
		string s_errors = string.Join("\n", Engine.loggedErrors);
		Engine.Reset();
		try { Directory.Delete(s_dataPath, true); } catch (IOException) { }
		Assert.True(s_errors.Length == 0, "the scripts logged errors:\n" + s_errors);
	}
}
