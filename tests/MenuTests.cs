/*
 * Drives the main menu, overlays, settings toggles, ship choice, shop and a few scene helpers by
 * calling the same button methods the UI calls, then checks which panel is active and what
 * PlayerPrefs holds. Every test calls Load first. Anything the game must find at startup, such as
 * PlayerPrefs keys, screen size or store prices, is set before that call. Press and AssertOverlay
 * are the shared checks: a button is pressed, half a second of simulated time runs, and the menu
 * state and its panel must then agree.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Records the string last passed to its Callback method. s_received stays null until then, so
	/// a null value shows that the cancel path never called it.
	/// </summary>
	class CallbackReceiver : MonoBehaviour
	{
		public string s_received;
		void Callback(string as_message) { s_received = as_message; }
	}

	static GameObject Screen_(MainMenuState aen_state)
	{
		// Panels are looked up by the integer value of MainMenuState, so the order of go_panels
		// has to match the order of the enum.
		return GameMenu.Instance.o_panelManager.go_panels[(int) aen_state];
	}

	static void Press(Action a_button, MainMenuState aen_expected)
	{
		a_button();
		// Half a second lets the menu transition finish before the state and panel are read.
		Engine.Run(0.5f);
		Assert.Equal(aen_expected, GameMenu.Instance.CurrentMenuState);
		Assert.True(Screen_(aen_expected).activeSelf);
	}

	static void AssertOverlay(OverlayState aen_state)
	{
		// Every panel is compared: only the one at the state's integer index may be active, and
		// all others must be inactive.
		GameObject[] go_panels = GameMenu.Instance.o_panelManagerOverlay.go_panels;
		for (int i = 0; i < go_panels.Length; i++)
			Assert.Equal(i == (int) aen_state, go_panels[i].activeSelf);
	}

	[Fact]
	public void MenuButtonsOpenTheirScreensAndTheShopClosesBackToWhereItWasOpened()
	{
		Load();
		GameMenu o_menu = GameMenu.Instance;
		Press(o_menu.BtnPlay, MainMenuState.ShipSelect);
		Assert.True(o_menu.go_missions.activeSelf);
		// A fresh profile starts at mission 1, whose first task is the gold collection task.
		Assert.Equal("MISSION 1", MissionHandler.Instance.o_title.text);
		Assert.StartsWith("Collect 100 gold", MissionHandler.Instance.o_taskTexts[0].text);
		// The shop opened from ship select hides the mission panel and closes back to ship select,
		// while the shop opened from the main menu closes back to Main.
		Press(o_menu.BtnShopShips, MainMenuState.Shop);
		Assert.False(o_menu.go_missions.activeSelf);
		Press(o_menu.BtnCloseShop, MainMenuState.ShipSelect);
		Press(o_menu.BtnQuitShips, MainMenuState.Main);
		Press(o_menu.BtnShop, MainMenuState.Shop);
		Press(o_menu.BtnCloseShop, MainMenuState.Main);
		Press(o_menu.BtnOptions, MainMenuState.Options);
		Press(o_menu.BtnCloseOptions, MainMenuState.Main);
	}

	[Fact]
	public void MessagesAndTheEveryplayOverlayOpenAndClose()
	{
		Load();
		GameMenu o_menu = GameMenu.Instance;
		// Each overlay opener replaces whatever overlay is showing, and each close button returns
		// to OverlayState.None.
		o_menu.BtnEveryplay();
		AssertOverlay(OverlayState.Everyplay);
		o_menu.BtnCloseEveryplay();
		AssertOverlay(OverlayState.None);

		o_menu.OpenSimpleMessageText("Please wait...");
		AssertOverlay(OverlayState.SimpleMessage);
		Assert.Equal("Please wait...", o_menu.o_simpleMessageText.text);
		// Opening the OK message while the simple message is showing switches straight to the OK
		// overlay without closing first.
		o_menu.OpenOkMessageText("Done");
		AssertOverlay(OverlayState.OkMessage);
		Assert.Equal("Done", o_menu.o_okMessageText.text);
		o_menu.BtnOkMessageOk();
		AssertOverlay(OverlayState.None);

		CallbackReceiver o_receiver = new GameObject("Receiver").AddComponent<CallbackReceiver>();
		o_menu.SetMessageCallback(o_receiver.gameObject, "Unlock");
		o_menu.OpenOkCancelMessageText("Sure?");
		AssertOverlay(OverlayState.OkCancelMessage);
		Assert.Equal("Sure?", o_menu.o_okCancelMessageText.text);
		// Cancel closes the overlay without calling the receiver, so s_received is still null.
		o_menu.BtnOkCancelMessageCancel();
		AssertOverlay(OverlayState.None);
		Assert.Null(o_receiver.s_received);
		// The callback registered earlier survives the cancel. This second opening has no new
		// SetMessageCallback, yet OK still passes the registered string to the receiver's
		// Callback.
		o_menu.OpenOkCancelMessageText("Sure?");
		o_menu.BtnOkCancelMessageOk();
		AssertOverlay(OverlayState.None);
		Assert.Equal("Unlock", o_receiver.s_received);
	}

	// 0 sound, 1 music, 2 autofire; each toggle keeps the other screen's in step, the music follows its setting
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void EachSettingsToggleActsOnlyOnItsOwnScreen(int ai_setting)
	{
		PlayerPrefs.SetInt("ManualFire", 1);
		Load();
		GameMenu o_menu = GameMenu.Instance;
		// One index picks the options-screen toggle, the pause-screen toggle and the PlayerPrefs
		// key of the same setting.
		Toggle o_options = new[] { o_menu.o_soundToggle, o_menu.o_musicToggle, o_menu.o_autofireToggle }[ai_setting];
		Toggle o_pause = new[] { o_menu.o_pauseSoundToggle, o_menu.o_pauseMusicToggle, o_menu.o_pauseAutofireToggle }[ai_setting];
		string s_key = new[] { "SoundEnabled", "MusicEnabled", "Autofire" }[ai_setting];
		AudioSource as_music = MusicHandler.Instance.as_musics[0];
		// Checks the Global flag and the saved 0 or 1. Whichever setting is under test, the first
		// music source must also be active and playing exactly when music is on.
		Action<bool> a_assertSetting = b => {
			Assert.Equal(b, new[] { Global.b_soundEnabled, Global.b_musicEnabled, Global.b_autofire }[ai_setting]);
			Assert.Equal(b ? 1 : 0, PlayerPrefs.GetInt(s_key));
			Assert.Equal(Global.b_musicEnabled, as_music.gameObject.activeSelf && as_music.isPlaying);
		};

		Press(o_menu.BtnOptions, MainMenuState.Options);
		// On the options screen the options toggle changes the setting and the pause toggle
		// follows it, while flipping the pause toggle there leaves the setting alone.
		o_options.isOn = false;
		a_assertSetting(false);
		Assert.False(o_pause.isOn);
		o_pause.isOn = true;
		a_assertSetting(false);
		// Puts the pause toggle back in line with the setting before the run starts.
		o_pause.isOn = false;

		StartRun();
		Press(o_menu.BtnPauseGame, MainMenuState.Pause);
		// During the pause the roles swap: the pause toggle changes the setting and drags the
		// options toggle along, and the options toggle is ignored.
		o_pause.isOn = true;
		a_assertSetting(true);
		Assert.True(o_options.isOn);
		o_options.isOn = false;
		a_assertSetting(true);
	}

	// Neither ship select's Start nor the shop's starts a locked ship
	[Fact]
	public void LockedShipShowsItsStorePriceAndCannotStartWhileABoughtShipStartsTheRun()
	{
		// The store price for ship index 2 is registered under ship03 and must appear verbatim,
		// currency sign included. The unlock key makes ship index 1 startable.
		GoogleIAB.SetProduct("ship03", "2,99 €");
		PlayerPrefs.SetInt("Ship_level02_unlocked", 1);
		Load();
		Press(GameMenu.Instance.BtnPlay, MainMenuState.ShipSelect);
		ShipSelect_Screen o_ships = ShipSelect_Screen.Instance;
		o_ships.BtnSelectShip(2);
		Assert.True(o_ships.go_buyBtn.activeSelf);
		Assert.False(o_ships.go_startBtn.activeSelf);
		Assert.Equal("2,99 €", o_ships.o_priceText.text);
		// Start on a locked ship does nothing: a second later the menu is still on ship select and
		// input is still None.
		o_ships.BtnStartGame();
		Engine.Run(1f);
		Assert.Equal(MainMenuState.ShipSelect, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(InputStates.None, InputHandler.Instance.InputState);
		Press(GameMenu.Instance.BtnShopShips, MainMenuState.Shop);
		// The shop's start button is hidden too while a locked ship is selected.
		Assert.False(Upgrades_Screen.Instance.go_startBtn.activeSelf);
		GameMenu.Instance.BtnCloseShop();
		Engine.Run(0.5f);

		o_ships.BtnSelectShip(1);
		Press(GameMenu.Instance.BtnShopShips, MainMenuState.Shop);
		Assert.True(Upgrades_Screen.Instance.go_startBtn.activeSelf);
		// Starting from the shop with ship 1 reaches rocket control within 5 s, flying ship 1.
		GameMenu.Instance.BtnStartGameFromShop();
		Engine.Run(5f);
		Assert.Equal(InputStates.ControlRocket, InputHandler.Instance.InputState);
		Assert.Equal(1, Rocket.Instance.i_shipID);
	}

	[Fact]
	public void BoughtShieldLevelCostsCoinsAndTheNextRocketHasIt()
	{
		PlayerPrefs.SetInt("CoinCount", 1000);
		Load();
		Press(GameMenu.Instance.BtnShop, MainMenuState.Shop);
		Upgrades_Screen o_shop = Upgrades_Screen.Instance;
		// With 1000 coins the first shield level costs 100, leaving 900 on coin label 2 and in
		// PlayerPrefs. The level text then reads 1/5 and the next price is 250.
		o_shop.BtnBuyUpgrade((int) UpgradeType.Shield);
		Assert.Equal("900", Collectibles.Instance.o_coinLabels[2].text);
		Assert.Equal(900, PlayerPrefs.GetInt("CoinCount"));
		Assert.Equal("1/5", o_shop.o_levelTexts[(int) UpgradeType.Shield].text);
		Assert.Equal("250", o_shop.o_priceTexts[(int) UpgradeType.Shield].text);

		Rocket o_rocket = StartRun();
		o_rocket.Damaged(60f);
		Engine.Step();
		// 60 of 120 left: the level adds 20 % to the base 100
		Assert.Equal(0.5f, GameMenu.Instance.o_progBarHealth.fillAmount, 2);
	}

	// Too few coins says why and nothing is bought
	[Fact]
	public void UpgradeIsRefusedWithoutCoins()
	{
		PlayerPrefs.SetInt("CoinCount", 50);
		Load();
		Press(GameMenu.Instance.BtnShop, MainMenuState.Shop);
		Upgrades_Screen.Instance.BtnBuyUpgrade((int) UpgradeType.Shield);
		Assert.Equal(50, PlayerPrefs.GetInt("CoinCount"));
		// Upgrade_Shield_0 holds ship 0's shield level and must still be 0 after the refusal.
		Assert.Equal(0, PlayerPrefs.GetInt("Upgrade_Shield_0"));
		// The refusal uses the Reward overlay, which its OK button closes.
		AssertOverlay(OverlayState.Reward);
		Assert.Equal("Not enough coins! The next level costs 100 coins.", OverlayText().text);
		GameMenu.Instance.BtnRewardMessageOk();
		AssertOverlay(OverlayState.None);
	}

	// The logo asks for 0.8 on 3:4 screens (after a reload: the first start reads the class before GameMenu sets it)
	[Theory]
	[InlineData(1024, 768, GameScreenRatio.ratio_3_4, 0.8f)]
	[InlineData(725, 1000, GameScreenRatio.ratio_3_4, 0.8f)]
	[InlineData(724, 1000, GameScreenRatio.ratio_2_3, 1f)]
	[InlineData(650, 1000, GameScreenRatio.ratio_2_3, 1f)]
	[InlineData(649, 1000, GameScreenRatio.ratio_9_16, 1f)]
	public void ScreenRatioClassComesFromTheScreenSizeAndScalesTheLogo(int ai_width, int ai_height, GameScreenRatio aen_ratio, float af_scale)
	{
		// Screen size is set before Load because the ratio class is chosen at startup.
		Screen.width = ai_width;
		Screen.height = ai_height;
		// Starts from a class other than the expected one, so a leftover value cannot pass the
		// check. For underlying values 0 to 2, adding one modulo three always changes the value.
		Global.o_ratio = (GameScreenRatio) (((int) aen_ratio + 1) % 3);
		Load();
		// The cases pin the boundaries. Width over height of 0.725 is still 3:4 and 0.724 is 2:3;
		// 0.65 is still 2:3 and 0.649 is 9:16. 1024 by 768 also lands in 3:4.
		Assert.Equal(aen_ratio, Global.o_ratio);
		Application.LoadLevel("New");
		Engine.Run(0.5f);
		Assert.Equal(af_scale, GameObject.Find("Logo").transform.localScale.x, 3);
	}

	[Theory]
	[InlineData(DestroyMode.DestroyOnThisPlatform, PublisherType.GooglePlay, false)]
	[InlineData(DestroyMode.DestroyOnThisPlatform, PublisherType.iOS, true)]
	[InlineData(DestroyMode.KeepOnlyOnThisPlatform, PublisherType.GooglePlay, true)]
	[InlineData(DestroyMode.KeepOnlyOnThisPlatform, PublisherType.Amazon, false)]
	[InlineData(DestroyMode.KeepOnThisPlatform, PublisherType.iOS, true)]
	public void PublisherDependentObjectIsKeptOrRemovedPerStore(DestroyMode aen_mode, PublisherType aen_publisher, bool ab_kept)
	{
		Load();
		// The fields are set after the component is added, and the keep-or-remove decision shows
		// within 0.1 s. The five cases only agree if the running publisher is GooglePlay:
		// DestroyOnThisPlatform removes the object for GooglePlay and keeps it for iOS, and
		// KeepOnlyOnThisPlatform keeps it for GooglePlay and removes it for Amazon.
		PublisherDependentDestroy o_pdd = new GameObject("StoreBadge").AddComponent<PublisherDependentDestroy>();
		o_pdd.en_mode = aen_mode;
		o_pdd.en_publisher = aen_publisher;
		Engine.Run(0.1f);
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.Equal(ab_kept, o_pdd.gameObject != null);
	}

	[Fact]
	public void FinishedParticleEffectRemovesItself()
	{
		Load();
		// The effect must still exist at 0.7 s and be gone by 1.7 s.
		GameObject go_effect = Spawn(Satellite.Instance.go_winParticlePrefab, Vector3.zero);
		Engine.Run(0.7f);
		Assert.True(go_effect != null);
		Engine.Run(1f);
		Assert.True(go_effect == null);
	}
}
