/*
 * Exercises mission progress: parsing and counting in MissionTask, rewards paid in gems or gold,
 * saving under the PlayerPrefs keys Mission, Task0 and Task1, and advancing to the next mission.
 * Tests either seed those keys through LoadAtMission or play a run. Progress is fed through
 * MissionHandler.AddIntStat or collisions, and EndRun ends the run by running Global.GameOver as a
 * coroutine hosted on the rocket. The checks assume 10 starting gems, so any other gem count is a
 * reward.
 */
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	static MissionHandler Missions { get { return MissionHandler.Instance; } }

	void LoadAtMission(int ai_mission, int ai_task0 = 0, int ai_task1 = 0)
	{
		// Written before Load so the handler starts at that mission with that saved progress on
		// both tasks.
		PlayerPrefs.SetInt("Mission", ai_mission);
		PlayerPrefs.SetInt("Task0", ai_task0);
		PlayerPrefs.SetInt("Task1", ai_task1);
		Load();
	}

	void OpenShipSelect()
	{
		GameMenu.Instance.BtnPlay();
		Engine.Run(0.5f);
	}

	static void EndRun(Rocket ao_rocket)
	{
		// StartCoroutine needs a live MonoBehaviour, so the game-over coroutine runs on the
		// rocket, and half a second lets it settle.
		ao_rocket.StartCoroutine(Global.GameOver());
		Engine.Run(0.5f);
	}

	[Fact]
	public void FinishedTasksPayTheirRewardsAndTheNextMissionSlidesInSaved()
	{
		Load();
		OpenShipSelect();
		Assert.Equal("MISSION 1", Missions.o_title.text);
		Assert.Equal("Collect 100 gold in one run", Missions.o_taskTexts[0].text);
		Assert.Equal("100 left", Missions.o_taskLeftTexts[0].text);
		// Task 0 pays in gems and task 1 pays 100 in gold.
		Assert.True(Missions.go_gemIcons[0].activeSelf);
		Assert.Equal("3 left", Missions.o_taskLeftTexts[1].text);
		Assert.Equal("100", Missions.o_rewardTexts[1].text);
		Assert.True(Missions.go_goldIcons[1].activeSelf);

		ShipSelect_Screen.Instance.BtnSelectShip(0);
		ShipSelect_Screen.Instance.BtnStartGame();
		Engine.Run(5f);
		Rocket o_rocket = Rocket.Instance;
		// Gold meteors pay varying amounts, so they are collided one at a time until 100 coins are
		// reached, with at most ten tries. Gems go from 10 to 15, which is task 0's reward, and
		// the saved progress is exactly the goal of 100 even if more was collected.
		for (int i = 0; i < 10 && Collectibles.Instance.LevelCoins < 100; i++)
		{
			Engine.Collide(Spawn(LevelHandler.Instance.go_goldMeteorPrefab, o_rocket.transform.position), o_rocket.gameObject);
			Engine.Step();
		}
		int i_gold = Collectibles.Instance.LevelCoins;
		Assert.Equal(15, Collectibles.Instance.Gems);
		Assert.Equal(100, PlayerPrefs.GetInt("Task0"));

		for (int i = 0; i < 3; i++)
		{
			Engine.Collide(Spawn(GlobalParamsHolder.Instance.go_escapePodPrefab, o_rocket.transform.position), o_rocket.gameObject);
			Engine.Step();
		}
		// three helmets at 10 gold, the task's 100 gold; the gold task does not pay twice
		Assert.Equal(i_gold + 30 + 100, Collectibles.Instance.LevelCoins);
		Assert.Equal(15, Collectibles.Instance.Gems);

		// Pausing with both tasks done starts the mission change. After 4 s mission 2 is saved,
		// its first task is shown, and the task row is back at its rest position.
		GameMenu.Instance.BtnPauseGame();
		Engine.Run(4f);
		Assert.Equal(2, PlayerPrefs.GetInt("Mission"));
		Assert.Equal("MISSION 2", Missions.o_title.text);
		Assert.Equal("Shoot exactly 5 meteors in one run", Missions.o_taskTexts[0].text);
		Assert.Equal(Vector3.zero, Missions.tr_tasks[0].localPosition);
	}

	[Fact]
	public void UnlockCostsMissionTimesPriceAfterConfirmAndIsRefusedWithoutGems()
	{
		LoadAtMission(3);
		OpenShipSelect();
		// Spends 5 of the 10 starting gems, leaving 5, one short of the 6-gem unlock price at
		// mission 3.
		Collectibles.Instance.BuyFromGems(5);

		Missions.BtnUnlockTask_01();
		Assert.Equal(OverlayState.Reward, GameMenu.Instance.CurrentOverlay);
		Assert.Equal("Not enough gems! Unlock price is 6 gems.", OverlayText().text);

		Collectibles.Instance.AddGems(1);
		// With exactly 6 gems the unlock asks for confirmation first, and only OK spends the gems.
		Missions.BtnUnlockTask_01();
		Assert.Equal(OverlayState.OkCancelMessage, GameMenu.Instance.CurrentOverlay);
		Assert.Equal("Do you want to unlock this task for 6 gems?", GameMenu.Instance.o_okCancelMessageText.text);
		GameMenu.Instance.BtnOkCancelMessageOk();
		Engine.Step();

		Assert.Equal(0, Collectibles.Instance.Gems);
		Assert.Equal(0, PlayerPrefs.GetInt("GemCount"));
		// The bought task is saved at its goal of 25 and its left text is cleared.
		Assert.Equal(25, PlayerPrefs.GetInt("Task0"));
		Assert.Equal("", Missions.o_taskLeftTexts[0].text);
		// bought tasks pay no reward (200 gold)
		Assert.Equal(100, Collectibles.Instance.Coins);
		Assert.Equal(0, Collectibles.Instance.LevelCoins);
	}

	// A "don't" task's name has no left part, with or without the separator; its failed text is the default
	[Theory]
	[InlineData("Hit no mine|")]
	[InlineData("Hit no mine")]
	public void DoNotTaskNameWithoutLeftPartIsSplit(string as_name)
	{
		Load();
		// The arguments are name text, task type, goal and reward, all as strings. The name text
		// splits on '|' into name, left part and failed text, as "a {0}|{1}|f" below shows.
		MissionTask o_task = new MissionTask(as_name, "DoNotCollideMine", "7", "3");
		Assert.Equal(MissionTaskMethod.DoNot, o_task.en_method);
		Assert.Equal("Hit no mine", o_task.s_name);
		Assert.Equal("", o_task.s_left);
		Assert.Equal("failed", o_task.s_failed);
		Assert.Equal(7, o_task.i_goal);
	}

	[Fact]
	public void AddFollowsTheTaskMethod()
	{
		Load();
		// With goal 3 and reward 5, adding 2 stays in progress and returns false. Adding 5 returns
		// true, caps progress at 3 and pays the 5 gems, taking gems from 10 to 15.
		MissionTask o_simple = new MissionTask("a {0}|{1}|f", "CollectGold", "3", "5");
		Assert.False(o_simple.Add(2));
		Assert.Equal(MissionTaskState.InProgress, o_simple.en_state);
		Assert.True(o_simple.Add(5));
		Assert.Equal(3, o_simple.i_progress);
		Assert.Equal(MissionTaskState.Succes, o_simple.en_state);
		Assert.Equal(15, Collectibles.Instance.Gems);

		// Adding 3 and then 1 makes 4 against a goal of 3, which fails the exactly task, returns
		// false and pays nothing.
		MissionTask o_exactly = new MissionTask("a {0}|{1}|f", "CollectGemExactly", "3", "5");
		Assert.False(o_exactly.Add(3));
		Assert.Equal(MissionTaskState.InProgress, o_exactly.en_state);
		Assert.False(o_exactly.Add(1));
		Assert.Equal(4, o_exactly.i_progress);
		Assert.Equal(MissionTaskState.Failed, o_exactly.en_state);

		// A don't task fails on its first add, and gems stay at 15.
		MissionTask o_doNot = new MissionTask("a|", "DoNotCollideMine", "1", "5");
		Assert.False(o_doNot.Add(1));
		Assert.Equal(MissionTaskState.Failed, o_doNot.en_state);
		Assert.Equal(15, Collectibles.Instance.Gems);
	}

	// Set caps at the goal; the reward (up to 10 in gems, above in gold) is paid only when asked
	[Theory]
	[InlineData(10, 20, 0)]
	[InlineData(11, 10, 11)]
	public void SetFinishesAtTheGoalAndPaysGemsUpToTenElseGold(int ai_reward, int ai_gems, int ai_gold)
	{
		Load();
		MissionTask o_task = new MissionTask("a {0}|{1}|f", "CollectGold", "3", ai_reward.ToString());
		// Set(2, true) is below the goal and pays nothing. Set(9, false) caps at 3 and succeeds,
		// but the false argument holds the reward back, so gems stay at 10.
		o_task.Set(2, true);
		Assert.Equal(MissionTaskState.InProgress, o_task.en_state);
		o_task.Set(9, false);
		Assert.Equal(3, o_task.i_progress);
		Assert.Equal(MissionTaskState.Succes, o_task.en_state);
		Assert.Equal(10, Collectibles.Instance.Gems);

		// Completing with payment: a reward of 10 goes to gems, taking them from 10 to 20, while a
		// reward of 11 goes to level coins and gems stay at 10.
		new MissionTask("a {0}|{1}|f", "CollectGold", "3", ai_reward.ToString()).Set(3, true);
		Assert.Equal(ai_gems, Collectibles.Instance.Gems);
		Assert.Equal(ai_gold, Collectibles.Instance.LevelCoins);
	}

	// mission 3: shoot 25 meteors in total (Global), rescue 2 geckos in one run
	[Fact]
	public void SavedProgressKeepsGlobalTasksAndResetsOthersUnlessDone()
	{
		// Seeds Task0 at 10 of 25 and Task1 at 1 of 2.
		LoadAtMission(3, 10, 1);
		OpenShipSelect();
		Assert.Equal("15 left", Missions.o_taskLeftTexts[0].text);
		Assert.Equal("1 left", Missions.o_taskLeftTexts[1].text);

		Rocket o_rocket = StartRun();
		// One more of each: the global task is saved at 11. The per-run gecko task reached only 1
		// of 2 in this run, so it is saved as 0; the loaded 1 did not count towards this run.
		Missions.AddIntStat(MissionTaskType.ShootMeteorsGlobal, 1);
		Missions.AddIntStat(MissionTaskType.RescueGeckos, 1);
		EndRun(o_rocket);
		Assert.Equal(11, PlayerPrefs.GetInt("Task0"));
		Assert.Equal(0, PlayerPrefs.GetInt("Task1"));

		// Restarting from game over shows 25 - 11 = 14 left and the full 2 for the gecko task.
		GameMenu.Instance.BtnRestartGameOver();
		Engine.Run(2f);
		Assert.Equal("14 left", Missions.o_taskLeftTexts[0].text);
		Assert.Equal("2 left", Missions.o_taskLeftTexts[1].text);
		ShipSelect_Screen.Instance.BtnStartGame();
		Engine.Run(5f);
		o_rocket = Rocket.Instance;
		// Two geckos in one run complete the task, which is then saved at 2, while the global task
		// stays at 11.
		Missions.AddIntStat(MissionTaskType.RescueGeckos, 2);
		EndRun(o_rocket);
		Assert.Equal(11, PlayerPrefs.GetInt("Task0"));
		Assert.Equal(2, PlayerPrefs.GetInt("Task1"));
	}

	// mission 2: shoot exactly 5 meteors (3 gems), don't hit a space mine (150 gold)
	[Theory]
	[InlineData(5, false, 5, 1, 13, 250)]
	[InlineData(6, true, 0, 0, 10, 100)]
	public void RunEndSettlesExactlyAndDoNotTasks(int ai_shots, bool ab_mine, int ai_task0, int ai_task1, int ai_gems, int ai_coins)
	{
		// Case one: 5 shots meet the exact goal and no mine keeps the don't task, which is saved
		// as 1. Gems become 10 + 3 = 13 and coins 100 + 150 = 250. Case two: 6 shots and a mine
		// fail both tasks, both are saved as 0, and gems and coins stay at 10 and 100.
		LoadAtMission(2);
		Rocket o_rocket = StartRun();
		for (int i = 0; i < ai_shots; i++)
			Missions.AddIntStat(MissionTaskType.ShootMeteorsExactly, 1);
		if (ab_mine)
			Missions.AddIntStat(MissionTaskType.DoNotCollideMine, 1);
		// Nothing is paid before the run ends.
		Assert.Equal(10, Collectibles.Instance.Gems);
		EndRun(o_rocket);

		Assert.Equal(MainMenuState.GameEnd, GameMenu.Instance.CurrentMenuState);
		Assert.Equal(ai_task0, PlayerPrefs.GetInt("Task0"));
		Assert.Equal(ai_task1, PlayerPrefs.GetInt("Task1"));
		Assert.Equal(ai_gems, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(ai_coins, PlayerPrefs.GetInt("CoinCount"));
	}

	[Fact]
	public void FailedTasksShowTheirFailedText()
	{
		LoadAtMission(2);
		Rocket o_rocket = StartRun();
		for (int i = 0; i < 6; i++)
			Missions.AddIntStat(MissionTaskType.ShootMeteorsExactly, 1);
		Missions.AddIntStat(MissionTaskType.DoNotCollideMine, 1);
		GameMenu.Instance.BtnPauseGame();
		Engine.Run(0.5f);
		// An exactly task past its goal shows its count and the reason, while a failed don't task
		// shows the default failed text in red.
		Assert.Equal("6 shot, too many", Missions.o_taskLeftTexts[0].text);
		Assert.Equal("failed", Missions.o_taskLeftTexts[1].text);
		Assert.Equal(Color.red, Missions.o_taskLeftTexts[1].color);
	}

	// both tasks of the last mission already done when loaded: no reward again, and mission 5 has none
	[Fact]
	public void PastTheLastMissionShowsNoMoreMissions()
	{
		// Both mission 4 tasks are loaded already at their goals, so the mission advances within 6
		// s without paying again.
		LoadAtMission(4, 500, 3);
		OpenShipSelect();
		Engine.Run(6f);
		Assert.Equal(5, PlayerPrefs.GetInt("Mission"));
		Assert.Equal("MISSION 5", Missions.o_title.text);
		Assert.Equal("No more missions for now.", Missions.o_taskTexts[1].text);
		Assert.Equal("", Missions.o_taskTexts[0].text);
		Assert.Equal(10, Collectibles.Instance.Gems);
		Assert.Equal(0, Collectibles.Instance.LevelCoins);

		// Another update at mission 5 does not move further.
		Missions.UpdateTasks();
		Engine.Run(4f);
		Assert.Equal(5, PlayerPrefs.GetInt("Mission"));
	}

	[Fact]
	public void TutorialRunNeverAdvancesMissions()
	{
		// Load(false) gives the tutorial run. Its coins neither complete the gold task, so gems
		// stay at 10, nor create a Task0 key.
		Load(false);
		StartRun();
		Assert.True(Tutorial.Instance.isTutorial);
		Collectibles.Instance.AddLevelCoins(100);
		Assert.Equal(10, Collectibles.Instance.Gems);
		Assert.False(PlayerPrefs.HasKey("Task0"));
	}
}
