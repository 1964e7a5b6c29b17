/*
 * Shared enumerations for sounds, menu and overlay states, mission tasks, meteors, powerups and
 * platforms. Most are plain zero-based sets. MainMenuState, OverlayState and MissionTaskType begin
 * with None = -1, so their first real member is 0. Several enums end in Total, a trailing member
 * whose value equals the number of members before it.
 */
using UnityEngine;

public enum CollectibleSound {
	FuelRecharge,
	HelmetPickup,
	LaserRecharge,
	ShieldRecharge,
	GoldPickup,
	GemPickup,
}

/// <summary>
/// Total comes after the three real types, so its value is 3.
/// </summary>
public enum ContainerShipType {
	Gold,
	Gem,
	Helmet,
	Total
}

/// <summary>
/// Total comes after the four parts, so its value is 4.
/// </summary>
public enum ContainerShipPart {
	Part_1,
	Part_2,
	Part_3,
	Part_4,
	Total
}

/// <summary>
/// Compared against the current publisher when an object starts: DestroyOnThisPlatform removes the
/// object only on that platform, KeepOnlyOnThisPlatform removes it on every other platform, and
/// KeepOnThisPlatform removes it nowhere.
/// </summary>
public enum DestroyMode {
	DestroyOnThisPlatform,
	KeepOnThisPlatform,
	KeepOnlyOnThisPlatform
}

public enum GameMenuSound {
	Button,
	ButtonSelect,
	ButtonYes,
	ButtonNo,
	PopUp,
	Error,
	Win,
	Lose,
	Highscore,
	Thruster,
	Counter
}

public enum GameScreenRatio {
	ratio_3_4,
	ratio_2_3,
	ratio_9_16
}

public enum InputStates {			//indicates states of user input
	None,
	Launch,
	Countdown,
	ControlRocket
}

public enum LevelSound {
	BigMeteorExplosion,
	SmallMeteorExplosion,
	MagneticMeteorExplosion,
	MagneticMeteorHit,
	MineExplosion,
	MeteorHit,
	SatelliteDock,
	RadarShown,
	CannotDock,
	LaunchCountdown
}

public enum MainMenuState {			//state of the game
	/// <summary>
	/// None is -1, so Main starts at 0 and the later states follow in order.
	/// </summary>
	None = -1,
	Main,
	Ingame,
	Pause,
	GameEnd,
	ShipSelect,
	Options,
	Shop,
	Loading
}

public enum ManeuverDirection {
	Left,
	Right,
	Off
}

public enum MeteorType {
	Regular,
	Gold,
	Crystal,
	Mini,
	Magnetic,
	Fraction,
	Unity
 }

public enum MissionDisplayState {	//state of the "MissionDisplayManager"
	Present,						//state of waiting/display
	Dismiss,						//state of dimissing mission image
	Swap,							//state of switching behind the scenes/transition
	Bringin							//state of bringing in a new mission image
}

public enum MissionSound {
	TaskReady,
	MissionReady
}

public enum MissionTaskMethod {
	Simple,				//at least
	Exactly,			//for some mission tasks
	DoNot				//shouldn't happen
}

public enum MissionTaskState {	//state of mission task
	InProgress,						//unfinished
	Succes,							//finished with succes
	Failed							//finished with fail
}

/// <summary>
/// After DoNotCollectHelmets = 0 every value is implicit, so a member's integer depends only on its
/// position. Inserting, removing or reordering a member renumbers every member after it, which
/// would break any saved or serialized integers.
/// </summary>
public enum MissionTaskType {
	None = -1,
	/// <summary>
	/// Most topics come in a group of DoNot, plain, Global and sometimes Exactly variants, listed
	/// in that order.
	/// </summary>
	DoNotCollectHelmets = 0,
	CollectHelmets,
	CollectHelmetsGlobal,
	CollectHelmetsExactly,
	
	DoNotCollectGoldMeteor,
	CollectGoldMeteor,
	CollectGoldMeteorGlobal,
	CollectGoldMeteorExactly,
	
	DoNotCollectGemMeteor,
	CollectGemMeteor,
	CollectGemMeteorGlobal,
	CollectGemMeteorExactly,
	
	DoNotCollectGold,
	CollectGold,
	CollectGoldGlobal,
	CollectGoldExactly,
	
	DoNotCollectGem,
	CollectGem,
	CollectGemGlobal,
	CollectGemExactly,
	
	DoNotCollectPowerup,
	CollectPowerup,
	CollectPowerupGlobal,
	CollectPowerupExactly,
	
	DoNotCollectFuelRefill,
	CollectFuelRefill,
	CollectFuelRefillGlobal,
	DoNotCollectShieldRefill,
	CollectShieldRefill,
	CollectShieldRefillGlobal,
	DoNotCollectLaserRefill,
	CollectLaserRefill,
	CollectLaserRefillGlobal,
	
	DoNotShootMeteors,
	ShootMeteors,
	ShootMeteorsGlobal,
	ShootMeteorsExactly,
	
	DoNotShootMagneticMeteors,
	ShootMagneticMeteors,
	ShootMagneticMeteorsGlobal,
	ShootMagneticMeteorsExactly,
	
