/*
 * Tests drive the loaded game through its store, video ad, screen recording, social and reward
 * features, checking results in PlayerPrefs, UI objects and the state the service classes record.
 * Saved values and service availability are set before Load when the scene's start-up is under
 * test. Engine.Run then advances game time so transitions, counters and coroutines can finish.
 * OpenShipSelect and LoseRun bundle the navigation that several tests share, and LoseRun also
 * asserts that the end screen was reached.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>
	/// Indexes the overlay panel array by the enum's integer value, so the panel order must match
	/// the OverlayState order.
	/// </summary>
	static bool OverlayShown(OverlayState aen_state)
	{
		return GameMenu.Instance.o_panelManagerOverlay.go_panels[(int) aen_state].activeSelf;
	}

	static bool AnyOverlayShown()
	{
		return GameMenu.Instance.o_panelManagerOverlay.go_panels.Any(go => go.activeSelf);
	}

	static void OpenShipSelect(int ai_ship)
	{
		// Half a second of game time passes between pressing Play and selecting, so the menu
		// transition runs before ShipSelect_Screen.Instance is used.
		GameMenu.Instance.BtnPlay();
		Engine.Run(0.5f);
		ShipSelect_Screen.Instance.BtnSelectShip(ai_ship);
	}

	static void LoseRun()
	{
		// The game-over coroutine runs on the menu object, and two seconds of game time let it
		// reach the end screen that callers then inspect.
		GameMenu.Instance.StartCoroutine(Global.GameOver());
		Engine.Run(2f);
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
	}

	// After a reload "New" has one store handler, so a paid purchase shows one answer; removed ads stay removed
	[Fact]
	public void ApprovedPurchaseAfterAReloadUnlocksTheShipAndRemovedAdsStayHidden()
	{
		// Prices are registered before Load so the store already has them when the scene starts,
		// which the remove-ads label check relies on.
		GoogleIAB.SetProduct("removeads", "0,99 €");
		GoogleIAB.SetProduct("ship02", "1,99 €");
		GoogleIAB.approvePurchases = true;
		Load();
		Assert.Equal("0,99 €", FeatureHandler.Instance.o_removeadPrice.text);
		GameMenu.Instance.BtnLeaveGame();
		Engine.Run(2f);
		// Leaving the game reloads the level, and exactly one StoreHandler must survive it, or a
		// purchase would be answered more than once.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<StoreHandler>());
		OpenShipSelect(1);
		ShipSelect_Screen o_ships = ShipSelect_Screen.Instance;
		Assert.Equal("1,99 €", o_ships.o_priceText.text);
		// With approvePurchases set, the purchase completes at once: selecting ship 1 maps to
		// product "ship02" and to the pref key "Ship_level02_unlocked".
		o_ships.BtnBuyShip();
		Assert.True(OverlayShown(OverlayState.Reward));
		Assert.Equal("Successful purchase!", OverlayText().text);
		Assert.Equal(1, PlayerPrefs.GetInt("Ship_level02_unlocked"));
		Assert.True(o_ships.go_startBtn.activeSelf);
		Assert.False(o_ships.go_buyBtn.activeSelf);

		StoreHandler.Instance.RemoveAds();
		Assert.False(FeatureHandler.Instance.go_removeAdsObjects.activeSelf);
		// The second reload checks that the removed-ads state is read back from saved data rather
		// than kept only on the old scene's objects.
		GameMenu.Instance.BtnLeaveGame();
		Engine.Run(2f);
		Assert.False(FeatureHandler.Instance.go_removeAdsObjects.activeSelf);
	}

	// Without a store prices read "n/a" and buying does nothing; with one, an unpaid purchase says it failed
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void UnpaidBillingLeavesShipsLocked(bool ab_store)
	{
		if (ab_store)
			GoogleIAB.SetProduct("ship02", "1,99 €");
		// In the false case no product is registered, so the store has no prices to show.
		Load();
		OpenShipSelect(1);
		ShipSelect_Screen o_ships = ShipSelect_Screen.Instance;
		Assert.Equal(ab_store ? "1,99 €" : "n/a", o_ships.o_priceText.text);
		if (!ab_store)
			Assert.Equal("n/a", FeatureHandler.Instance.o_removeadPrice.text);
		o_ships.BtnBuyShip();
		// The reward overlay appears only when a store answered the purchase attempt; without one
		// the button press changes nothing on screen.
		Assert.Equal(ab_store, OverlayShown(OverlayState.Reward));
		if (ab_store)
			Assert.Equal("We are sorry, there was some problem with your purchase.", OverlayText().text);
		Assert.Equal(0, PlayerPrefs.GetInt("Ship_level02_unlocked"));
		Assert.True(o_ships.go_buyBtn.activeSelf);
		// In both cases the store records no owned product.
		Assert.Empty(GoogleIAB.owned);
	}

	[Fact]
	public void WatchedVideoOnTheEndScreenDoublesTheRunsCoinsAndGems()
	{
		Load();
		StartRun();
		Collectibles.Instance.AddLevelCoins(40);
		Collectibles.Instance.AddLevelGems(3);
		// Starting from 100 coins and 10 gems, the run's 40 coins and 3 gems are banked when it
		// ends, giving 140 and 13.
		LoseRun();
		Assert.Equal(140, PlayerPrefs.GetInt("CoinCount"));
		Assert.Equal(13, PlayerPrefs.GetInt("GemCount"));

		Advertisement.SetReady("", true);
		// Doubling adds the run's haul again: 140 + 40 = 180 coins and 13 + 3 = 16 gems.
		FeatureHandler.Instance.BtnDoubleCoins();
		Assert.Equal(180, PlayerPrefs.GetInt("CoinCount"));
		Assert.Equal(16, PlayerPrefs.GetInt("GemCount"));
		// the gold counter counts up from 40 to 80
		Text o_gold = GameEnd_Screen.Instance.o_goldCollected.GetComponent<Text>();
		Engine.Run(0.25f);
		// A quarter second in, the counter is strictly between its start and end values; after
		// another half second it has settled on 80, while the gem label jumps straight to 6.
		Assert.InRange(int.Parse(o_gold.text), 41, 79);
		Engine.Run(0.5f);
		Assert.Equal("80", o_gold.text);
		Assert.Equal("6", GameEnd_Screen.Instance.o_gemCollected.GetComponent<Text>().text);
	}

	// 0: no network has an ad; 1 Unity Ads, 2 Chartboost, 3 Vungle
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void SimpleVideoRewardPaysThroughEachNetworkAndNothingWithoutAnAd(int ai_network)
	{
		// Chartboost availability is set before Load, while Unity Ads and Vungle are set after the
		// reload; the test passes for each network with this order.
		Chartboost.SetVideoAvailable(ai_network == 2);
		Load();
		// the level reloads after every run; the reward is still paid once
		GameMenu.Instance.BtnLeaveGame();
		Engine.Run(2f);
		Advertisement.SetReady("", ai_network == 1);
		Vungle.SetAdAvailable(ai_network == 3);
		FeatureHandler.Instance.BtnVideoAdUpgrade();
		Engine.Run(0.1f);
		bool b_paid = ai_network != 0;
		// When paid, 100 starting coins plus the 250 reward give 350, in both the saved count and
		// the first coin label.
		Assert.Equal(b_paid ? 350 : 100, PlayerPrefs.GetInt("CoinCount"));
		Assert.Equal(b_paid ? "350" : "100", Collectibles.Instance.o_coinLabels[0].text);
		Assert.Equal(b_paid, OverlayShown(OverlayState.Reward));
		if (b_paid)
			Assert.Equal("Here, take 250 coins as a reward!", OverlayText().text);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void BannerShowsOnTheEndScreenUntilLeavingItUnlessAdsAreRemoved(int ai_noAds, bool ab_shown)
	{
		// With noAds at 1 the banner stays hidden on the end screen; leaving that screen hides it
		// in both cases.
		PlayerPrefs.SetInt("noAds", ai_noAds);
		Load();
		GameObject go_banner = BannerAdHandler.Instance.go_banner;
		StartRun();
		Assert.False(go_banner.activeSelf);
		LoseRun();
		Assert.Equal(ab_shown, go_banner.activeSelf);
		GameMenu.Instance.BtnQuitGameOver();
		Assert.False(go_banner.activeSelf);
	}

	[Fact]
	public void RecordingStopsToShareAndTheFaceCameraNeedsPermission()
	{
		Load();
		GameMenu.Instance.BtnEveryplay();
		FeatureHandler o_ui = FeatureHandler.Instance;
		VideoRecordHandler o_rec = VideoRecordHandler.Instance;
		o_rec.StartRecording();
		Assert.True(Everyplay.IsRecording());
		Assert.False(o_ui.go_recordBtn.activeSelf);
		Assert.True(o_ui.go_stopBtn.activeSelf);
		o_rec.ShareVideo();
		o_rec.EveryplayVideos();
		// While a recording is still running, neither the sharing modal nor the videos view opens.
		Assert.False(Everyplay.SharingModalOpened || Everyplay.VideosViewOpened);
		o_rec.StopRecording();
		Assert.False(Everyplay.IsRecording());
		// No geckos were saved during the recording, so the metadata records 0.
		Assert.Equal(0, Everyplay.Metadata["Geckos saved"]);
		Assert.True(o_ui.go_recordBtn.activeSelf);
		Assert.Equal(1f, o_ui.cg_share.alpha);
		o_rec.ShareVideo();
		Assert.True(Everyplay.SharingModalOpened);
		o_rec.EveryplayVideos();
		Assert.True(Everyplay.VideosViewOpened);

		// Without face camera permission, turning it on changes neither the UI nor the saved flag.
		o_rec.TurnonFacecam();
		Assert.False(o_ui.go_facecamOn.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("facecamEnabled"));
		Everyplay.SetFaceCamPermission(true);
		o_rec.TurnonFacecam();
		Assert.True(o_ui.go_facecamOn.activeSelf);
		Assert.False(o_ui.go_facecamOff.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("facecamEnabled"));
		o_rec.StartRecording();
		Assert.True(Everyplay.FaceCamSessionRunning);
		o_rec.StopRecording();
		o_rec.TurnoffFacecam();
		Assert.True(o_ui.go_facecamOff.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("facecamEnabled"));
		o_rec.StartRecording();
		// After the face camera is turned off, a new recording starts no face camera session.
		Assert.False(Everyplay.FaceCamSessionRunning);
	}

	// Hours since the saved start stamp; -1: first start, no stamp.
	[Theory]
	[InlineData(-1, false)]
	[InlineData(23, false)]
	[InlineData(24, true)]
	public void ComebackRewardIsPaidOnlyAfterTheReminderHoursAndAReminderIsScheduled(int ai_hoursAgo, bool ab_paid)
	{
		if (ai_hoursAgo >= 0)
			PlayerPrefs.SetString("rewardTimer", DateTime.UtcNow.AddHours(-ai_hoursAgo).ToString("yyyyMMddHHmmsszzz"));
		Load();
		EtceteraAndroid.Notification o_note = Assert.Single(EtceteraAndroid.scheduledNotifications);
		// Exactly one reminder is scheduled, 24 * 60 * 60 = 86400 seconds ahead, whether or not a
		// reward is paid.
		Assert.Equal(24 * 60 * 60, o_note.secondsFromNow);
		Assert.Equal(ab_paid ? 1100 : 100, PlayerPrefs.GetInt("CoinCount"));
		// At 24 hours, 100 + 1000 = 1100 coins, which the label shows with a thousands separator
		// as "1,100"; at 23 hours, or with no stamp, the count stays at 100.
		Assert.Equal(ab_paid ? "1,100" : "100", Collectibles.Instance.o_coinLabels[0].text);
		Assert.Equal(ab_paid, OverlayShown(OverlayState.Reward));
		if (ab_paid)
			Assert.Equal("Thanks for coming back! Here, take 1000 gold as a reward!", OverlayText().text);
		DateTime d_stamp = DateTime.ParseExact(PlayerPrefs.GetString("rewardTimer"), "yyyyMMddHHmmsszzz", null, System.Globalization.DateTimeStyles.AdjustToUniversal);
		// The stamp is rewritten on every start, paid or not, so it lies within a minute of now.
		Assert.InRange(DateTime.UtcNow - d_stamp, TimeSpan.Zero, TimeSpan.FromMinutes(1));
	}

	// Mission 1 saved as done is reported as it completes, then a run is won with one helmet; signed out, no view
	// opens and nothing is reported
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FinishedRunFeedsAchievementsAndTheLeaderboardOnlyWhenSignedIn(bool ab_signIn)
	{
		// Task values saved here, together with Mission 1, mark mission 1 as already done.
		PlayerPrefs.SetInt("Mission", 1);
		PlayerPrefs.SetInt("Task0", 100);
		PlayerPrefs.SetInt("Task1", 3);
		Social.SignInAllowed = ab_signIn;
		Load();
		GameMenu.Instance.BtnAchievements();
		GameMenu.Instance.BtnGameCenter();
		Assert.Equal(ab_signIn, Social.AchievementsUIShown);
		Assert.Equal(ab_signIn, Social.LeaderboardUIShown);

		// ship select shows the missions, completing mission 1
		Rocket o_rocket = StartRun();
		string s_mission = Achievements.Instance.s_missionIDs[0];
		Assert.Equal(ab_signIn ? new[] { s_mission } : new string[0], Social.ProgressReports.Select(r => r.achievementID));
		Collectibles.Instance.HelmetPickup();
		// Colliding the rocket with the satellite wins the run, and four seconds let the end
		// screen appear.
		Engine.Collide(o_rocket.gameObject, Satellite.Instance.gameObject);
		Engine.Run(4f);
		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionsCompleted"));
		Assert.Equal(1, PlayerPrefs.GetInt("GeckosSaved"));
		Assert.Equal(1, PlayerPrefs.GetInt("Highscore_helmet"));
		string[] s_reported = Social.ProgressReports.Select(r => r.achievementID).ToArray();
		if (ab_signIn)
			Assert.Equal(new[] { s_mission, s_mission, Achievements.Instance.s_geckoIDs[0] }, s_reported);
		else
			Assert.Empty(s_reported);
		// the leaderboard gets this run's record
		Assert.Equal(ab_signIn ? new[] { 1L } : new long[0], Social.ScoreReports.Select(r => r.score));
	}

	[Fact]
	public void SharePictureIsWrittenUnderTheDataPathAtStart()
	{
		Load();
		Texture2D t_sharePic = SocialHandler.Instance.t_sharePic;
		// The file must hold exactly the PNG encoding of the texture, under the data path that
		// GameTest provides.
		Assert.Equal(t_sharePic.EncodeToPNG(), File.ReadAllBytes(Path.Combine(s_dataPath, "sharePic")));
	}

	[Fact]
	public void MoreAppsOpensTheDevelopersStorePageAndResetWipesSavedData()
	{
		PlayerPrefs.SetInt("CoinCount", 500);
		Load();
		GameMenu.Instance.BtnOptions();
		Engine.Run(0.5f);
		// The options panel is found by indexing the panels with MainMenuState.Options, so the
		// panel order must follow that enum.
		GameObject go_moreApps = GameMenu.Instance.o_panelManager.go_panels[(int) MainMenuState.Options].GetComponent<Options_Screen>().go_moreApps;
		go_moreApps.GetComponent<MoreApps>().BtnMoreApps();
		Assert.StartsWith("market://developer?id=", Application.lastOpenedURL);

		// Activating the reset holder and stepping one frame wipes saved data; reloading "New"
		// then shows the default 100 coins again.
		SceneBuilder.go_resetHolder.SetActive(true);
		Engine.Step();
		Assert.False(PlayerPrefs.HasKey("CoinCount"));
		Application.LoadLevel("New");
		Engine.Run(1f);
		Assert.Equal("100", Collectibles.Instance.o_coinLabels[0].text);
	}
}
