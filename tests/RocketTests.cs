/*
 * Checks what happens to the rocket and to the objects around it during a run: damage, pickups,
 * shots, bounces and upgrades. Each test loads and starts a run with StartRun, then keeps the
 * rocket in o_rocket, which Near, Shoot and Hit rely on. Those helpers spawn objects relative to
 * the rocket, report collisions or trigger entries through Engine, and step frames. Expected
 * values are read back from UI bars and labels, so a few figures recur: a meteor hit leaves 0.66
 * of 100 health, gems start at 10, and an escape pod pays 10 gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RocketTests : GameTest
{
	Rocket o_rocket;

	static LevelHandler Level { get { return LevelHandler.Instance; } }
	static GlobalParamsHolder Prefabs { get { return GlobalParamsHolder.Instance; } }
	static float HealthBar() { return GameMenu.Instance.o_progBarHealth.fillAmount; }
	static string LevelCoins() { return Collectibles.Instance.o_coinsLabelIngame.text; }
	/// <summary>
	/// Reads the text of the last FlyingScore in the list FindObjectsOfType returns.
	/// </summary>
	static string LastScore() { return Object.FindObjectsOfType<FlyingScore>().Last().o_text.text; }

	GameObject Near(GameObject ago_prefab, float x = 0f, float y = 10f)
	{
		// The offset defaults to 10 units above the rocket, and one frame is stepped before the
		// object is returned.
		GameObject go = Spawn(ago_prefab, o_rocket.transform.position + new Vector3(x, y, 0f));
		Engine.Step();
		return go;
	}

	/// <summary>
	/// A laser on screen, as the rocket fires it, hitting the object's collider.
	/// </summary>
	GameObject Shoot(GameObject ago_target)
	{
		GameObject go_laser = Spawn(Prefabs.go_laserPrefab[0], o_rocket.transform.position);
		go_laser.GetComponent<Laser>().SetDirection(ago_target.transform);
		Engine.SetVisible(go_laser, true);
		Engine.TriggerEnter(go_laser, ago_target);
		return go_laser;
	}

	/// <summary>
	/// Shots have to hit the MeteorSprite child, not the meteor root.
	/// </summary>
	static GameObject Sprite(GameObject ago_meteor) { return ago_meteor.GetComponentInChildren<MeteorSprite>().gameObject; }

	void Hit(GameObject ago_prefab)
	{
		// Spawns the prefab 10 above the rocket, reports a collision with it, then steps.
		Engine.Collide(Near(ago_prefab), o_rocket.gameObject);
		Engine.Step();
	}

	[Fact]
	public void MeteorHitDamagesAndKnocksTheRocketBack()
	{
		Load();
		o_rocket = StartRun();
		// With a meteor 5 above, the bar reads 0.66 after 0.1 s, a loss of 34 of 100, and the
		// rocket ends up lower than before.
		GameObject go_meteor = Near(Level.go_meteorPrefab, 0f, 5f);
		float f_y = o_rocket.transform.position.y;
		Engine.Collide(go_meteor, o_rocket.gameObject);
		Engine.Run(0.1f);
		Assert.Equal(0.66f, HealthBar(), 2);
		Assert.True(o_rocket.transform.position.y < f_y, "pushed away from the meteor");
	}

	[Theory]
	[InlineData(MeteorType.Gold)]
	[InlineData(MeteorType.Crystal)]
	public void GoldAndGemMeteorsPayWithAFlyingScore(MeteorType aen_type)
	{
		Load();
		o_rocket = StartRun();
		GameObject go_meteor = Near(aen_type == MeteorType.Gold ? Level.go_goldMeteorPrefab : Level.go_crystalMeteorPrefab);
		Engine.Collide(go_meteor, o_rocket.gameObject);
		Engine.Step();
		Assert.True(go_meteor == null);
		// The paid amount is read back from the flying score and must lie between 1 and 20. Gold
		// adds it to the level coins, and gems add it to the 10 starting gems.
		int i_paid = int.Parse(LastScore());
		if (aen_type == MeteorType.Gold)
			Assert.Equal(i_paid.ToString(), LevelCoins());
		else
			Assert.Equal((10 + i_paid).ToString(), Collectibles.Instance.o_gemsLabelIngame.text);
		Assert.InRange(i_paid, 1, 20);
	}

	// the second shot within the chain interval pays double
	[Fact]
	public void ShotMeteorsPayTheChainBonusRegularOnesSplitAndUnityOnesDropAPowerup()
	{
		Load();
		o_rocket = StartRun();
		Engine.Run(1f);
		// The Unity meteor is placed 20 units to the side so each laser reaches only its own
		// target.
		GameObject go_meteor = Near(Level.go_meteorPrefab), go_unity = Near(Level.go_unityMeteorPrefab, 20f);
		GameObject go_laser = Shoot(Sprite(go_meteor));
		// The first shot pays 10 and the chained second pays 20, making 30 level coins after a
		// step; the laser that hit is gone.
		Assert.Equal("10", LastScore());
		Shoot(Sprite(go_unity));
		Assert.Equal("20", LastScore());
		Engine.Step();
		Assert.Equal("30", LevelCoins());
		Assert.True(go_laser == null);
		Engine.Run(0.6f);
		Assert.True(go_meteor == null && go_unity == null);
		// After 0.6 s both meteors are gone. The regular one leaves three pieces, counted as
		// fractions plus escape pods, and the Unity one leaves a single powerup.
		int i_fractions = Object.FindObjectsOfType<Meteor>().Count(m => m.en_type == MeteorType.Fraction);
		Assert.Equal(3, i_fractions + Object.FindObjectsOfType<ExcapePod>().Length);
		Assert.Single(Object.FindObjectsOfType<Powerup>());
	}

	[Theory]
	[InlineData(PowerupType.FuelRefill)]
	[InlineData(PowerupType.ShieldRefill)]
	[InlineData(PowerupType.LaserRefill)]
	[InlineData(PowerupType.MagneticHelmet)]
	public void PowerupsRefillFuelShieldOrLaserOrMagnetise(PowerupType aen_type)
	{
		Load();
		o_rocket = StartRun();
		// The hit lowers health and braking uses fuel, so a refill of either shows as a full bar.
		Hit(Level.go_meteorPrefab);
		InputHandler.Instance.BtnSlowDown();
		// the kind is drawn at random: take the first of the wanted kind
		GameObject go_pu = null;
		// At most 50 tries. Any powerup whose child for the wanted type is inactive is destroyed
		// and another is spawned.
		for (int i = 0; i < 50 && go_pu == null; i++)
		{
			go_pu = Near(Prefabs.go_powerupPrefab);
			if (!go_pu.GetComponent<Powerup>().go_types[(int)aen_type].activeSelf)
			{
				Object.Destroy(go_pu);
				go_pu = null;
			}
		}
		Engine.TriggerEnter(go_pu, o_rocket.gameObject);
		Engine.Step();
		Assert.True(go_pu == null);
		GameMenu o_menu = GameMenu.Instance;
		// Every effect is checked in every case, so only the picked one may show: a full fuel bar
		// with its powerup bar running, full health with its powerup bar running, the laser
		// powerup bar running, or the halo shown.
		Assert.Equal(aen_type == PowerupType.FuelRefill, o_menu.o_progBarPUFuel.fillAmount > 0f && o_menu.o_progBarFuel.fillAmount == 1f);
		Assert.Equal(aen_type == PowerupType.ShieldRefill, o_menu.o_progBarPUHealth.fillAmount > 0f && HealthBar() == 1f);
		Assert.Equal(aen_type == PowerupType.LaserRefill, o_menu.o_progBarPULaserCooldown.fillAmount > 0f);
		Assert.Equal(aen_type == PowerupType.MagneticHelmet, o_rocket.tr_halo.gameObject.activeSelf);
	}

	[Fact]
	public void EscapePodGivesAHelmet()
	{
		Load();
		o_rocket = StartRun();
		GameObject go_pod = Near(Prefabs.go_escapePodPrefab);
		Engine.Collide(go_pod, o_rocket.gameObject);
		Engine.Step();
		Assert.True(go_pod == null);
		// One helmet is collected and 10 gold is paid.
		Assert.Equal("1", Collectibles.Instance.o_collectedHelmetLabelIngame.text);
		Assert.Equal("10", LevelCoins());
	}

	[Fact]
	public void ScrapBesideTheSatelliteDamagesTheRocketOnContact()
	{
		Load();
		o_rocket = StartRun();
		Scrap o_scrap = Object.FindObjectOfType<Scrap>();
		Engine.Collide(o_scrap.gameObject, o_rocket.gameObject);
		Engine.Step();
		// Base health is 100, so the rocket's health is 100 minus the scrap's own damage field.
		Assert.Equal(100f - o_scrap.f_damageToRocket, o_rocket.HealthValue);
	}

	[Fact]
	public void MineReflectsThreeShotsAndExplodesOnTheFourthOrOnContact()
	{
		Load();
		o_rocket = StartRun();
		Engine.Run(1f);
		GameObject go_mine = Near(Prefabs.go_spaceMinePrefab), go_sprite = go_mine.GetComponent<SpaceMine>().o_myRenderer.gameObject;
		Engine.SetVisible(go_sprite, true);
		// Three shots are turned back and end below the rocket, each removed before the next. The
		// fourth destroys both laser and mine within 0.6 s and pays 10.
		for (int i = 0; i < 3; i++)
		{
			GameObject go_shot = Shoot(go_sprite);
			Engine.Step();
			Assert.True(go_shot.transform.position.y < o_rocket.transform.position.y, "reflected");
			Object.Destroy(go_shot);
		}
		GameObject go_laser = Shoot(go_sprite);
		Engine.Run(0.6f);
		Assert.True(go_laser == null && go_mine == null);
		Assert.Equal("10", LevelCoins());

		// A second mine touched by the rocket also explodes, taking 14 of 100.
		go_mine = Near(Prefabs.go_spaceMinePrefab);
		Engine.SetVisible(go_mine.GetComponent<SpaceMine>().o_myRenderer.gameObject, true);
		Engine.TriggerEnter(go_mine, o_rocket.gameObject);
		Engine.Run(0.6f);
		Assert.True(go_mine == null);
		Assert.Equal(0.86f, HealthBar(), 2);
	}

	[Fact]
	public void ShotContainerShipBreaksApartAndDropsPickups()
	{
		Load();
		o_rocket = StartRun();
		// Spawned 30 above. 0.6 s after the shot every part has a Rigidbody2D, and ten pods or
		// meteors lie within 8 units of the ship.
		GameObject go_ship = Near(Prefabs.go_containerShipPrefab, 0f, 30f);
		Shoot(go_ship);
		Engine.Run(0.6f);
		Container_ship o_ship = go_ship.GetComponent<Container_ship>();
		Assert.All(o_ship.go_parts, go => Assert.NotNull(go.GetComponent<Rigidbody2D>()));
		Vector3 v_ship = go_ship.transform.position;
		int i_drops = Object.FindObjectsOfType<ExcapePod>().Select(o => o.transform)
			.Concat(Object.FindObjectsOfType<Meteor>().Select(o => o.transform))
			.Count(tr => Vector3.Distance(tr.position, v_ship) < 8f);
		Assert.Equal(10, i_drops);
	}

	[Theory]
	[InlineData("Earth")]
	[InlineData("Moon")]
	[InlineData("DoubleStar")]
	[InlineData("NeutronStar")]
	public void LasersBounceOffEarthDoubleStarsAndTheMoonAndSplitAtNeutronStars(string as_what)
	{
		Load();
		o_rocket = StartRun();
		GameObject go_target = as_what == "Earth" ? Earth.Instance.gameObject
			: as_what == "Moon" ? Object.FindObjectOfType<Moon>().gameObject
			: as_what == "DoubleStar" ? Object.FindObjectOfType<DoubleStarSprite>().gameObject
			: Object.FindObjectOfType<NeutronStar>().gameObject;
		// The laser starts 20 above the rocket and flies down towards it. After the hit it must be
		// higher than before, and a neutron star leaves three lasers instead of one.
		GameObject go_laser = Spawn(Prefabs.go_laserPrefab[0], o_rocket.transform.position + new Vector3(0f, 20f, 0f));
		go_laser.GetComponent<Laser>().SetDirection(o_rocket.transform);
		Engine.SetVisible(go_laser, true);
		float f_y = go_laser.transform.position.y;
		Engine.TriggerEnter(go_laser, go_target);
		Engine.Step();
		Assert.True(go_laser.transform.position.y > f_y, "turned back");
		Assert.Equal(as_what == "NeutronStar" ? 3 : 1, Object.FindObjectsOfType<Laser>().Length);
	}

	[Theory]
	[InlineData("Top_Rocket", 0f, -1f)]
	[InlineData("Left_Rocket", 1f, 0f)]
	public void WallsPushTheRocketBack(string as_wall, float af_x, float af_y)
	{
		Load();
		o_rocket = StartRun();
		Vector3 v_pos = o_rocket.transform.position;
		Engine.TriggerEnter(GameObject.Find(as_wall), o_rocket.gameObject);
		Engine.Run(0.1f);
		Vector3 v_moved = o_rocket.transform.position - v_pos;
		// Within 0.1 s the push must exceed one unit along the given axis in the given direction:
		// down for the top wall, right for the left wall.
		Assert.True(af_x == 0f ? v_moved.y * af_y > 1f : v_moved.x * af_x > 1f, "pushed off the wall: " + v_moved);
	}

	[Fact]
	// (one near miss pays 3 coins: MissionHandler.AddIntStat pays for each of its 3 "NearMiss" stats)
	public void NearMissPaysWithAFlyingScore()
	{
		Load();
		o_rocket = StartRun();
		GameObject go_meteor = Near(Level.go_meteorPrefab, 0f, 20f);
		// Meteor 20 above with its sprite visible. Entering and then leaving its near-miss zone
		// counts as one near miss.
		Engine.SetVisible(Sprite(go_meteor), true);
		GameObject go_zone = go_meteor.GetComponent<Meteor>().o_nearMiss.gameObject;
		Engine.TriggerEnter(go_zone, o_rocket.gameObject);
		Engine.TriggerExit(go_zone, o_rocket.gameObject);
		Assert.Equal("Near miss\n1", LastScore());
		Assert.NotEqual("0", LevelCoins());
	}

	// ship 1's levels (shield 3: max 160, fuel 4: tank 150, steering 2: +0.8 a step), not ship 0's
	[Fact]
	public void UpgradeLevelsOfTheShipApplyToItsRocket()
	{
		// Ship 1's levels are set, plus a shield level for ship 0 that must not count.
		PlayerPrefs.SetInt("Ship_level02_unlocked", 1);
		PlayerPrefs.SetInt("Upgrade_Shield_1", 3);
		PlayerPrefs.SetInt("Upgrade_FuelAmount_1", 4);
		PlayerPrefs.SetInt("Upgrade_Steering_1", 2);
		PlayerPrefs.SetInt("Upgrade_Shield_0", 5);
		Load();
		o_rocket = StartRun(1);
		float f_fuel = GameMenu.Instance.o_progBarFuel.fillAmount;
		Engine.Run(1f);
		// The bar drops 0.02 per second, which with the 150 tank is 3 units of fuel.
		Assert.Equal(0.02f, f_fuel - GameMenu.Instance.o_progBarFuel.fillAmount, 3);
		Hit(Level.go_meteorPrefab);
		// The same 34-point meteor hit leaves 126 of 160.
		Assert.Equal(126f / 160f, HealthBar(), 2);
		float f_angle = o_rocket.transform.eulerAngles.z;
		Engine.SetKey(KeyCode.LeftArrow, true);
		Engine.Run(0.2f);
		// Holding left for 0.2 s turns the rocket by 36 to 41 degrees.
		Assert.InRange(o_rocket.transform.eulerAngles.z - f_angle, 36f, 41f);
	}

	[Fact]
	public void TutorialDamageStopsAtATenthOfHealth()
	{
		Load(false);
		o_rocket = StartRun();
		// Four hits of 34 each would exceed 100, yet health stops at 0.1 and the rocket stays
		// enabled.
		for (int i = 0; i < 4; i++) Hit(Level.go_meteorPrefab);
		Assert.Equal(0.1f, o_rocket.Health, 3);
		Assert.True(o_rocket.b_enabled);
	}

	[Fact]
	public void ShieldAndInfiniteHealthBlockDamageUntilTheShieldRunsOut()
	{
		Load();
		o_rocket = StartRun();
		// After FullRepair the first hit costs nothing. Once 10 s have passed the second hit costs
		// 34, and with invincible set the third costs nothing.
		o_rocket.FullRepair();
		Hit(Level.go_meteorPrefab);
		Assert.Equal(1f, HealthBar());
		Engine.Run(10f);
		Hit(Level.go_meteorPrefab);
		Assert.Equal(0.66f, HealthBar(), 2);
		o_rocket.invincible = true;
		Hit(Level.go_meteorPrefab);
		Assert.Equal(0.66f, HealthBar(), 2);
	}

	[Theory]
	[InlineData(false, 0.1f)]
	[InlineData(true, 0f)]
	public void BrakeCostsATenthOfTheTankButNothingInTheTutorial(bool ab_tutorial, float af_cost)
	{
		// Fuel level 4 on ship 0. Load(!ab_tutorial) gives the tutorial run when the flag is true.
		PlayerPrefs.SetInt("Upgrade_FuelAmount_0", 4);
		Load(!ab_tutorial);
		o_rocket = StartRun();
		Engine.Run(1f);
		float f_fuel = o_rocket.FuelLevel;
		InputHandler.Instance.BtnSlowDown();
		// The brake takes 0.1 off FuelLevel outside the tutorial and nothing inside it.
		Assert.Equal(af_cost, f_fuel - o_rocket.FuelLevel, 4);
	}

	[Fact]
	public void ChainBonusNeedsTheNextShotWithinHalfASecond()
	{
		Load();
		o_rocket = StartRun();
		Engine.Run(1f);
		GameObject go_first = Near(Level.go_meteorPrefab), go_second = Near(Level.go_meteorPrefab, 20f);
		Shoot(Sprite(go_first));
		// The second shot comes 0.6 s minus one 1/60 s frame after the first, outside the chain
		// window, so it pays the plain 10.
		Engine.Run(0.6f - 1f / 60f);
		Shoot(Sprite(go_second));
		Assert.Equal("10", LastScore());
	}
}