	DoNotShootUnityMeteors,
	ShootUnityMeteors,
	ShootUnityMeteorsGlobal,
	ShootUnityMeteorsExactly,
	
	DoNotShootMines,
	ShootMines,
	ShootMinesGlobal,
	ShootMinesExactly,
	
	DoNotCollideMeteor,
	CollideMeteor,
	CollideMeteorGlobal,
	
	DoNotCollideMagneticMeteor,
	CollideMagneticMeteor,
	CollideMagneticMeteorGlobal,
	
	DoNotCollideUnityMeteor,
	CollideUnityMeteor,
	CollideUnityMeteorGlobal,
	
	DoNotCollideMine,
	CollideMine,
	CollideMineGlobal,
	
	SpendGold,
	RescueGeckos,
	RescueGeckosGlobal,
	RescueGeckosExactly,
	RefillWithGemsGlobal,
	
	NearMissMeteor,
	NearMissMeteorGlobal,
	NearMissMiniMeteor,
	NearMissMiniMeteorGlobal,
	NearMissFractionMeteor,
	NearMissFractionMeteorGlobal,
	NearMissGoldMeteor,
	NearMissGoldMeteorGlobal,
	NearMissGemMeteor,
	NearMissGemMeteorGlobal,
	NearMissMagneticMeteor,
	NearMissMagneticMeteorGlobal,
	NearMissUnityMeteor,
	NearMissUnityMeteorGlobal,
	NearMissPowerup,
	NearMissPowerupGlobal,
	NearMissSpaceMine,
	NearMissSpaceMineGlobal,
	NearMissHelmet,
	NearMissHelmetGlobal,
	
	DoNotCollectMagneticHelmet,
	CollectMagneticHelmet,
	CollectMagneticHelmetGlobal,
	
	CollideBlackHoleGlobal,
	CollideNeutronStarGlobal,
	CollideDoubleStarGlobal,
	CollideEarthGlobal,

	ShootContainerShipGlobal,
	NearMissContainerShip,
	NearMissContainerShipGlobal,
	CollideContainerShip,
	CollideContainerShipGlobal,
	
	NearMissNeutronStar,
	NearMissNeutronStarGlobal,
	NearMissDoubleStar,
	NearMissDoubleStarGlobal,
	NearMissComet,
	NearMissCometGlobal,
	NearMissEarth,
	NearMissEarthGlobal,

	ShootCometGlobal,
	
	/// <summary>
	/// Later members extend earlier topics out of order; for example CollideMeteorExactly sits here
	/// and not beside CollideMeteor, so the values for one topic are not contiguous.
	/// </summary>
	DoNotShootFractionMeteors,
	ShootFractionMeteors,
	ShootFractionMeteorsGlobal,
	ShootFractionMeteorsExactly,
	CollideMeteorExactly,
	DoNotCollideFractionMeteor,
	CollideFractionMeteor,
	CollideFractionMeteorGlobal,
	CollideFractionMeteorExactly,
	CollideMagneticMeteorExactly,
	CollideUnityMeteorExactly,

	CollideMoonGlobal,
	CollideCometGlobal,
	DoNotSaveGecko,
	NearMissMoon,
	NearMissMoonGlobal,

	ShootMiniMeteors,
	ShootMiniMeteorsGlobal,
	ShootMiniMeteorsExactly,
	DoNotShootMiniMeteors,
	
	NearMissMeteorExactly,
	NearMissMiniMeteorExactly,
	NearMissFractionMeteorExactly,
	NearMissGoldMeteorExactly,
	NearMissGemMeteorExactly,
	NearMissMagneticMeteorExactly,
	NearMissUnityMeteorExactly,
	NearMissPowerupExactly,
	NearMissSpaceMineExactly,
	NearMissHelmetExactly,

	NearMissContainerShipExactly,
	NearMissNeutronStarExactly,
	NearMissDoubleStarExactly,
	NearMissCometExactly,
	NearMissEarthExactly,
	NearMissMoonExactly,

	DoNotCollideMiniMeteor,
	CollideMiniMeteor,
	CollideMiniMeteorGlobal,
	CollideMiniMeteorExactly
}

public enum OverlayState {
	/// <summary>
	/// None is -1, so IAPGem is 0.
	/// </summary>
	None = -1,
	IAPGem,
	IAPGold,
	SimpleMessage,
	OkMessage,
	OkCancelMessage,
	ExtraFuel,
	Reward,
	Everyplay
}

public enum PowerupType {
	FuelRefill,
	ShieldRefill,
	LaserRefill,
	MagneticHelmet
}

/// <summary>
/// Matched against Global.en_publisher to decide which platform-dependent objects are kept.
/// </summary>
public enum PublisherType {
	iOS,
	GooglePlay,
	Amazon
}

public enum RM_State {	//state of the "RocketMessageManger"
	Hidden,				//implying the next state will be "Bringin"
	Bringin,
	Stay,				//implying the next state will be "Dismiss"
	Dismiss
}

public enum RocketSound {
	DriveMain,
	Turn,
	Brake,
	NoLaser,
	Laser,
	OutOfHealth,
	Explosion
}

public enum ShopOpenState {
	Main,
	ShipSelect
}
