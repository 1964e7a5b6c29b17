/*
 * Drives the mission panel. Each mission's tasks are read from the word table into o_tasks,
 * in-game events advance their progress, and that progress is saved to and restored from
 * PlayerPrefs. UpdateTasks is the entry point: the first call runs Init, which loads saved data.
 * Once every task succeeds, Update slides the panels out, moves to the next mission, saves and
 * slides the new tasks in. MissionTask calls back through Instance to pay rewards, which shows a
 * reward banner driven by its own small state machine in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Prime31;

public class MissionHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; MissionTask objects call back through it to change the task count and grant
	/// rewards.
	/// </summary>
	internal static MissionHandler Instance;

	/// <summary>
	/// Indexed by task slot, in parallel with o_tasks. UpdateText assumes the other slot arrays are
	/// at least as long as o_taskTexts.
	/// </summary>
	public Text[] o_taskTexts, o_taskLeftTexts, o_rewardLabels, o_rewardTexts;
	public Text o_title;
	public GameObject[] go_goldIcons, go_gemIcons;

	public Transform[] tr_tasks;
	public CanvasGroup[] cg_taskGraphics;
	List<MissionTask> o_tasks;

	string s_prefKey;
	public int i_currentMission;
	int i_currentTaskCount;
	/// <summary>
	/// Setting it rebuilds o_tasks for that mission from the word table and refreshes the UI. The
	/// previous task list and its progress are discarded.
	/// </summary>
	public int CurrentMission
	{
		get{ return i_currentMission; }
		set{ 
			i_currentMission = value;
			GetMission( i_currentMission );
			UpdateText();
		}
	}
	public int CurrentTaskCount
	{
		get{ return i_currentTaskCount; }
		set{ i_currentTaskCount = value; }
	}
	/// <summary>
	/// Mission number divided by i_maxDifficultyLevel, so mission 56 gives 0.5. It is not clamped,
	/// so missions past the maximum give more than 1.
	/// </summary>
	public float DifficultyRate
	{
		get{ return (float) i_currentMission / (float) i_maxDifficultyLevel; }
	}
	/// <summary>
	/// UpdateTasks checks for completion only in Present, so progress reported during a transition
	/// cannot start a second one.
	/// </summary>
	MissionDisplayState en_state;
	float f_missionTransitionTimer;
	public AnimationCurve ac_transitionCurve = new AnimationCurve( 	new Keyframe(0f, 0f ), 
																	new Keyframe(1f, 1f ));

	public int i_maxDifficultyLevel = 112;
	
	bool b_wasInit = false;


	public GameObject go_ReadyModuleParent;
	public Transform tr_ReadyModule;
	public GameObject go_gemIcon_RM;
	public GameObject go_goldIcon_RM;
	public Text o_reward_RM;
	float f_timer_RM;
	RM_State en_state_RM;
	public AnimationCurve ac_RM_TransitionCurve = new AnimationCurve( 	new Keyframe(0f,0f), new Keyframe(1f, 1f));


	void Awake()
	{
		Instance = this;
		o_tasks = new List<MissionTask>();
	}

	void Start () 
	{
		en_state_RM = RM_State.Hidden;
		go_ReadyModuleParent.SetActive( false );
	}

	void Init()
	{
		// Set before Load, because Load calls UpdateTasks, which would otherwise call Init again.
		b_wasInit = true;
		// In the editor, a nonzero inspector value overrides saved progress. Otherwise saved data
		// is used, falling back to mission 1.
		if( i_currentMission != 0 && Application.isEditor)
		{
			CurrentMission = i_currentMission;
		}	
		else
		{
			if(!Load() )
			{
				CurrentMission = 1;
			}			
		}
		// A dismissal already under way is left to finish.
		if( en_state != MissionDisplayState.Dismiss )
		{
			en_state = MissionDisplayState.Present;
		}
	}

	void Update () 
	{
		switch( en_state )
		{
		case MissionDisplayState.Dismiss:
			// Unscaled time keeps the slide running while the game is paused. Subtracting 1 and
			// 1.5 from the timer staggers the panels, so task 1 moves half a second after task 0.
			tr_tasks[0].localPosition = new Vector3(Mathf.Lerp( 0, -1500, ac_transitionCurve.Evaluate(f_missionTransitionTimer - 1) ),0,0);
			tr_tasks[1].localPosition = new Vector3(Mathf.Lerp( 0, -1500, ac_transitionCurve.Evaluate(f_missionTransitionTimer - 1.5f) ),0,0);
			
			f_missionTransitionTimer += Time.unscaledDeltaTime;
			// At 2.5 seconds both panels are out. The mission is advanced and saved, the count is
			// zeroed, and the panels start coming back in.
			if( f_missionTransitionTimer >= (1.5f + 1) ) 
			{
				en_state = MissionDisplayState.Swap;
				CurrentMission++;
				GetMission( CurrentMission );
				Save();
				CurrentTaskCount = 0;
				UpdateText();
				PlaySound( MissionSound.MissionReady );
				f_missionTransitionTimer = 0;
				en_state = MissionDisplayState.Bringin;
			}
			break;
		case MissionDisplayState.Bringin:
			// Panels enter from x 1500 to 0, with task 1 again half a second behind. The entry
			// ends at 1.5 seconds.
			tr_tasks[0].localPosition = new Vector3(Mathf.Lerp( 1500, 0, ac_transitionCurve.Evaluate(f_missionTransitionTimer )),0,0);
			tr_tasks[1].localPosition = new Vector3(Mathf.Lerp( 1500, 0, ac_transitionCurve.Evaluate(f_missionTransitionTimer - 0.5f) ),0,0);
			f_missionTransitionTimer += Time.unscaledDeltaTime;
			if( f_missionTransitionTimer >= 1.5f )
			{
				en_state = MissionDisplayState.Present;
			}
			break;
		}
		
		// The reward banner rises from y -1050 to -700 in one second, holds for two and sinks back
		// in one, then is deactivated. TaskReady restarts it at Bringin with a zeroed timer.
		switch( en_state_RM )
		{
		case RM_State.Bringin:
			tr_ReadyModule.localPosition = new Vector3( 0, Mathf.Lerp( -1050f, -700f, ac_RM_TransitionCurve.Evaluate(f_timer_RM)),0);
			f_timer_RM += Time.unscaledDeltaTime;
			if( f_timer_RM >= 1 )
			{
				f_timer_RM = 0;
				en_state_RM = RM_State.Stay;
			}
			break;
		case RM_State.Stay:
			f_timer_RM += Time.unscaledDeltaTime;
			if( f_timer_RM >= 2 )
			{
				f_timer_RM = 0;
				en_state_RM = RM_State.Dismiss;
			}
			break;
		case RM_State.Dismiss:
			tr_ReadyModule.localPosition = new Vector3( 0, Mathf.Lerp( -700f, -1050f, ac_RM_TransitionCurve.Evaluate(f_timer_RM)),0);
			f_timer_RM += Time.unscaledDeltaTime;
			if( f_timer_RM >= 1 )
			{
				en_state_RM = RM_State.Hidden;
				go_ReadyModuleParent.SetActive( false );
			}
			break;
		}
	}

	void UpdateCurrentTaskCount()
	{
		// Recounts from scratch, replacing any increments that Add or Set made to
		// CurrentTaskCount.
		int ci_temp = 0;
		foreach( MissionTask _task in o_tasks )
		{
			if( _task.en_state == MissionTaskState.Succes )
			{
				ci_temp ++;
			}
		}
		CurrentTaskCount = ci_temp;
	}

	public void UpdateTasks()
	{
		if( !b_wasInit )
		{
			Init();
		}
		if( en_state == MissionDisplayState.Present )
		{
			UpdateText();
			// An empty task list never counts as complete, so having no more missions does not
			// start a Dismiss.
			if( AllTasksCompleted() )
			{
				f_missionTransitionTimer = 0;
				en_state = MissionDisplayState.Dismiss;
				Achievements.Instance.MissionCompleted( i_currentMission );
			}
		}		
	}

	public void AddIntStat( MissionTaskType aen_type, int ai_value )
	{
		// Stats are ignored entirely during the tutorial.
		if( Tutorial.Instance.isTutorial ) return;

		bool b_add = false;
		foreach( MissionTask _task in o_tasks )
		{
			// Failed tasks still receive values, so an Exactly task keeps counting past its goal.
			if( _task.en_state == MissionTaskState.InProgress || _task.en_state == MissionTaskState.Failed )
			{
				// Add returns true only when a Simple task has just reached its goal, and progress
				// is saved only in that case.
				if( _task.en_type == aen_type && _task.Add( ai_value ))
				{
					b_add = true;
				}
				_task.OnTaskChange( aen_type );
			}
		}
		if( b_add ) Save();

		// Any type whose name contains NearMiss also pops a flying score at the rocket and adds
		// one level coin, whether or not a task matched.
		if( aen_type.ToString().Contains("NearMiss") )
		{
			GameObject _flyingScore = Instantiate(GlobalParamsHolder.Instance.go_flyingScore_Gold, Rocket.Instance.RocketTransform.position ,Quaternion.identity);
			_flyingScore.GetComponent<FlyingScore>().o_text.text = "Near miss\n1";

			Collectibles.Instance.AddLevelCoins( 1 ); 
				
		}
	}

	public bool AllTasksCompleted()
	{
		if( o_tasks.Count > 0 )
		{
			foreach( MissionTask _task in o_tasks )
			{
				if( _task.en_state != MissionTaskState.Succes ) 
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gem price per mission number: in mission 5, unlocking a task costs 5 * 2 = 10 gems.
	/// </summary>
	public int i_taskUnlockPrice = 2;
	public void BtnUnlockTask_01()
	{
		// Returns early when the slot has no task or the task is already done.
		if( o_tasks.Count < 1 || o_tasks[0].en_state == MissionTaskState.Succes ) return;
		if( Collectibles.Instance.CanBuyFromGems( i_currentMission * i_taskUnlockPrice ) )
		{
			// GameMenu is given this object and the message name that Callback switches on.
			GameMenu.Instance.SetMessageCallback( gameObject, "UnlockTask_01");
			GameMenu.Instance.OpenOkCancelMessageText("Do you want to unlock this task for " + (i_currentMission * i_taskUnlockPrice)+ " gems?");
		}
		else
		{
			GameMenu.Instance.o_rewardMessageText.text = "Not enough gems! Unlock price is "+ (i_currentMission * i_taskUnlockPrice) + " gems.";
			GameMenu.Instance.ChangeOverlay( OverlayState.Reward );
			GameMenu.Instance.PlaySound( GameMenuSound.PopUp );
		}
	}
	public void BtnUnlockTask_02()
	{
		if( o_tasks.Count < 2 || o_tasks[1].en_state == MissionTaskState.Succes ) return;
		if( Collectibles.Instance.CanBuyFromGems( i_currentMission * i_taskUnlockPrice ) )
		{
			GameMenu.Instance.SetMessageCallback( gameObject, "UnlockTask_02");
			GameMenu.Instance.OpenOkCancelMessageText("Do you want to unlock this task for " + (i_currentMission * i_taskUnlockPrice)+ " gems?");
		}
		else
		{
			GameMenu.Instance.o_rewardMessageText.text = "Not enough gems! Unlock price is "+ (i_currentMission * i_taskUnlockPrice) + " gems.";
			GameMenu.Instance.ChangeOverlay( OverlayState.Reward );
			GameMenu.Instance.PlaySound( GameMenuSound.PopUp );
		}
	}

	/// <summary>
	/// Handles a confirmed unlock. Affordability is checked again before charging. Then Set with
	/// the goal marks the task done without granting its reward, and UpdateTasks may start the
	/// mission transition.
	/// </summary>
	void Callback( string as_message )
	{
		switch( as_message )
		{
		case "UnlockTask_01":
			if( Collectibles.Instance.CanBuyFromGems( i_currentMission * i_taskUnlockPrice ) )
			{
				Collectibles.Instance.BuyFromGems( i_currentMission * i_taskUnlockPrice );
				o_tasks[0].Set( o_tasks[0].i_goal, false );
				Save();
				UpdateTasks();
			}
			break;
		case "UnlockTask_02":
			if( Collectibles.Instance.CanBuyFromGems( i_currentMission * i_taskUnlockPrice ) )
			{
				Collectibles.Instance.BuyFromGems( i_currentMission * i_taskUnlockPrice );
				o_tasks[1].Set( o_tasks[1].i_goal, false );
				Save();
				UpdateTasks();
			}
			break;
		}
	}

	public void GameEnd()
	{
		// Exactly and DoNot tasks succeed only here, at the end of a run. An Exactly task succeeds
		// when progress landed exactly on the goal, a DoNot task when progress stayed 0, and both
		// grant their reward. Tasks already complete when loaded are skipped.
		if( o_tasks.Count > 0 )
		{
			foreach( MissionTask _task in o_tasks )
			{
				if( _task.b_loadedReady )
				{}
				else if( _task.en_method == MissionTaskMethod.Exactly && _task.i_progress == _task.i_goal && _task.en_state != MissionTaskState.Succes )
				{
					_task.Set( _task.i_goal, true );
				}
				else if( _task.en_method == MissionTaskMethod.DoNot && _task.i_progress == 0 && _task.en_state != MissionTaskState.Succes )
				{
					_task.Set( _task.i_goal, true );
				}
			}
		}
		Save ();
	}

	public bool Load()
	{
		bool b_Loaded = false;
		
		// The Mission key holds the mission number, and Task0, Task1 and so on hold each task's
		// progress by index.
		s_prefKey = "Mission";
		if( PlayerPrefs.HasKey( s_prefKey ))
		{
			b_Loaded = true;
			// Setting CurrentMission rebuilds o_tasks first, so the loop below knows how many
			// tasks to read.
			CurrentMission = PlayerPrefs.GetInt (s_prefKey);
			
			for( int i = 0; i < o_tasks.Count; i ++ )
			{
				s_prefKey = "Task" + i;
				if( PlayerPrefs.HasKey( s_prefKey ))
				{
					// Progress is restored without paying rewards. Tasks restored as complete are
					// flagged so GameEnd leaves them alone.
					o_tasks[i].Set( PlayerPrefs.GetInt( s_prefKey ), false );
					if( o_tasks[i].en_state == MissionTaskState.Succes )
					{
						o_tasks[i].b_loadedReady = true;
					}
				}
			}
		}

		UpdateTasks ();

		return b_Loaded;
	}

	public void Save()
	{
		s_prefKey = "Mission";
		PlayerPrefs.SetInt (s_prefKey, CurrentMission);
		for( int i = 0; i < o_tasks.Count; i ++ )
		{
			s_prefKey = "Task" + i;
			// Per-run tasks, meaning types without Global in the name, are stored as 0 unless
			// complete, so their partial progress is not kept. Global tasks keep their progress.
			if( !o_tasks[i].b_reset )
			{
				PlayerPrefs.SetInt ( s_prefKey, o_tasks[i].i_progress );
			}
			else
			{
				if( o_tasks[i].en_state == MissionTaskState.Succes )
				{
					PlayerPrefs.SetInt ( s_prefKey, o_tasks[i].i_progress );
				}
				else
				{
					PlayerPrefs.SetInt ( s_prefKey, 0 );
				}
			}
		}		
	}

	/// <summary>
	/// Loads the tasks of the given mission
	/// </summary>


	public void GetMission( int ai_mission )
	{
		o_tasks.Clear();

		string s_taskNr, s_name, s_goal, s_reward, s_type;
		bool b_name = true, b_type = true, b_goal = true, b_reward = true;

		int ci_taskCount = 0;
		while( true )
		{
			ci_taskCount ++;
			// Keys are zero-padded to three digits: mission 5, task 1 gives mission.005.task.001.
			// followed by name, type, goal or reward.
			s_taskNr = string.Format("mission.{0:D3}.task.{1:D3}.", ai_mission, ci_taskCount);

			s_reward = s_goal = s_type = s_name = string.Empty;

			try
			{
				s_name = Global.o_missionary.TryGetWord (s_taskNr +"name");
			}
			catch( WordNotFoundException o_e )
			{
				// The exception message is kept only for the log below.
				s_name = o_e.Message;
				b_name = false;
			}
			catch
			{
				b_name = false;
			}

			try
			{
				s_type = Global.o_missionary.TryGetWord (s_taskNr +"type");
			}
			catch( WordNotFoundException o_e )
			{
				s_type = o_e.Message;
				b_type = false;
			}
			catch
			{
				b_type = false;
			}

			try
			{
				s_goal = Global.o_missionary.TryGetWord (s_taskNr +"goal");
			}
			catch
			{
				b_goal = false;
			}

			try
			{
				s_reward = Global.o_missionary.TryGetWord (s_taskNr +"reward");
			}
			catch
			{
				b_reward = false;
			}

			// Tasks are read in order until one lacks a field. A task with none of the four fields
			// ends the list quietly, and a partial one is logged and also ends it.
			if( b_name && b_type && b_goal && b_reward )
			{
				o_tasks.Add( new MissionTask ( s_name, s_type, s_goal, s_reward ));
			}
			else
			{
				if( b_name || b_type || b_goal || b_reward )
				{
					Debug.Log( string.Format( "Mission({0:D3}) task({1:D3}) is invalid.\nName: '{2}'\nType: '{3}'\nGoal: '{4}'\nReward: '{5}'", ai_mission, ci_taskCount, s_name, s_type, s_goal, s_reward ));
				}
				break;
			}
		}
	}

	public void UpdateText()
	{
		o_title.text = "MISSION " + CurrentMission;
		for( int i = 0; i < o_taskTexts.Length; i ++ )
		{
			if( o_tasks.Count > i )
			{
				// Completed tasks are dimmed to half alpha and show no remaining count.
				if( o_tasks[i].en_state == MissionTaskState.Succes )
				{
					cg_taskGraphics[i].alpha = 0.5f;
					o_taskTexts[i].text = o_tasks[i].s_name;
					o_taskLeftTexts[i].text = string.Empty; 
					o_taskLeftTexts[i].color = Color.white;
					o_rewardTexts[i].text = Global.BigNumber( o_tasks[i].i_reward );
					// Rewards up to 10 are shown as gems and larger ones as gold. TaskReady pays
					// them using the same threshold.
					if( o_tasks[i].i_reward <= 10 )
					{
						go_gemIcons[i].SetActive( true );
						go_goldIcons[i].SetActive( false );
					}
					else
					{
						go_gemIcons[i].SetActive( false );
						go_goldIcons[i].SetActive( true );
					}
				}
				else if( o_tasks[i].en_state == MissionTaskState.Failed )
				{
					cg_taskGraphics[i].alpha = 1;
					o_taskTexts[i].text = o_tasks[i].s_name;
					// The failed text is formatted with the current progress and shown in red.
					o_taskLeftTexts[i].text = string.Format(o_tasks[i].s_failed, o_tasks[i].i_progress) ;
					o_taskLeftTexts[i].color = Color.red;
					o_rewardTexts[i].text = Global.BigNumber( o_tasks[i].i_reward );
					if( o_tasks[i].i_reward <= 10 )
					{
						go_gemIcons[i].SetActive( true );
						go_goldIcons[i].SetActive( false );
					}
					else
					{
						go_gemIcons[i].SetActive( false );
						go_goldIcons[i].SetActive( true );
					}
				}
				else
				{
					cg_taskGraphics[i].alpha = 1;
					o_taskTexts[i].text = o_tasks[i].s_name;
					if( o_tasks[i].en_method == MissionTaskMethod.DoNot )
					{
						o_taskLeftTexts[i].text = string.Empty;
					}
					else
					{
						// Shows what remains: goal 10 with progress 7 formats s_left with 3.
						o_taskLeftTexts[i].text = string.Format( o_tasks[i].s_left, o_tasks[i].i_goal - o_tasks[i].i_progress );
					}
					o_taskLeftTexts[i].color = Color.white;

					o_rewardTexts[i].text = Global.BigNumber( o_tasks[i].i_reward );
					if( o_tasks[i].i_reward <= 10 )
					{
						go_gemIcons[i].SetActive( true );
						go_goldIcons[i].SetActive( false );
					}
					else
					{
						go_gemIcons[i].SetActive( false );
						go_goldIcons[i].SetActive( true );
					}
				}
			}
			else
			{
				// Slots beyond the task count are faded and cleared.
				cg_taskGraphics[i].alpha = 0.33f;
				o_taskTexts[i].text = string.Empty;
				o_taskLeftTexts[i].text = string.Empty;
				o_rewardTexts[i].text = string.Empty;
				go_goldIcons[i].SetActive( false );
				go_gemIcons[i].SetActive( false );
			}
		}

		if( o_tasks.Count == 0 )
		{
			// With no tasks, slot 1 shows the no-more-missions word, so o_taskTexts needs at least
			// two entries.
			o_taskTexts[1].text = Global.o_missionary.TryGetWord("noMoreMission");
		}

		UpdateCurrentTaskCount();
	}

	public void Reset_()
	{
		foreach( MissionTask _task in o_tasks )
		{
			// Only unfinished per-run tasks restart, including failed ones. Global tasks and
			// completed ones are untouched.
			if( _task.b_reset && _task.en_state != MissionTaskState.Succes )
			{
				_task.i_progress = 0;
				_task.en_state = MissionTaskState.InProgress;
			}
		}
		UpdateCurrentTaskCount();
	}

	public void TaskReady( int ai_reward)
	{
		o_reward_RM.text = "+" + Global.BigNumber( ai_reward );
		// Same threshold as UpdateText: up to 10 is paid as level gems, above that as level coins.
		if( ai_reward <= 10 )
		{
			go_gemIcon_RM.SetActive( true );
			go_goldIcon_RM.SetActive( false );
			Collectibles.Instance.AddLevelGems( ai_reward );
		}
		else
		{
			go_gemIcon_RM.SetActive( false );
			go_goldIcon_RM.SetActive( true );
			Collectibles.Instance.AddLevelCoins( ai_reward );
		}
		// The banner animates only in game or on the game-end screen, but the reward is paid
		// either way.
		if( GameMenu.Instance.CurrentMenuState == MainMenuState.Ingame
			|| GameMenu.Instance.CurrentMenuState == MainMenuState.GameEnd)
		{
			go_ReadyModuleParent.SetActive( true );
			f_timer_RM = 0;
			en_state_RM = RM_State.Bringin;
		}
		if( InputHandler.Instance.InputState == InputStates.ControlRocket )
		{
			GameMenu.Instance.MissionTaskReady();
		}
		if( !Global.b_gamePaused )
		{
			Instance.PlaySound(MissionSound.TaskReady);
		}

	}

	public AudioSource[] as_sounds;
	public void PlaySound( MissionSound en_sound )
	{
		if( !Global.b_soundEnabled )
		{
			return;
		}
		// The enum's integer value indexes as_sounds, so the array order must follow MissionSound.
		as_sounds[(int) en_sound].Play();
	}
}

/// <summary>
/// Holds one task's definition and progress, built from the four word-table strings.
/// </summary>
[System.Serializable]
public class MissionTask
{ 
	public string s_name;
	public string s_left;
	public string s_failed;
	public MissionTaskType en_type;
	public MissionTaskState en_state;
	public int i_goal;
	public int i_progress;
	public int i_reward;

	public bool b_reset;
	public bool b_loadedReady;

	public MissionTaskMethod en_method;

	public MissionTask(string as_name, string as_type, string as_goal, string as_reward)
	{
		try
		{
			// Parsed case-insensitively. An unknown type leaves the task as None, with the
			// exception text as its name and the remaining fields at their defaults.
			en_type = (MissionTaskType)System.Enum.Parse( typeof(MissionTaskType), as_type, true);
		}
		catch( System.Exception o_e )
		{
			s_name = o_e.Message;
			en_type = MissionTaskType.None;
		}

		if( en_type != MissionTaskType.None )
		{
			// The method is chosen from the enum name, so a type such as one containing Exactly
			// becomes an Exactly task.
			if( en_type.ToString().Contains( "Exactly" ) )
			{
				en_method = MissionTaskMethod.Exactly;
			}
			else if(en_type.ToString().Contains( "DoNot" ) )
			{
				en_method = MissionTaskMethod.DoNot;
			}
			else
			{
				en_method = MissionTaskMethod.Simple;
			}

			// int.Parse throws on a goal or reward that is not a whole number.
			i_goal = int.Parse( as_goal );
			i_progress = 0;
			i_reward = int.Parse( as_reward );

			// The name is split on '|' into the title, the "left" text and the failed text; except
			// for DoNot tasks, all three parts are required, and a DoNot name without '|' has an empty "left" text.
			string[] us_divided = as_name.Split("|"[0]);
			if ( us_divided.Length > 1)
			{
				// Lets the left text use {1} for the remaining count, since UpdateText formats it
				// with a single argument.
				us_divided[1] = us_divided[1].Replace("{1}", "{0}");
			}

			if( en_method == MissionTaskMethod.DoNot )
			{
				s_name = us_divided[0];
				s_failed = "failed";
			}
			else
			{
				// The title receives the raw goal string: 'Collect {0} coins' with goal 50 becomes
				// 'Collect 50 coins'.
				s_name = string.Format(us_divided[0], as_goal);
				s_failed = us_divided[2];
			}
				
			s_left = us_divided.Length > 1 ? us_divided[1] : string.Empty;

			en_state = MissionTaskState.InProgress;
			// Types without Global in the name are per-run: Save and Reset_ zero their unfinished
			// progress.
			b_reset = !en_type.ToString().Contains( "Global" );
			b_loadedReady = false;

		}
	}

	public bool Add( int ai_value )
	{
		if( en_method == MissionTaskMethod.Simple )
		{
			// Simple progress is clamped at the goal: goal 10, progress 8, adding 5 gives 10 and
			// completes with its reward.
			i_progress = Mathf.Min( i_progress + ai_value, i_goal );
			if( i_progress == i_goal )
			{
				en_state = MissionTaskState.Succes;
				MissionHandler.Instance.CurrentTaskCount ++;
				MissionHandler.Instance.TaskReady(i_reward);
				return true;
			}
		}
		else if( en_method == MissionTaskMethod.Exactly )
		{
			// Exactly tasks only fail here. Reaching the goal exactly succeeds later, in GameEnd.
			i_progress = i_progress + ai_value;
			if( i_progress > i_goal )
			{
				en_state = MissionTaskState.Failed;
				return false;
			}
		}
		else if( en_method == MissionTaskMethod.DoNot )
		{
			// Any event fails a DoNot task, and the nonzero progress keeps GameEnd's zero check
			// from passing.
			i_progress = 10;
			en_state = MissionTaskState.Failed;
			return false;
		}

		return false;
	}

	public void Set( int ai_value, bool ab_giveReward)
	{
		// Clamped like Add. Reaching the goal marks success and raises the count, and the reward
		// is paid only when asked for.
		i_progress = Mathf.Min(ai_value, i_goal );
		if ( i_progress == i_goal )
		{
			en_state = MissionTaskState.Succes;
			MissionHandler.Instance.CurrentTaskCount ++;
			if(ab_giveReward)
			{
				MissionHandler.Instance.TaskReady( i_reward );
			}
		}
	}

	public void OnTaskChange( MissionTaskType aen_task )
	{

	}
}
