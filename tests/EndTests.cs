/*
 * Plays whole runs through to their end and checks the end screen, the saved PlayerPrefs and the
 * menu state. It covers a win by docking with helmets, a loss by crashing into the moon or
 * emptying the tank, the gem-paid fuel refill, the helmet record, restart and quit, and the reward
 * on the tenth game. Each test sets PlayerPrefs before Load, then StartRun hands back the rocket
 * kept in o_rocket. The helpers act through Engine: Collide stands for a physics contact, and Run
 * advances game time so that timed transitions finish before the asserts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests : GameTest
{
	Rocket o_rocket;

	static GameEnd_Screen End { get { return GameEnd_Screen.Instance; } }
	static string Shown(CountingNumber ao_counter) { return ao_counter.GetComponent<UnityEngine.UI.Text>().text; }
	/// <summary>
	/// Only the end buttons present in the scene, always in this fixed order, so an assert can
	/// compare the exact set.
	/// </summary>
	static string[] EndButtons() { return new[] { "Restart", "Quit", "QuitWin" }.Where(s => GameObject.Find(s) != null).ToArray(); }

	/// <summary>
	/// Each pod is spawned on the rocket and collided with it, with one Step after each, so helmets
	/// are picked up one by one.
	/// </summary>
	void Helmets(int ai_count)
	{
		for (int i = 0; i < ai_count; i++)
		{
			GameObject go_pod = Spawn(GlobalParamsHolder.Instance.go_escapePodPrefab, o_rocket.transform.position);
			Engine.Collide(go_pod, o_rocket.gameObject);
			Engine.Step();
		}
	}

	void Dock()
	{
		Engine.Collide(Satellite.Instance.gameObject, o_rocket.gameObject);
		Engine.Run(3f);
	}

	void Crash()
	{
		Engine.Collide(Object.FindObjectOfType<Moon>().gameObject, o_rocket.gameObject);
		Engine.Run(5.5f);
	}

	/// <summary>
	/// Eleven slow-down presses at the start of a run empty the tank, as the out-of-fuel asserts
	/// below rely on.
	/// </summary>
	void EmptyTank()
	{
		for (int i = 0; i < 11; i++) InputHandler.Instance.BtnSlowDown();
		Engine.Run(0.05f);
	}

	[Fact]
	public void DockingWithHelmetsWinsWithTheHelmetBonusARecordAndSavedCoins()
	{
		Load();
		o_rocket = StartRun();
		// Docking with no helmet does not end the run: a hint shows and the game stays Ingame.
		Engine.Collide(Satellite.Instance.gameObject, o_rocket.gameObject);
		Engine.Step();
		Assert.Equal("Collect at least\n1 helmet", Object.FindObjectOfType<FlyingScore>().o_text.text);
		Engine.Run(2f);
		Assert.Equal(MainMenuState.Ingame, GameMenu.Instance.CurrentMenuState);

		Helmets(2);
		Engine.Collide(Spawn(LevelHandler.Instance.go_crystalMeteorPrefab, o_rocket.transform.position), o_rocket.gameObject);
		// The gem count minus the 10 held before the run, after the crystal meteor gave its gems,
		// is what the end screen must show as collected.
		int i_gems = Collectibles.Instance.Gems - 10;
		Dock();
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.True(End.go_winGraphics.activeSelf);
		Assert.Equal("2", Shown(End.o_geckoRescued));
		// 2 x 10 on pickup, then 100 + 200 for the helmets
		Assert.Equal("320", Shown(End.o_goldCollected));
		Assert.Equal(i_gems.ToString(), Shown(End.o_gemCollected));
		Assert.InRange(i_gems, 1, 2);
		Assert.True(End.go_newRecordGrpahics.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("Highscore_helmet"));
		// 420 is this run's 320 added to the 100 coins held before it; the tenth-game test adds
		// its 250 to the same 100.
		Assert.Equal(420, PlayerPrefs.GetInt("CoinCount"));
		Assert.Equal(10 + i_gems, PlayerPrefs.GetInt("GemCount"));
	}

	// a tie with the record, or helmets brought home by a lost rocket, set no record; a lost run offers Restart
	// and Quit, a won one QuitWin
	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void RecordNeedsAStrictImprovementAndAWin(int ai_record, bool ab_win)
	{
		PlayerPrefs.SetInt("Highscore_helmet", ai_record);
		Load();
		o_rocket = StartRun();
		Helmets(1);
		if (ab_win) Dock(); else Crash();
		Assert.Equal(ab_win, End.go_winGraphics.activeSelf);
		Assert.Equal(ab_win ? new[] { "QuitWin" } : new[] { "Restart", "Quit" }, EndButtons());
		Assert.False(End.go_newRecordGrpahics.activeSelf);
		Assert.Equal(ai_record, PlayerPrefs.GetInt("Highscore_helmet"));
	}

	// without 20 gems the empty tank ends the run
	[Theory]
	[InlineData(false, 10)]
	[InlineData(true, 19)]
	public void HealthOrFuelAtZeroEndsTheRun(bool ab_fuel, int ai_gems)
	{
		// 19 is one gem short of the offer.
		PlayerPrefs.SetInt("GemCount", ai_gems);
		Load();
		o_rocket = StartRun();
		if (ab_fuel)
		{
			EmptyTank();
			Assert.True(GameMenu.Instance.go_outofFuel.activeSelf);
		}
		else
			Crash();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.True(End.go_loseGraphics.activeSelf);
		// A lost run leaves no rocket.
		Assert.Null(Rocket.Instance);
	}

	/// <summary>
	/// Half costs 10 gems and gives 0.5 fuel (20 to 10), full costs 20 and gives 1 (20 to 0), and
	/// close costs nothing and leaves the tank at 0, so only that case ends the run.
	/// </summary>
	[Theory]
	[InlineData("half", 10, 0.5f)]
	[InlineData("full", 0, 1f)]
	[InlineData("close", 20, 0f)]
	public void OutOfFuelWithTwentyGemsOffersExtraFuel(string as_button, int ai_gemsLeft, float af_fuel)
	{
		PlayerPrefs.SetInt("GemCount", 20);
		Load();
		o_rocket = StartRun();
		EmptyTank();
		Assert.Equal(OverlayState.ExtraFuel, GameMenu.Instance.CurrentOverlay);
		Assert.True(Global.b_gamePaused);
		if (as_button == "half") GameMenu.Instance.BtnHalfRefill();
		else if (as_button == "full") GameMenu.Instance.BtnFullRefill();
		else GameMenu.Instance.BtnCloseExtraFuel();
		// Compared to 2 decimal places.
		Assert.Equal(af_fuel, o_rocket.FuelLevel, 2);
		Assert.Equal(ai_gemsLeft.ToString(), Collectibles.Instance.o_gemsLabelIngame.text);
		Engine.Run(3f);
		Assert.Equal(af_fuel > 0f ? MainMenuState.Ingame : MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(OverlayState.None, GameMenu.Instance.CurrentOverlay);
	}

	// the gems went elsewhere while the offer was open: nothing is refilled and the run ends
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RefillWithoutEnoughGemsRefillsNothing(bool ab_half)
	{
		PlayerPrefs.SetInt("GemCount", 20);
		Load();
		o_rocket = StartRun();
		EmptyTank();
		// One gem below the price of the chosen refill: 9 for half (10), 19 for full (20).
		Collectibles.Instance.Gems = ab_half ? 9 : 19;
		if (ab_half) GameMenu.Instance.BtnHalfRefill(); else GameMenu.Instance.BtnFullRefill();
		Assert.Equal(0f, o_rocket.FuelLevel);
		Engine.Run(3f);
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		// The saved gems equal what was left, so the failed refill took none.
		Assert.Equal(ab_half ? 9 : 19, PlayerPrefs.GetInt("GemCount"));
	}

	[Fact]
	public void RestartReloadsIntoShipSelectAndQuitIntoTheMainMenu()
	{
		Load();
		o_rocket = StartRun();
		Crash();
		GameMenu.Instance.BtnRestartGameOver();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.ShipSelect, GameMenu.Instance.CurrentMenuState);
		Assert.True(GameMenu.Instance.go_missions.activeSelf);

		ShipSelect_Screen.Instance.BtnStartGame();
		Engine.Run(5f);
		// The restarted run has a new rocket, so the field is taken again before crashing it.
		o_rocket = Rocket.Instance;
		Crash();
		GameMenu.Instance.BtnQuitGameOver();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.Main, GameMenu.Instance.CurrentMenuState);
	}

	[Fact]
	public void TenthGameOffersARewardedVideoInsteadOfLeaving()
	{
		// With 9 games already played, this run is the tenth.
		PlayerPrefs.SetInt("GamesPlayed", 9);
		Load();
		UnityEngine.Advertisements.Advertisement.SetReady("", true);
		o_rocket = StartRun();
		Crash();
		GameMenu.Instance.BtnQuitGameOver();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(OverlayState.Reward, GameMenu.Instance.CurrentOverlay);
		Assert.Equal("Here, take 250 coins as a reward!", OverlayText().text);
		// 100 coins held before the run plus the 250 reward.
		Assert.Equal(350, PlayerPrefs.GetInt("CoinCount"));

		// Once the reward is acknowledged, Quit leaves for the main menu.
		GameMenu.Instance.BtnRewardMessageOk();
		GameMenu.Instance.BtnQuitGameOver();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.Main, GameMenu.Instance.CurrentMenuState);
	}
}
