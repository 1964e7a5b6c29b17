// The game's scenes, built in code as the scene files would hold them: "Loader" and "New" with every
// object, its inspector references and the prefabs. Art is blank placeholders (SpriteRenderers and
// Images with no sprite, AudioSources that play nothing). Objects wake in the order they are created
// here. The start and the tests use it alike: SceneBuilder.Register(); Application.LoadLevel("Loader");
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds both scenes in code. The two public static fields are assigned each time "New" is built,
/// so they hold that build's objects and stay null until the first build.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// The options screen's reset holder: inactive; activated while the options screen shows, it
	/// wipes all saved data at its Start.
	/// </summary>
	public static GameObject go_resetHolder;
	/// <summary>
	/// The level's root at Global.v_levelOffset: walls ("Top_Rocket", "Wall_Top", ...), spawn points,
	/// lines and backgrounds.
	/// </summary>
	public static Transform tr_level;

	/// <summary>
	/// Pairs each scene name with the method that builds it. Nothing is created here; a builder
	/// runs only when the engine loads its name.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Loader", BuildLoader);
		Engine.RegisterScene("New", BuildNew);
	}

	/// <summary>
	/// Loaded once: the video ad handler keeps itself across loads from here, as its first-load check
	/// expects (a copy in "New" would come back with every reload).
	/// </summary>
	static void BuildLoader()
	{
		// Loader is created first, so it wakes before the VideoAdHandler beside it.
		new GameObject("Loader").AddComponent<Loader>();
		new GameObject("VideoAdHandler").AddComponent<VideoAdHandler>();
	}

	#region Scene "New"

	/// <summary>
	/// Builds all of "New" in one pass: prefab templates, cameras, managers, the level under
	/// tr_level, the canvas with its screens and overlays, and Notifications last. Each reference
	/// is wired as a field right after its object exists. Moving a block also moves when its
	/// scripts wake.
	/// </summary>
	static void BuildNew()
	{
		// prefabs (assets: never woken)
		GameObject[] go_rockets = Arr(4, BuildRocket);
		// Likewise Laser_01 to Laser_04, each with i_myID equal to its array index.
		GameObject[] go_lasers = Arr(4, BuildLaser);
		// The two numbers become i_goldGainOnShot and f_damageToRocket. The gold and crystal
		// meteors below get 0 for both; the regular one gets 10 gold and 34 damage.
		GameObject go_meteor = BuildMeteor("Meteor", MeteorType.Regular, MissionTaskType.NearMissMeteor, 10, 34f);
		GameObject go_gold = BuildMeteor("Meteor_Gold", MeteorType.Gold, MissionTaskType.NearMissGoldMeteor, 0, 0f);
		GameObject go_crystal = BuildMeteor("Meteor_Crystal", MeteorType.Crystal, MissionTaskType.NearMissGemMeteor, 0, 0f);
		GameObject go_mini = BuildMeteor("Meteor_Mini", MeteorType.Mini, MissionTaskType.NearMissMiniMeteor, 2, 5f);
		GameObject go_magnetic = BuildMeteor("Meteor_Magnetic", MeteorType.Magnetic, MissionTaskType.NearMissMagneticMeteor, 20, 34f);
		GameObject go_unity = BuildMeteor("Meteor_Unity", MeteorType.Unity, MissionTaskType.NearMissUnityMeteor, 10, 25f);
		// The fraction meteor goes to GlobalParamsHolder; LevelHandler gets the other six.
		GameObject go_fraction = BuildMeteor("Meteor_Fraction", MeteorType.Fraction, MissionTaskType.NearMissFractionMeteor, 5, 15f);
		// The tutorial pointer template is a SpriteRenderer with the TutorialIndicator scale and
		// speed settings. It is marked as a prefab and handed to Tutorial as go_indicatorPrefab.
		GameObject go_tutIndicator = Go("TutorialIndicator", null);
		go_tutIndicator.AddComponent<SpriteRenderer>();
		TutorialIndicator o_ti = go_tutIndicator.AddComponent<TutorialIndicator>();
		o_ti.f_minScale = 3f; o_ti.f_maxScale = 5f; o_ti.f_start = 5f; o_ti.f_speed = 2f;
		Prefab(go_tutIndicator);
		GameObject go_winParticle = Go("CFX_Win", null);
		go_winParticle.AddComponent<CFX_AutoDestructShuriken>();	// brings its ParticleSystem
		Prefab(go_winParticle);

		// cameras
		Vector3 v_level = Global.v_levelOffset;
		// Add puts the camera at the level's x and y with z 0, and the next line moves it back to
		// z -10. Every object built here sits at z 0. With orthographicSize 70 the view is 140
		// units high, much less than the 920 units between the top and bottom walls.
		Camera cam_level = Add<Camera>("Main Camera", null, v_level.x, v_level.y);
		cam_level.transform.position = new Vector3(v_level.x, v_level.y, -10f);
		cam_level.orthographicSize = 70f;
		// The GUI camera gets no settings here; GameMenu receives its object as go_GUIcam.
		GameObject go_guiCam = Go("GUICamera", null);
		go_guiCam.AddComponent<Camera>();

		// managers, in the order they must wake (FeatureHandler before VideoRecordHandler)
		FeatureHandler o_feature = Add<FeatureHandler>("FeatureHandler", null);
		GameMenu o_menu = Add<GameMenu>("GameMenu", null);
		InputHandler o_input = Add<InputHandler>("InputHandler", null);
		Collectibles o_coll = Add<Collectibles>("Collectibles", null);
		MissionHandler o_missions = Add<MissionHandler>("MissionHandler", null);
		Tutorial o_tut = Add<Tutorial>("Tutorial", null);
		MusicHandler o_music = Add<MusicHandler>("MusicHandler", null);
		GlobalParamsHolder o_params = Add<GlobalParamsHolder>("GlobalParamsHolder", null);
		StoreHandler o_store = Add<StoreHandler>("StoreHandler", null);
		// The three gem packs and three coin packs are listed in pack order.
		o_store.i_gemPackValues = new[] { 10, 50, 120 };
		o_store.i_coinPackValues = new[] { 1000, 5000, 12000 };
		VideoRecordHandler o_rec = Add<VideoRecordHandler>("VideoRecordHandler", null);
		SocialHandler o_social = Add<SocialHandler>("SocialHandler", null);
		o_social.t_sharePic = new Texture2D(512, 512);
		Add<Achievements>("Achievements", null);
		Add<GamerDataHandler>("GamerDataHandler", null);
		BannerAdHandler o_banner = Add<BannerAdHandler>("BannerAdHandler", null);

		// the menu's sounds and music
		o_menu.as_sounds = Sounds(o_menu.transform, typeof(GameMenuSound));
		o_coll.as_sounds = Sounds(o_coll.transform, typeof(CollectibleSound));
		o_missions.as_sounds = Sounds(o_missions.transform, typeof(MissionSound));
		// as_musics holds a single source, set to loop.
		o_music.as_musics = new[] { Add<AudioSource>("Music", o_music.transform) };
		o_music.as_musics[0].loop = true;

		// prefabs the level handler and the holder share
		o_params.go_rocketPrefabs = go_rockets;
		o_params.go_laserPrefab = go_lasers;
		o_params.go_meteorFractionPrefab = go_fraction;
		o_params.go_escapePodPrefab = BuildPod();
		// A lone mine with no parent, at the origin, marked as a prefab so it never wakes.
		o_params.go_spaceMinePrefab = Prefab(BuildMine(null, 0f, 0f).gameObject);
		// i + 2 gives groups of 2, 3 and 4 mines, named SpaceMines_2 to SpaceMines_4, at array
		// indices 0 to 2.
		o_params.go_spaceMineVariations = Arr(3, i => BuildMineGroup(i + 2));
		// The two flying-score templates differ only in name and text color.
		o_params.go_flyingScore_Gold = BuildFlyingScore("FlyingScore_Gold", new Color(1f, 0.85f, 0.2f));
		o_params.go_flyingScore_Gem = BuildFlyingScore("FlyingScore_Gem", new Color(0.4f, 0.9f, 1f));
		o_params.go_powerupPrefab = BuildPowerup();
		o_params.go_blackHolePrefab = BuildBlackHole();
		o_params.go_doubleStarPrefab = BuildDoubleStar();
		o_params.go_neutronStarPrefab = BuildNeutronStar();
		o_params.go_cometPrefab = BuildComet();
		o_params.go_containerShipPrefab = BuildContainerShip();
		o_params.go_indicatorPrefab = BuildSatelliteIndicator();

		// the level (Earth wakes before LevelHandler hides it)
		Transform tr_lvl = tr_level = Go("Level", null, v_level.x, v_level.y).transform;
		// Earth sits at the level centre, tagged "Earth", with a trigger circle of radius 12. Its
		// sprite is on the ScaleParent child given to Earth as tr_scaleParent, not on the
		// collider's object.
		GameObject go_earth = Go("Earth", tr_lvl, 0f, 0f, true, "Earth");
		Col<CircleCollider2D>(go_earth, true).radius = 12f;
		Earth o_earth = go_earth.AddComponent<Earth>();
		o_earth.tr_scaleParent = Go("ScaleParent", go_earth.transform).transform;
		Spr(o_earth.tr_scaleParent, "Planet");
		o_earth.o_nearMiss = NearMiss(go_earth.transform, MissionTaskType.NearMissEarth);

		// The Moon starts 90 units above Earth, tagged "Moon", with a solid circle of radius 6 on
		// a kinematic body.
		GameObject go_moon = Spr(tr_lvl, "Moon", 0f, 90f, "Moon").gameObject;
		Col<CircleCollider2D>(go_moon).radius = 6f;
		Body(go_moon, true);
		go_moon.AddComponent<Moon>();
		NearMiss(go_moon.transform, MissionTaskType.NearMissMoon);

		// The satellite shares Earth's local position at the level centre. Its three mine
		// positions and three scrap pieces are children, so they move with it.
		GameObject go_sat = Spr(tr_lvl, "Satellite", 0f, 0f, "Satellite").gameObject;
		Col<BoxCollider2D>(go_sat);
		Body(go_sat, true);
		Satellite o_sat = go_sat.AddComponent<Satellite>();
		o_sat.c_lifeMax = Color.green; o_sat.c_lifeMiddle = Color.yellow; o_sat.c_lifeMin = Color.red;
		o_sat.tr_minePositions = new[] { Go("MinePosition_1", go_sat.transform, -15f, 5f).transform,
			Go("MinePosition_2", go_sat.transform, 15f, 5f).transform, Go("MinePosition_3", go_sat.transform, 0f, -15f).transform };
		o_sat.go_winParticlePrefab = go_winParticle;
		// debris drifting beside the satellite
		for (int i = 0; i < 3; i++)
		{
			// Scrap x is 30i - 30, giving -30, 0 and 30, all 25 above the satellite. Each piece
			// has a dynamic, gravity-free body and a solid polygon collider.
			GameObject go_scrap = Spr(go_sat.transform, "Scrap_" + (i + 1), 30f * i - 30f, 25f).gameObject;
			Col<PolygonCollider2D>(go_scrap);
			Body(go_scrap);
			go_scrap.AddComponent<Scrap>();
		}

		// The launch station stands 8 units above Earth's centre, and its tower sprite carries a
		// SpriteDeactivator.
		LaunchStation o_launch = Add<LaunchStation>("LaunchStation", tr_lvl, 0f, 8f);
		Spr(o_launch.transform, "LaunchTower").gameObject.AddComponent<SpriteDeactivator>();

		// Three Orbit parents get speeds 3, 2 and -2.5; the last has the opposite sign.
		// LevelHandler receives them in this order as tr_orbitParents.
		Transform[] tr_orbits = Arr(3, i => Add<Orbit>("Parent_" + (i + 1), tr_lvl).transform);
		tr_orbits[0].GetComponent<Orbit>().f_orbitSpeed = 3f;
		tr_orbits[1].GetComponent<Orbit>().f_orbitSpeed = 2f;
		tr_orbits[2].GetComponent<Orbit>().f_orbitSpeed = -2.5f;
		// StationaryParent carries no Orbit, unlike the three parents above.
		Transform tr_stationary = Go("StationaryParent", tr_lvl).transform;

		// s_walls and v_dirs pair by index: Top with up, Bottom with down, Left with left and
		// Right with right. Each side gets a trigger Wall 460 units out and a trigger WallRocket
		// 420 units out; for example, "Wall_Left" sits at (-460, 0) and "Left_Rocket" at (-420,
		// 0).
		string[] s_walls = { "Top", "Bottom", "Left", "Right" };
		Vector2[] v_dirs = { Vector2.up, -Vector2.up, -Vector2.right, Vector2.right };
		for (int i = 0; i < 4; i++)
		{
			Col<BoxCollider2D>(Go("Wall_" + s_walls[i], tr_lvl, v_dirs[i].x * 460f, v_dirs[i].y * 460f), true).gameObject.AddComponent<Wall>();
			Col<BoxCollider2D>(Go(s_walls[i] + "_Rocket", tr_lvl, v_dirs[i].x * 420f, v_dirs[i].y * 420f), true).gameObject.AddComponent<WallRocket>();
		}

		// vector lines around the level, and the parallax backgrounds
		Material m_line = new Material();
		m_line.color = new Color(1f, 1f, 1f, 0.3f);
		// The orbit circle has radius 200 in 60 segments. The dashed border circle has radius 420
		// in 90 segments, the same distance as the rocket walls and the lines' far ends.
		Circle o_circle = Add<Circle>("OrbitCircle", tr_lvl);
		o_circle.m_mat = m_line; o_circle.f_radius = 200f; o_circle.i_segments = 60;
		Dashed_Circle o_dashed = Add<Dashed_Circle>("BorderCircle", tr_lvl);
		o_dashed.m_mat = m_line; o_dashed.f_radius = 420f; o_dashed.i_segments = 90;
		Dashed_line o_dline = Add<Dashed_line>("HorizonLine", tr_lvl);
		o_dline.m_mat = m_line;
		// The horizon line runs between children at x -420 and 420. The radial line below runs
		// from 15 to 420 above the centre. Both receive their ends as transforms.
		o_dline.tr_endPoints = new[] { Go("End_1", o_dline.transform, -420f, 0f).transform, Go("End_2", o_dline.transform, 420f, 0f).transform };
		Radial_line o_rline = Add<Radial_line>("RadialLine", tr_lvl);
		o_rline.m_mat = m_line;
		o_rline.tr_endPoints = new[] { Go("End_1", o_rline.transform, 0f, 15f).transform, Go("End_2", o_rline.transform, 0f, 420f).transform };
		// Background_1 gets moveRate 4 and star fade speed 0.2; Background_2 gets 8 and 0.3. Star
		// x is 30j - 15, giving -15 and 15, and y is 20i, so the first layer's stars sit at y 0
		// and the second's at y 20.
		for (int i = 0; i < 2; i++)
		{
			ParallaxLayer o_layer = Add<ParallaxLayer>("Background_" + (i + 1), tr_lvl);
			o_layer.moveRate = 4f * (i + 1);
			StarAlpha o_alpha = o_layer.gameObject.AddComponent<StarAlpha>();
			o_alpha.f_speed = 0.2f + 0.1f * i;
			o_alpha.o_stars = Arr(2, j => Spr(o_layer.transform, "Star_" + (j + 1), 30f * j - 15f, 20f * i));
			foreach (SpriteRenderer o_star in o_alpha.o_stars) o_star.gameObject.AddComponent<Star>();
			// Each layer's Nebula turns at 2 on z through Rotate.
			Add<Rotate>("Nebula", o_layer.transform).v_speed = new Vector3(0f, 0f, 2f);
		}
		// The level's ambient source carries MuteOnPause.
		Add<AudioSource>("Ambient", tr_lvl).gameObject.AddComponent<MuteOnPause>();

		// LevelHandler is created after the whole level, so every level object it is handed
		// already exists.
		LevelHandler o_level = Add<LevelHandler>("LevelHandler", null);
		o_level.go_meteorPrefab = go_meteor;
		o_level.go_goldMeteorPrefab = go_gold;
		o_level.go_crystalMeteorPrefab = go_crystal;
		o_level.go_miniMeteorPrefab = go_mini;
		o_level.go_magneticMeteorPrefab = go_magnetic;
		o_level.go_unityMeteorPrefab = go_unity;
		o_level.go_earth = go_earth;	// go_vectrosityStuff stays unset: found by name once the lines are drawn
		o_level.tr_orbitParents = tr_orbits;
		o_level.tr_stationaryParent = tr_stationary;
		o_level.as_sounds = Sounds(o_level.transform, typeof(LevelSound));
		// Each kind gets 12 spawn points around the centre. Black holes sit at radius 330 starting
		// from 0 degrees, double stars at 270 from 10 degrees, and neutron stars at 230 from 20
		// degrees.
		o_level.tr_blackHoleSpawnPoints = SpawnPoints(tr_lvl, "BlackHole", 330f, 0f);
		o_level.tr_doubleStarSpawnPoints = SpawnPoints(tr_lvl, "DoubleStar", 270f, 10f);
		o_level.tr_neutronStarSpawnPoints = SpawnPoints(tr_lvl, "NeutronStar", 230f, 20f);

		// InputHandler gets the level camera both as a Transform and as a Camera.
		o_input.tr_camera = cam_level.transform;
		o_input.cam_level = cam_level;

		// the UI
		Transform tr_canvas = Ui("Canvas", null).transform;
		UIPanelManager o_screens = Ui("Screens", tr_canvas).AddComponent<UIPanelManager>();
		// Builds one panel per MainMenuState member, named after it and stored at the index equal
		// to its value, so Panel(o_screens, state) finds it.
		o_screens.go_panels = Arr(Count(typeof(MainMenuState)), i => Ui(Enum.GetName(typeof(MainMenuState), i), o_screens.transform));
		// Each lookup indexes go_panels by the state's value, so a value outside the array, such
		// as a negative one, would throw.
		Transform tr_main = Panel(o_screens, MainMenuState.Main), tr_ingame = Panel(o_screens, MainMenuState.Ingame),
			tr_pause = Panel(o_screens, MainMenuState.Pause), tr_end = Panel(o_screens, MainMenuState.GameEnd),
			tr_ships = Panel(o_screens, MainMenuState.ShipSelect), tr_options = Panel(o_screens, MainMenuState.Options),
			tr_shop = Panel(o_screens, MainMenuState.Shop);
		// the end screen wakes when first shown; the rest wake at load and GameMenu.Start shows Main
		tr_end.gameObject.SetActive(false);
		o_menu.o_panelManager = o_screens;
		o_menu.go_GUIcam = go_guiCam;

		// main screen
		Text[] o_coinLabels = new Text[3], o_gemLabels = new Text[3];
		o_coinLabels[0] = Txt(tr_main, "Coins", "", -300f, 850f);
		o_gemLabels[0] = Txt(tr_main, "Gems", "", 300f, 850f);
		Image o_logo = Img(tr_main, "Logo", 0f, 500f);
		o_logo.gameObject.AddComponent<Float>();
		// The logo's DynamicScreenScale gets f_scale_3_4 of 0.8. A Glow image with ImageAlpha sits
		// at the same spot.
		o_logo.gameObject.AddComponent<DynamicScreenScale>().f_scale_3_4 = 0.8f;
		Img(tr_main, "Glow", 0f, 500f).gameObject.AddComponent<ImageAlpha>();
		Gecko(tr_main, "Gecko", 0f, 0f);
		Btn(tr_main, "Play", o_menu.BtnPlay, 0f, -300f);
		Btn(tr_main, "Options", o_menu.BtnOptions, -300f, -600f);
		Btn(tr_main, "Shop", o_menu.BtnShop, 300f, -600f);
		Btn(tr_main, "Leaderboard", o_menu.BtnGameCenter, -300f, -800f);
		Btn(tr_main, "Achievements", o_menu.BtnAchievements, 0f, -800f);
		Btn(tr_main, "Everyplay", o_menu.BtnEveryplay, 300f, -800f);
		// FeatureHandler keeps the remove-ads button together with its "Price" text child. A click
		// calls StoreHandler.RemoveAds.
		o_feature.go_removeAdsObjects = Btn(tr_main, "RemoveAds", o_store.RemoveAds, 0f, -900f);
		o_feature.o_removeadPrice = Txt(o_feature.go_removeAdsObjects.transform, "Price");

		// ingame HUD
		o_menu.go_ingameBGs = Arr(4, i => Img(tr_ingame, "Background_Ship" + (i + 1), 0f, 0f, false).gameObject);
		// The health bar holds BG, Fill and PUFill images, plus one inactive ship picture per ship
		// at x -180.
		GameObject go_health = Ui("HealthBar", tr_ingame, -300f, 880f);
		o_menu.o_healthBarBG = Img(go_health.transform, "BG");
		o_menu.o_progBarHealth = Img(go_health.transform, "Fill");
		o_menu.o_progBarPUHealth = Img(go_health.transform, "PUFill");
		o_menu.go_rocketHealthPics = Arr(4, i => Img(go_health.transform, "Ship_" + (i + 1), -180f, 0f, false).gameObject);
		// The fuel bar has the same three image roles. The laser bar starts inactive and has only
		// Fill and PUFill.
		o_menu.go_fuel = Ui("FuelBar", tr_ingame, -300f, 800f);
		o_menu.o_fuelBarBG = Img(o_menu.go_fuel.transform, "BG");
		o_menu.o_progBarFuel = Img(o_menu.go_fuel.transform, "Fill");
		o_menu.o_progBarPUFuel = Img(o_menu.go_fuel.transform, "PUFill");
		o_menu.go_laserCooldown = Ui("LaserBar", tr_ingame, -300f, 720f, false);
		o_menu.o_progBarLaserCooldown = Img(o_menu.go_laserCooldown.transform, "Fill");
		o_menu.o_progBarPULaserCooldown = Img(o_menu.go_laserCooldown.transform, "PUFill");
		// The out-of-fuel text starts inactive, and the countdown text starts empty at the same
		// spot.
		o_menu.go_outofFuel = Txt(tr_ingame, "OutOfFuel", "Out of fuel!", 0f, 200f, false).gameObject;
		o_menu.o_countdownText = Txt(tr_ingame, "Countdown", "", 0f, 200f);
		GameObject go_coinBar = Ui("CoinBar", tr_ingame, 250f, 880f);
		o_coll.o_coinsLabelIngame = Txt(go_coinBar.transform, "Coins");
		GameObject go_gemBar = Ui("GemBar", tr_ingame, 250f, 800f);
		o_coll.o_gemsLabelIngame = Txt(go_gemBar.transform, "Gems");
		// The helmet counter is an empty holder at the HUD centre, with its label 880 below it,
		// starting at "0".
		o_menu.tr_helmetCounter = Ui("HelmetCounter", tr_ingame).transform;
		o_coll.o_collectedHelmetLabelIngame = Txt(o_menu.tr_helmetCounter, "Helmets", "0", 0f, -880f);
		o_menu.tr_rescueSprite = Img(tr_ingame, "Rescue", 0f, -20f).transform;
		Transform tr_words = Ui("StartMessage", tr_ingame, 0f, 300f).transform;
		// The three words sit at x -200, 0 and 200 (200i - 200). All start inactive and are kept
		// in reading order in the array.
		o_input.go_startMessageWords = new[] { "Rescue", "the", "geckos!" }.Select((s, i) => Txt(tr_words, "Word_" + (i + 1), s, 200f * i - 200f, 0f, false).gameObject).ToArray();
		Text o_fps = Txt(tr_ingame, "FPS", "", 450f, 940f);
		// The FPS counter writes into the same Text it is attached to.
		o_fps.gameObject.AddComponent<FPS_counter>().o_label = o_fps;
		// The pause button is wired to GameMenu and is also handed to Tutorial.
		GameObject go_pauseBtn = Btn(tr_ingame, "PauseButton", o_menu.BtnPauseGame, 450f, 880f);
		// left/right take pointer down and up: InputHandler.EventLeftDown/Up, EventRightDown/Up
		Pointer(Img(tr_ingame, "LeftButton", -400f, -850f), o_input.EventLeftDown, o_input.EventLeftUp);
		Pointer(Img(tr_ingame, "RightButton", 400f, -850f), o_input.EventRightDown, o_input.EventRightUp);
		// Fire and brake are plain click buttons, unlike left and right, which take pointer down
		// and up.
		Btn(tr_ingame, "FireButton", o_input.BtnFire, 400f, -650f);
		Btn(tr_ingame, "BrakeButton", o_input.BtnSlowDown, -400f, -650f);
		// s_pages is read at index i for each TutorialStep value i, so it must hold at least
		// Count(TutorialStep) strings.
		string[] s_pages = { "Turn left and right", "Hold both to boost", "Collect the gold meteor", "Shoot the unity meteor",
			"Collect the power-up", "Shoot the meteor", "Collect the helmet", "Deliver the helmet to the satellite", "Tap the laser bar to fire" };
		Transform tr_pages = Ui("TutorialPages", tr_ingame).transform;
		// Each page starts inactive at y 400, is named "Page_" plus the step's name, and has a
		// "Text" child.
		o_tut.go_GUIpages = Arr(Count(typeof(TutorialStep)), i => {
			GameObject go_page = Ui("Page_" + Enum.GetName(typeof(TutorialStep), i), tr_pages, 0f, 400f, false);
			Txt(go_page.transform, "Text", s_pages[i]);
			return go_page;
		});
		// Tutorial also gets an inactive tap prompt, the indicator template, and the scene objects
		// and HUD parts it points at.
		o_tut.go_tapToContinue = Txt(tr_ingame, "TapToContinue", "Tap to continue", 0f, -400f, false).gameObject;
		o_tut.go_indicatorPrefab = go_tutIndicator;
		o_tut.go_moon = go_moon; o_tut.go_satellite = go_sat; o_tut.go_earth = go_earth;
		o_tut.go_pauseBtn = go_pauseBtn; o_tut.go_shieldBar = go_health; o_tut.go_coinBar = go_coinBar; o_tut.go_gemBar = go_gemBar;

		// pause screen
		o_menu.o_pauseSoundToggle = Tgl(tr_pause, "SoundToggle", o_menu.BtnToggleSoundPause, 200f);
		o_menu.o_pauseMusicToggle = Tgl(tr_pause, "MusicToggle", o_menu.BtnToggleMusicPause, 0f);
		o_menu.o_pauseAutofireToggle = Tgl(tr_pause, "AutofireToggle", o_menu.BtnToggleAutofirePause, -200f);
		Btn(tr_pause, "Continue", o_menu.BtnContinueGame, 0f, -500f);
		Btn(tr_pause, "Leave", o_menu.BtnLeaveGame, 0f, -700f);

		// end screen
		GameEnd_Screen o_end = tr_end.gameObject.AddComponent<GameEnd_Screen>();
		o_end.go_winGraphics = Txt(tr_end, "Win", "Geckos rescued!", 0f, 700f).gameObject;
		o_end.go_loseGraphics = Txt(tr_end, "Lose", "Mission failed", 0f, 700f).gameObject;
		o_end.go_newRecordGrpahics = Txt(tr_end, "NewRecord", "New record!", 0f, 550f).gameObject;
		o_end.ps_record = Ps(tr_end, "RecordParticles");
		// The three counters start at "0", at x 200 and y 300, 150 and 0.
		o_end.o_geckoRescued = Counter(tr_end, "Geckos", 300f);
		o_end.o_goldCollected = Counter(tr_end, "Gold", 150f);
		o_end.o_gemCollected = Counter(tr_end, "Gems", 0f);
		o_end.go_winGecko = Gecko(tr_end, "WinGecko", -300f, 0f);
		o_end.go_loseGecko = Img(tr_end, "LoseGecko", -300f, 0f).gameObject;
		// FeatureHandler keeps the double-coins button, and the end screen's tr_doubleCoins is
		// that same object. The casts to RectTransform here and below work because Btn and Img
		// build through Ui.
		o_feature.go_doubleCoinsObjects = Btn(tr_end, "DoubleCoins", o_feature.BtnDoubleCoins, 300f, -200f);
		o_end.tr_doubleCoins = (RectTransform)o_feature.go_doubleCoinsObjects.transform;
		o_end.tr_winSisak = (RectTransform)Img(tr_end, "WinSisak", -400f, 0f).transform;
		o_end.tr_loseSisak = (RectTransform)Img(tr_end, "LoseSisak", 400f, 0f).transform;
		// The try-again images sit at x -150, 0 and 150, 400 below the centre.
		o_end.tr_tryAgain = Arr(3, i => (RectTransform)Img(tr_end, "TryAgain_" + (i + 1), 150f * i - 150f, -400f).transform);
		o_end.go_pieces = Ui("Pieces", tr_end);
		// Three falling pieces sit at x -300, 0 and 300 inside the Pieces holder.
		for (int i = 0; i < 3; i++) Img(o_end.go_pieces.transform, "Piece_" + (i + 1), 300f * i - 300f, 0f).gameObject.AddComponent<FallingParts>();
		// a lost run offers Restart and Quit, a won one QuitWin (at -700 and -850 on the screen)
		Btn(o_end.go_loseGraphics.transform, "Restart", o_menu.BtnRestartGameOver, -200f, -1400f);
		Btn(o_end.go_loseGraphics.transform, "Quit", o_menu.BtnQuitGameOver, 200f, -1400f);
		Btn(o_end.go_winGraphics.transform, "QuitWin", o_menu.BtnQuitWin, 0f, -1550f);
		// Share and leaderboard sit directly on the end panel, so they appear for both outcomes.
		Btn(tr_end, "SharePic", o_social.Share, 400f, -850f);
		Btn(tr_end, "Leaderboard", o_menu.BtnGameCenter, -400f, -850f);

		// ship select
		ShipSelect_Screen o_shipSel = tr_ships.gameObject.AddComponent<ShipSelect_Screen>();
		o_coinLabels[1] = Txt(tr_ships, "Coins", "", -300f, 850f);
		o_gemLabels[1] = Txt(tr_ships, "Gems", "", 300f, 850f);
		Transform tr_selector = Ui("Selector", tr_ships, 0f, 250f).transform;
		// Ship buttons sit at x 250i - 375, giving -375, -125, 125 and 375. Arr passes i as a
		// lambda parameter, so each click listener keeps its own index. go_selectedFrames holds
		// each inactive "Frame" child, not the button.
		o_shipSel.go_selectedFrames = Arr(4, i => {
			GameObject go_ship = Ui("Ship_" + (i + 1), tr_ships, 250f * i - 375f, 250f);
			go_ship.AddComponent<Image>();
			go_ship.AddComponent<Button>().onClick.AddListener(() => o_shipSel.BtnSelectShip(i));
			go_ship.AddComponent<SelectorScaler>().tr_reference = tr_selector;
			return Img(go_ship.transform, "Frame", 0f, 0f, false).gameObject;
		});
		// The buy and start buttons share one position on the ship select panel.
		o_shipSel.go_buyBtn = Btn(tr_ships, "BuyButton", o_shipSel.BtnBuyShip, 0f, -600f);
		o_shipSel.o_priceText = Txt(o_shipSel.go_buyBtn.transform, "Price");
		o_shipSel.go_startBtn = Btn(tr_ships, "StartButton", o_shipSel.BtnStartGame, 0f, -600f);
		Btn(tr_ships, "Back", o_menu.BtnQuitShips, -400f, -850f);
		Btn(tr_ships, "Shop", o_menu.BtnShopShips, 400f, -850f);

		// shop
		Upgrades_Screen o_upgrades = tr_shop.gameObject.AddComponent<Upgrades_Screen>();
		o_coinLabels[2] = Txt(tr_shop, "Coins", "", -300f, 850f);
		o_gemLabels[2] = Txt(tr_shop, "Gems", "", 300f, 850f);
		// The four ship pictures share one spot at y 650.
		o_upgrades.go_ships = Arr(4, i => Img(tr_shop, "Ship_" + (i + 1), 0f, 650f).gameObject);
		int i_upgrades = Count(typeof(UpgradeType));
		o_upgrades.o_levelTexts = new Text[i_upgrades];
		o_upgrades.o_priceTexts = new Text[i_upgrades];
		o_upgrades.go_buyBtns = new GameObject[i_upgrades];
		// One row per UpgradeType value, at y = 500 - 80i (500, 420, 340, ...), each with a level
		// text, a price text and a Buy button.
		for (int i = 0; i < i_upgrades; i++)
		{
			// This copy is needed because the lambda below would otherwise capture the loop's
			// single i. Every Buy button would then call BtnBuyUpgrade(i_upgrades) once the loop
			// ends.
			int i_type = i;
			Transform tr_row = Ui(Enum.GetName(typeof(UpgradeType), i), tr_shop, 0f, 500f - 80f * i).transform;
			o_upgrades.o_levelTexts[i] = Txt(tr_row, "Level", "", 100f);
			o_upgrades.o_priceTexts[i] = Txt(tr_row, "Price", "", 250f);
			o_upgrades.go_buyBtns[i] = Btn(tr_row, "Buy", () => o_upgrades.BtnBuyUpgrade(i_type), 400f);
		}
		// The locked-ship holder at y -550 holds a price text and a buy button at x 200.
		o_upgrades.go_shipLocked = Ui("ShipLocked", tr_shop, 0f, -550f);
		o_upgrades.o_shipPriceText = Txt(o_upgrades.go_shipLocked.transform, "Price");
		Btn(o_upgrades.go_shipLocked.transform, "BuyShip", o_upgrades.BtnBuyShip, 200f);
		Btn(tr_shop, "Close", o_menu.BtnCloseShop, -400f, -850f);
		// Upgrades_Screen keeps only the shop's start button; Close is wired to GameMenu alone.
		o_upgrades.go_startBtn = Btn(tr_shop, "Start", o_menu.BtnStartGameFromShop, 400f, -850f);

		// options
		o_menu.o_soundToggle = Tgl(tr_options, "SoundToggle", o_menu.BtnToggleSound, 300f);
		o_menu.o_musicToggle = Tgl(tr_options, "MusicToggle", o_menu.BtnToggleMusic, 100f);
		o_menu.o_autofireToggle = Tgl(tr_options, "AutofireToggle", o_menu.BtnToggleAutofire, -100f);
		Options_Screen o_optScreen = tr_options.gameObject.AddComponent<Options_Screen>();
		// Five stars sit at x -240 to 240 in steps of 120 (120i - 240).
		o_optScreen.go_stars = Arr(5, i => Img(tr_options, "Star_" + (i + 1), 120f * i - 240f, 700f).gameObject);
		// The more-apps object is an image, a button calling MoreApps.BtnMoreApps, and a
		// PublisherDependentDestroy configured by the publisher and mode set below.
		o_optScreen.go_moreApps = Ui("MoreApps", tr_options, 0f, -400f);
		o_optScreen.go_moreApps.AddComponent<Image>();
		MoreApps o_moreApps = o_optScreen.go_moreApps.AddComponent<MoreApps>();
		o_optScreen.go_moreApps.AddComponent<Button>().onClick.AddListener(o_moreApps.BtnMoreApps);
		PublisherDependentDestroy o_pdd = o_optScreen.go_moreApps.AddComponent<PublisherDependentDestroy>();
		o_pdd.en_publisher = PublisherType.GooglePlay; o_pdd.en_mode = DestroyMode.KeepOnlyOnThisPlatform;
		// The holder is made inactive before Reset is added, so Reset's Start cannot run while the
		// scene is built.
		go_resetHolder = Ui("ResetHolder", tr_options, 0f, -600f, false);
		go_resetHolder.AddComponent<Reset>();
		Btn(tr_options, "Close", o_menu.BtnCloseOptions, 0f, -850f);

		// The Loading panel gets only a text.
		Txt(Panel(o_screens, MainMenuState.Loading), "Text", "Loading...");

		// missions (shown on ship select and pause) and the task-ready module
		GameObject go_missions = Ui("Missions", tr_canvas, 0f, -150f, false);
		o_menu.go_missions = go_missions;
		o_missions.o_title = Txt(go_missions.transform, "Title", "", 0f, 200f);
		o_missions.tr_tasks = new Transform[2];
		o_missions.cg_taskGraphics = new CanvasGroup[2];
		o_missions.o_taskTexts = new Text[2]; o_missions.o_taskLeftTexts = new Text[2];
		o_missions.o_rewardLabels = new Text[2]; o_missions.o_rewardTexts = new Text[2];
		o_missions.go_goldIcons = new GameObject[2]; o_missions.go_gemIcons = new GameObject[2];
		// Two cards sit at y 80 and -80. Each card's "Task" child carries the CanvasGroup, the
		// texts and both reward icons, with gold and gem at one spot. Index 0 in every array is
		// the first task, index 1 the second.
		for (int i = 0; i < 2; i++)
		{
			Transform tr_task = o_missions.tr_tasks[i] = Ui("Task", Ui("Card_" + (i + 1), go_missions.transform, 0f, 80f - 160f * i).transform).transform;
			o_missions.cg_taskGraphics[i] = tr_task.gameObject.AddComponent<CanvasGroup>();
			o_missions.o_taskTexts[i] = Txt(tr_task, "Name", "", -100f);
			o_missions.o_taskLeftTexts[i] = Txt(tr_task, "Left", "", -100f, -40f);
			o_missions.o_rewardLabels[i] = Txt(tr_task, "RewardLabel", "Reward", 300f, 20f);
			o_missions.o_rewardTexts[i] = Txt(tr_task, "Reward", "", 300f, -20f);
			o_missions.go_goldIcons[i] = Img(tr_task, "GoldIcon", 380f, -20f).gameObject;
			o_missions.go_gemIcons[i] = Img(tr_task, "GemIcon", 380f, -20f).gameObject;
		}
		// Each task's unlock button calls its own handler rather than one taking an index.
		Btn(o_missions.tr_tasks[0], "Unlock", o_missions.BtnUnlockTask_01, 450f);
		Btn(o_missions.tr_tasks[1], "Unlock", o_missions.BtnUnlockTask_02, 450f);
		// The ready module holder stays active; its Module child sits 1050 below the centre.
		o_missions.go_ReadyModuleParent = Ui("ReadyModule", tr_canvas);
		o_missions.tr_ReadyModule = Ui("Module", o_missions.go_ReadyModuleParent.transform, 0f, -1050f).transform;
		o_missions.go_gemIcon_RM = Img(o_missions.tr_ReadyModule, "GemIcon", 100f).gameObject;
		o_missions.go_goldIcon_RM = Img(o_missions.tr_ReadyModule, "GoldIcon", 100f).gameObject;
		o_missions.o_reward_RM = Txt(o_missions.tr_ReadyModule, "Reward");

		// overlays, all hidden until asked for
		UIPanelManager o_overlays = Ui("Overlays", tr_canvas).AddComponent<UIPanelManager>();
		o_overlays.go_panels = Arr(Count(typeof(OverlayState)), i => Ui(Enum.GetName(typeof(OverlayState), i), o_overlays.transform, 0f, 0f, false));
		o_menu.o_panelManagerOverlay = o_overlays;
		Txt(Panel(o_overlays, OverlayState.IAPGem), "Title", "Gem packs", 0f, 300f);
		Txt(Panel(o_overlays, OverlayState.IAPGold), "Title", "Gold packs", 0f, 300f);
		o_menu.o_simpleMessageText = Txt(Panel(o_overlays, OverlayState.SimpleMessage), "Message");
		// tr_ov is reused for each overlay that has buttons.
		Transform tr_ov = Panel(o_overlays, OverlayState.OkMessage);
		o_menu.o_okMessageText = Txt(tr_ov, "Message");
		Btn(tr_ov, "Ok", o_menu.BtnOkMessageOk, 0f, -200f);
		tr_ov = Panel(o_overlays, OverlayState.OkCancelMessage);
		o_menu.o_okCancelMessageText = Txt(tr_ov, "Message");
		Btn(tr_ov, "Ok", o_menu.BtnOkCancelMessageOk, -200f, -200f);
		Btn(tr_ov, "Cancel", o_menu.BtnOkCancelMessageCancel, 200f, -200f);
		tr_ov = Panel(o_overlays, OverlayState.ExtraFuel);
		Txt(tr_ov, "Message", "Out of fuel! Refill with gems?");
		Btn(tr_ov, "HalfRefill", o_menu.BtnHalfRefill, -200f, -200f);
		// The refill prices are plain text labels; nothing here ties them to the refill handlers.
		Txt(tr_ov, "HalfPrice", "10", -200f, -280f);
		Btn(tr_ov, "FullRefill", o_menu.BtnFullRefill, 200f, -200f);
		Txt(tr_ov, "FullPrice", "20", 200f, -280f);
		Btn(tr_ov, "Close", o_menu.BtnCloseExtraFuel, 0f, -400f);
		tr_ov = Panel(o_overlays, OverlayState.Reward);
		o_menu.o_rewardMessageText = Txt(tr_ov, "Message");
		Btn(tr_ov, "Ok", o_menu.BtnRewardMessageOk, 0f, -200f);
		tr_ov = Panel(o_overlays, OverlayState.Everyplay);
		// Record and Stop share one spot, as do FacecamOn and FacecamOff. FacecamOn calls
		// TurnoffFacecam and FacecamOff calls TurnonFacecam. FeatureHandler gets all four buttons.
		o_feature.go_recordBtn = Btn(tr_ov, "Record", o_rec.StartRecording, -200f, 200f);
		o_feature.go_stopBtn = Btn(tr_ov, "Stop", o_rec.StopRecording, -200f, 200f);
		o_feature.go_facecamOn = Btn(tr_ov, "FacecamOn", o_rec.TurnoffFacecam, 200f, 200f);
		o_feature.go_facecamOff = Btn(tr_ov, "FacecamOff", o_rec.TurnonFacecam, 200f, 200f);
		// Share and Videos each get a CanvasGroup, and FeatureHandler keeps the groups rather than
		// the buttons.
		o_feature.cg_share = Btn(tr_ov, "Share", o_rec.ShareVideo, -200f, 0f).AddComponent<CanvasGroup>();
		o_feature.cg_videos = Btn(tr_ov, "Videos", o_rec.EveryplayVideos, 200f, 0f).AddComponent<CanvasGroup>();
		Btn(tr_ov, "Close", o_menu.BtnCloseEveryplay, 0f, -300f);

		// The banner is an inactive image placed directly under the canvas.
		o_banner.go_banner = Img(tr_canvas, "Banner", 0f, -900f, false).gameObject;
		o_coll.o_coinLabels = o_coinLabels;
		o_coll.o_gemsLabels = o_gemLabels;

		// last: its Start pays the comeback reward on top of the loaded coins
		Notifications o_notes = Add<Notifications>("Notifications", null);
		// Notifications gets i_hours 24 and two message texts.
		o_notes.i_hours = 24;
		o_notes.s_texts = new[] { "The geckos are waiting for you!", "Come back and rescue more geckos!" };
	}

	#endregion

	#region Prefabs

	/// <summary>
	/// Stats grow with the id: turningSpeed is 3 + 0.25·id, minSpeed is 12 + 2·id and maxSpeed is
	/// 50 + 5·id. Ship 0 gets 3, 12 and 50; ship 3 gets 3.75, 18 and 65.
	/// </summary>
	static GameObject BuildRocket(int ai_id)
	{
		GameObject go = Go("Rocket_0" + (ai_id + 1), null, 0f, 0f, true, "Rocket");
		Transform tr = go.transform;
		Body(go).drag = 1f;	// the thrust force then settles at a speed of currSpeed
		Col<PolygonCollider2D>(go);
		go.AddComponent<SpriteRenderer>();
		Rocket o_rocket = go.AddComponent<Rocket>();
		o_rocket.i_shipID = ai_id;
		o_rocket.turningSpeed = 3f + 0.25f * ai_id;
		o_rocket.minSpeed = 12f + 2f * ai_id;
		o_rocket.maxSpeed = 50f + 5f * ai_id;
		o_rocket.f_baseFuel = 100f;	// about half a minute of flight at the drop rate of 3 per second
		o_rocket.c_lifeMax = Color.green; o_rocket.c_lifeMiddle = Color.yellow; o_rocket.c_lifeMin = Color.red;
		// The shield starts green like c_lifeMax. The halo starts inactive at three times normal
		// size.
		o_rocket.o_shield = Spr(tr, "Shield");
		o_rocket.o_shield.color = Color.green;
		o_rocket.tr_halo = Spr(tr, "Halo", 0f, 0f, null, false).transform;
		o_rocket.tr_halo.localScale = Vector3.one * 3f;
		o_rocket.ps_explode = Ps(tr, "Explosion");
		// Thrusters come in left and right pairs, except the single brake thruster at y 4. All of
		// them loop, and Ps leaves them stopped.
		o_rocket.ps_mainThrusters = new[] { Ps(tr, "MainThruster_L", -1f, -4f, true), Ps(tr, "MainThruster_R", 1f, -4f, true) };
		o_rocket.ps_maneuverThrusters = new[] { Ps(tr, "ManeuverThruster_L", -2f, 2f, true), Ps(tr, "ManeuverThruster_R", 2f, 2f, true) };
		o_rocket.ps_brakeThruster = Ps(tr, "BrakeThruster", 0f, 4f, true);
		o_rocket.ps_speedupThrusters = new[] { Ps(tr, "SpeedupThruster_L", -1f, -5f, true), Ps(tr, "SpeedupThruster_R", 1f, -5f, true) };
		o_rocket.as_sounds = Sounds(tr, typeof(RocketSound));
		// targets ahead of the nose (+y); ships 3 and 4 fire two lasers
		o_rocket.tr_laserTargets = ai_id < 2 ? new[] { Go("LaserTarget", tr, 0f, 10f).transform }
			: new[] { Go("LaserTarget_1", tr, -2f, 10f).transform, Go("LaserTarget_2", tr, 2f, 10f).transform };
		// Every ship gets three power-up laser targets at x -4, 0 and 4, 10 ahead.
		o_rocket.tr_PUlaserTargets = Arr(3, i => Go("PULaserTarget_" + (i + 1), tr, 4f * i - 4f, 10f).transform);
		return Prefab(go);
	}

	static GameObject BuildLaser(int ai_id)
	{
		// Lasers are triggers tagged "Laser" on kinematic bodies.
		GameObject go = Go("Laser_0" + (ai_id + 1), null, 0f, 0f, true, "Laser");
		go.AddComponent<SpriteRenderer>();
		Col<BoxCollider2D>(go, true);
		Body(go, true);
		Laser o_laser = go.AddComponent<Laser>();
		o_laser.i_myID = ai_id;
		// it flies along its local +x; the split copies go ahead-left and ahead-right
		o_laser.tr_duplicateTargets = new[] { Go("DuplicateTarget_1", go.transform, 10f, 5f).transform, Go("DuplicateTarget_2", go.transform, 10f, -5f).transform };
		return Prefab(go);
	}

	/// <summary>
	/// The root is tagged "Meteor" and has a dynamic body but no collider; the colliders are on the
	/// sprite variations below.
	/// </summary>
	static GameObject BuildMeteor(string as_name, MeteorType aen_type, MissionTaskType aen_nearMiss, int ai_gold, float af_damage)
	{
		GameObject go = Go(as_name, null, 0f, 0f, true, "Meteor");
		Body(go);
		Meteor o_meteor = go.AddComponent<Meteor>();
		o_meteor.en_type = aen_type;
		o_meteor.i_goldGainOnShot = ai_gold;
		o_meteor.f_damageToRocket = af_damage;
		// sprite variations, the last one the big one
		o_meteor.go_variations = Arr(3, i => {
			SpriteRenderer o_spr = Spr(go.transform, "Sprite_" + (i + 1), 0f, 0f, "Meteor");
			// The variation radii are 3, 4 and 5. Each variation's MeteorSprite gets the Meteor as
			// o_parent, since its collider is on the child rather than on the Meteor's object.
			Col<CircleCollider2D>(o_spr.gameObject).radius = 3f + i;
			o_spr.gameObject.AddComponent<MeteorSprite>().o_parent = o_meteor;
			return o_spr.gameObject;
		});
		o_meteor.ps_explode = Ps(go.transform, "Explosion");
		o_meteor.o_nearMiss = NearMiss(go.transform, aen_nearMiss);
		// Only the magnetic type gets halos (scales 4 and 2), a looping particle and
		// f_magnetStrength 40. For the other types these fields stay unset.
		if (aen_type == MeteorType.Magnetic)
		{
			o_meteor.tr_halo = new[] { Spr(go.transform, "Halo_1").transform, Spr(go.transform, "Halo_2").transform };
			o_meteor.tr_halo[0].localScale = Vector3.one * 4f;
			o_meteor.tr_halo[1].localScale = Vector3.one * 2f;
			o_meteor.go_magneticParticle = Ps(go.transform, "MagneticParticle", 0f, 0f, true).gameObject;
			o_meteor.f_magnetStrength = 40f;
		}
		return Prefab(go);
	}

	static GameObject BuildPod()
	{
		// The escape pod is a sprite tagged "Pod" with a solid circle and a dynamic body.
		GameObject go = Spr(null, "EscapePod", 0f, 0f, "Pod").gameObject;
		Col<CircleCollider2D>(go);
		Body(go);
		go.AddComponent<ExcapePod>().o_nearMiss = NearMiss(go.transform, MissionTaskType.NearMissHelmet);
		return Prefab(go);
	}

	static GameObject BuildPowerup()
	{
		GameObject go = Go("Powerup", null);
		Col<CircleCollider2D>(go, true);
		Powerup o_pu = go.AddComponent<Powerup>();
		// One inactive sprite per PowerupType, named after it and stored at the index equal to its
		// value.
		o_pu.go_types = Arr(Count(typeof(PowerupType)), i => Spr(go.transform, Enum.GetName(typeof(PowerupType), i), 0f, 0f, null, false).gameObject);
		o_pu.o_nearMiss = NearMiss(go.transform, MissionTaskType.NearMissPowerup);
		return Prefab(go);
	}

	/// <summary>
	/// The black hole has no body: a solid circle of radius 10, a turn of -30 on z, and a looping
	/// AudioSource handed to ObjectSound.
	/// </summary>
	static GameObject BuildBlackHole()
	{
		GameObject go = Spr(null, "BlackHole").gameObject;
		Col<CircleCollider2D>(go).radius = 10f;
		go.AddComponent<Rotate>().v_speed = new Vector3(0f, 0f, -30f);
		AudioSource o_hum = go.AddComponent<AudioSource>();
		o_hum.loop = true;
		go.AddComponent<ObjectSound>().as_sound = o_hum;
		return Prefab(go);
	}

	static GameObject BuildDoubleStar()
	{
		GameObject go = Go("DoubleStar", null, 0f, 0f, true, "DoubleStar");
		Body(go);
		DoubleStar o_ds = go.AddComponent<DoubleStar>();
		Rotate o_rot = Add<Rotate>("Stars", go.transform);
		o_rot.v_speed = new Vector3(0f, 0f, 40f);
		o_ds.o_rotateScripts = new[] { o_rot };
		// The stars sit at x -8 and 8 under the rotating "Stars" child, so they circle together.
		// Only Star_1 gets DoubleStarSprite. go_nearMiss holds the NearMiss children, not the
		// stars.
		o_ds.go_nearMiss = Arr(2, i => {
			SpriteRenderer o_star = Spr(o_rot.transform, "Star_" + (i + 1), 16f * i - 8f, 0f, "DoubleStar");
			Col<CircleCollider2D>(o_star.gameObject).radius = 5f;
			if (i == 0) o_star.gameObject.AddComponent<DoubleStarSprite>().o_parent = o_ds;
			return NearMiss(o_star.transform, MissionTaskType.NearMissDoubleStar).gameObject;
		});
		return Prefab(go);
	}

	/// <summary>
	/// The root has a solid circle of radius 5. Its sprite spins at 90, and a Halver child holds a
	/// trigger of radius 25 around it.
	/// </summary>
	static GameObject BuildNeutronStar()
	{
		GameObject go = Go("NeutronStar", null, 0f, 0f, true, "NeutronStar");
		Body(go);
		Col<CircleCollider2D>(go).radius = 5f;
		NeutronStar o_ns = go.AddComponent<NeutronStar>();
		SpriteRenderer o_spr = Spr(go.transform, "Sprite");
		o_ns.o_rotateScript = o_spr.gameObject.AddComponent<Rotate>();
		o_ns.o_rotateScript.v_speed = new Vector3(0f, 0f, 90f);
		o_spr.gameObject.AddComponent<NeutronStarSprite>().o_parent = o_ns;
		GameObject go_halver = Go("Halver", go.transform);
		Col<CircleCollider2D>(go_halver, true).radius = 25f;
		go_halver.AddComponent<NeutronStarHalver>();
		// The returned NearMissObject is not kept in any field here.
		NearMiss(go.transform, MissionTaskType.NearMissNeutronStar);
		return Prefab(go);
	}

	static GameObject BuildComet()
	{
		// The comet has a kinematic body. Its Tail is set back to play on awake after Ps turned
		// that off.
		GameObject go = Spr(null, "Comet", 0f, 0f, "Comet").gameObject;
		Col<CircleCollider2D>(go).radius = 4f;
		Body(go, true);
		go.AddComponent<Comet>();
		Ps(go.transform, "Tail", 0f, 0f, true).playOnAwake = true;
		NearMiss(go.transform, MissionTaskType.NearMissComet);
		return Prefab(go);
	}

	static GameObject BuildContainerShip()
	{
		GameObject go = Go("ContainerShip", null, 0f, 0f, true, "ContainerShip");
		Body(go);
		Col<PolygonCollider2D>(go);
		Container_ship o_ship = go.AddComponent<Container_ship>();
		// One part per ContainerShipPart value, at x 6i - 9 (-9, -3, 3, ...), each dealing 20
		// damage and having its own explosion.
		o_ship.go_parts = Arr(Count(typeof(ContainerShipPart)), i => {
			SpriteRenderer o_spr = Spr(go.transform, "part_" + (i + 1), 6f * i - 9f, 0f, "ContainerShip");
			Container_ship_part o_part = o_spr.gameObject.AddComponent<Container_ship_part>();
			o_part.o_parent = o_ship;
			o_part.f_damageToRocket = 20f;
			o_part.ps_explode = Ps(o_spr.transform, "Explosion");
			return o_spr.gameObject;
		});
		o_ship.ps_explode = Ps(go.transform, "Explosion");
		o_ship.ps_base = Ps(go.transform, "Engine", -14f, 0f, true);
		o_ship.ps_base.playOnAwake = true;
		// The container ship's near-miss child starts inactive.
		o_ship.go_nearMiss = NearMiss(go.transform, MissionTaskType.NearMissContainerShip, false).gameObject;
		return Prefab(go);
	}

	/// <summary>
	/// One mine: its "Sprite" child carries the renderer, the visibility relay and the collider
	/// tagged "Mine" (Laser reads the SpaceMine from its parent).
	/// </summary>
	static SpaceMine BuildMine(Transform atr_parent, float x, float y)
	{
		// With a null parent the mine is a root object; inside a group it sits at the given offset
		// from the group's centre.
		GameObject go = Go("SpaceMine", atr_parent, x, y);
		Body(go);
		SpaceMine o_mine = go.AddComponent<SpaceMine>();
		o_mine.o_myRenderer = Spr(go.transform, "Sprite", 0f, 0f, "Mine");
		// The "Mine"-tagged trigger is on the Sprite child, not on the root that has the body.
		Col<CircleCollider2D>(o_mine.o_myRenderer.gameObject, true).radius = 3f;
		o_mine.o_myRenderer.gameObject.AddComponent<SpaceMineSprite>().o_parent = o_mine;
		o_mine.o_otherRenderer = Spr(go.transform, "Spikes");
		o_mine.o_shield = Spr(go.transform, "Shield");
		// The shield starts fully transparent.
		o_mine.o_shield.color = new Color(1f, 1f, 1f, 0f);
		o_mine.ps_explode = Ps(go.transform, "Explosion");
		// The sprite turns at 60 and the spikes at -90, in opposite directions.
		o_mine.o_rotateScripts = new[] { o_mine.o_myRenderer.gameObject.AddComponent<Rotate>(), o_mine.o_otherRenderer.gameObject.AddComponent<Rotate>() };
		o_mine.o_rotateScripts[0].v_speed = new Vector3(0f, 0f, 60f);
		o_mine.o_rotateScripts[1].v_speed = new Vector3(0f, 0f, -90f);
		o_mine.o_nearMiss = NearMiss(go.transform, MissionTaskType.NearMissSpaceMine);
		return o_mine;
	}

	/// <summary>
	/// A group of mines circling its centre; its "Area" sprite wakes them when on screen.
	/// </summary>
	static GameObject BuildMineGroup(int ai_count)
	{
		// The whole group turns at 15 on z, and its mines sit on a circle of radius 12 at
		// 6.283·i/count radians. For 3 mines they land near (12, 0), (-6, 10.39) and (-6, -10.39).
		// As children, they turn with the group.
		GameObject go = Go("SpaceMines_" + ai_count, null);
		SpaceMineParent o_group = go.AddComponent<SpaceMineParent>();
		o_group.o_rotateScript = go.AddComponent<Rotate>();
		o_group.o_rotateScript.v_speed = new Vector3(0f, 0f, 15f);
		o_group.go_children = Arr(ai_count, i => BuildMine(go.transform, 12f * Mathf.Cos(6.283f * i / ai_count), 12f * Mathf.Sin(6.283f * i / ai_count)).gameObject);
		// The "Area" sprite gets SpriteVisibilityToggle, with the whole group as go_parent.
		Spr(go.transform, "Area").gameObject.AddComponent<SpriteVisibilityToggle>().go_parent = go;
		return Prefab(go);
	}

	static GameObject BuildSatelliteIndicator()
	{
		GameObject go = Go("SatelliteIndicator", null);
		SatelliteIndicator o_ind = go.AddComponent<SatelliteIndicator>();
		// The arrow sits 8 above the indicator's origin; f_baseDistance is 150 and f_upgradeStep
		// is 25.
		o_ind.o_sprite = Spr(go.transform, "Arrow", 0f, 8f);
		o_ind.f_baseDistance = 150f;
		o_ind.f_upgradeStep = 25f;
		return Prefab(go);
	}

	static GameObject BuildFlyingScore(string as_name, Color ac_color)
	{
		GameObject go = Go(as_name, null);
		FlyingScore o_score = go.AddComponent<FlyingScore>();
		o_score.o_text = Txt(go.transform, "Text");
		o_score.o_text.color = ac_color;
		return Prefab(go);
	}

	#endregion

	#region Helpers

	static GameObject Prefab(GameObject go)
	{
		// Returns the same object it marks, so it can wrap the builder's final value.
		Engine.MarkPrefab(go);
		return go;
	}

	static GameObject Go(string as_name, Transform atr_parent, float x = 0f, float y = 0f, bool ab_active = true, string as_tag = null)
	{
		return Place(new GameObject(as_name), atr_parent, x, y, ab_active, as_tag);
	}

	static GameObject Ui(string as_name, Transform atr_parent, float x = 0f, float y = 0f, bool ab_active = true)
	{
		return Place(new GameObject(as_name, typeof(RectTransform)), atr_parent, x, y, ab_active, null);
	}

	/// <summary>
	/// SetParent with false keeps local values, so the localPosition set next is relative to the
	/// parent, and z is always 0. The tag is set only when one is given. SetActive runs last, so
	/// components the caller adds afterwards land on an object already in its final state.
	/// </summary>
	static GameObject Place(GameObject go, Transform atr_parent, float x, float y, bool ab_active, string as_tag)
	{
		if (atr_parent != null) go.transform.SetParent(atr_parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		if (as_tag != null) go.tag = as_tag;
		go.SetActive(ab_active);
		return go;
	}

	static T Add<T>(string as_name, Transform atr_parent, float x = 0f, float y = 0f) where T : Component
	{
		// Add always makes an active object; an inactive one needs Go with ab_active false, then
		// AddComponent.
		return Go(as_name, atr_parent, x, y).AddComponent<T>();
	}

	static T[] Arr<T>(int ai_count, Func<int, T> a_make)
	{
		T[] a = new T[ai_count];
		// a_make runs once per index in ascending order, so the objects it makes are created in
		// index order. A count of 0 gives an empty array.
		for (int i = 0; i < ai_count; i++) a[i] = a_make(i);
		return a;
	}

	/// <summary>
	/// Members from 0 up to the highest (None = -1 and Total left out).
	/// </summary>
	static int Count(Type at_enum)
	{
		// Cast<int> needs an int-based enum, and Max throws if "Total" is the only member.
		// Example: values -1, 0, 1, 2 and Total = 3 leave -1, 0, 1, 2 after the filter, so the max
		// is 2 and the count is 3.
		return Enum.GetValues(at_enum).Cast<int>().Where(i => Enum.GetName(at_enum, i) != "Total").Max() + 1;
	}

	static Transform Panel(UIPanelManager o_manager, Enum aen_state)
	{
		// The state's numeric value is the index, so a state like None at -1 would throw.
		return o_manager.go_panels[Convert.ToInt32(aen_state)].transform;
	}

	/// <summary>
	/// One AudioSource per enum member, in the enum's order, as the scripts index them.
	/// </summary>
	static AudioSource[] Sounds(Transform atr_parent, Type at_enum)
	{
		// Each call creates its own "Sounds" child, so different owners' sources never share a
		// holder.
		Transform tr = Go("Sounds", atr_parent).transform;
		return Arr(Count(at_enum), i => Add<AudioSource>(Enum.GetName(at_enum, i), tr));
	}

	static SpriteRenderer Spr(Transform atr_parent, string as_name, float x = 0f, float y = 0f, string as_tag = null, bool ab_active = true)
	{
		return Go(as_name, atr_parent, x, y, ab_active, as_tag).AddComponent<SpriteRenderer>();
	}

	static ParticleSystem Ps(Transform atr_parent, string as_name, float x = 0f, float y = 0f, bool ab_loop = false)
	{
		// Every particle system leaves here stopped and not playing on awake; callers that want it
		// running at wake set playOnAwake again.
		ParticleSystem ps = Add<ParticleSystem>(as_name, atr_parent, x, y);
		ps.playOnAwake = false;
		ps.loop = ab_loop;
		ps.Stop();
		return ps;
	}

	static T Col<T>(GameObject go, bool ab_trigger = false) where T : Collider2D
	{
		T o_col = go.AddComponent<T>();
		// Triggers report overlaps instead of colliding; the default here is a solid collider.
		o_col.isTrigger = ab_trigger;
		return o_col;
	}

	static Rigidbody2D Body(GameObject go, bool ab_kinematic = false)
	{
		// A gravityScale of 0 keeps every body from falling. Kinematic bodies are moved only by
		// scripts.
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0f;
		rb.isKinematic = ab_kinematic;
		return rb;
	}

	static NearMissObject NearMiss(Transform atr_parent, MissionTaskType aen_type, bool ab_active = true)
	{
		// The child is named and tagged "NearMiss", with a trigger of radius 15 and the task type
		// it counts for. ab_active false builds it inactive.
		GameObject go = Go("NearMiss", atr_parent, 0f, 0f, ab_active, "NearMiss");
		Col<CircleCollider2D>(go, true).radius = 15f;
		NearMissObject o_nm = go.AddComponent<NearMissObject>();
		o_nm.en_taskType = aen_type;
		return o_nm;
	}

	static Transform[] SpawnPoints(Transform atr_parent, string as_kind, float af_radius, float af_angle)
	{
		Transform tr = Go(as_kind + "SpawnPoints", atr_parent).transform;
		return Arr(12, i => {
			// The angle in degrees is af_angle + 30i, converted to radians. With radius 330 and
			// angle 0, point 1 is at (330, 0) and point 4 near (0, 330). Twelve steps of 30 go
			// once around.
			float f_rad = (af_angle + 30f * i) * Mathf.Deg2Rad;
			SpawnPoint o_sp = Add<SpawnPoint>("SpawnPoint_" + (i + 1), tr, af_radius * Mathf.Cos(f_rad), af_radius * Mathf.Sin(f_rad));
			o_sp.size = 5f;
			return o_sp.transform;
		});
	}

	static Text Txt(Transform atr_parent, string as_name, string as_text = "", float x = 0f, float y = 0f, bool ab_active = true)
	{
		Text o_text = Ui(as_name, atr_parent, x, y, ab_active).AddComponent<Text>();
		// The text defaults to empty, which Program's screen listing skips.
		o_text.text = as_text;
		return o_text;
	}

	static Image Img(Transform atr_parent, string as_name, float x = 0f, float y = 0f, bool ab_active = true)
	{
		return Ui(as_name, atr_parent, x, y, ab_active).AddComponent<Image>();
	}

	/// <summary>
	/// An EventTrigger on the image: PointerDown calls a_down, PointerUp a_up.
	/// </summary>
	static void Pointer(Image ao_image, UnityAction a_down, UnityAction a_up)
	{
		// a_call is declared inside the loop, so each entry's listener calls its own action; the
		// event data is ignored.
		EventTrigger o_trigger = ao_image.gameObject.AddComponent<EventTrigger>();
		foreach (EventTriggerType en_id in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp })
		{
			EventTrigger.Entry o_entry = new EventTrigger.Entry();
			o_entry.eventID = en_id;
			UnityAction a_call = en_id == EventTriggerType.PointerDown ? a_down : a_up;
			o_entry.callback.AddListener(o_data => a_call());
			o_trigger.triggers.Add(o_entry);
		}
	}

	static GameObject Btn(Transform atr_parent, string as_name, UnityAction a_click, float x = 0f, float y = 0f)
	{
		GameObject go = Ui(as_name, atr_parent, x, y);
		// The Image gives the Button a graphic to receive the pointer.
		go.AddComponent<Image>();
		go.AddComponent<Button>().onClick.AddListener(a_click);
		return go;
	}

	/// <summary>
	/// A toggle, on as the scene saves it, its change wired to a GameMenu handler.
	/// </summary>
	static Toggle Tgl(Transform atr_parent, string as_name, UnityAction a_change, float y)
	{
		Toggle o_toggle = Ui(as_name, atr_parent, 0f, y).AddComponent<Toggle>();
		// isOn is set before the listener exists, so this initial value calls no handler. Later
		// changes drop the new bool and just call a_change.
		o_toggle.isOn = true;
		o_toggle.onValueChanged.AddListener(b => a_change());
		return o_toggle;
	}

	static CountingNumber Counter(Transform atr_parent, string as_name, float y)
	{
		// The counter's text sits at x 200 and starts at "0".
		Text o_text = Txt(atr_parent, as_name, "0", 200f, y);
		return o_text.gameObject.AddComponent<CountingNumber>();
	}

	static GameObject Gecko(Transform atr_parent, string as_name, float x, float y)
	{
		GameObject go = Img(atr_parent, as_name, x, y).gameObject;
		GeckoBlink o_blink = go.AddComponent<GeckoBlink>();
		// The blink gets delays between 2 and 5 and closed times between 0.1 and 0.25; its open
		// eye is an image child.
		o_blink.go_openEye = Img(go.transform, "OpenEye").gameObject;
		o_blink.f_minDelay = 2f; o_blink.f_maxDelay = 5f;
		o_blink.f_minClosedTime = 0.1f; o_blink.f_maxClosedTime = 0.25f;
		return go;
	}

	#endregion
}
