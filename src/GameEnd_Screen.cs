using UnityEngine;

public class GameEnd_Screen : MonoBehaviour
{
	// Static
	internal static GameEnd_Screen Instance;

	// Public properties
	public GameObject go_winGraphics; 
	public GameObject go_loseGraphics;
	public GameObject go_newRecordGrpahics;
	public ParticleSystem ps_record;
	public CountingNumber o_geckoRescued;
	public CountingNumber o_goldCollected;
	public CountingNumber o_gemCollected;
	public GameObject go_winGecko;
	public GameObject go_loseGecko;
	public RectTransform tr_doubleCoins;

	// Private variables
	private float f_doubleCoinsScale;
	
	// Sisak movements
	public RectTransform tr_winSisak;
	public RectTransform tr_loseSisak;
	private float f_winSisakTimer;
	private float f_winLoseTimer;
	private float f_winSisakSpeed;
	private float f_loseSisakSpeed;
	private Vector3 v_winSisakPos;
	private Vector3 v_loseSisakPos;
	private bool b_moveWinSisak;
	private bool b_moveLoseSisak;

	// Text pulsating
	public RectTransform[] tr_tryAgain;
	private float f_timer;
	private int i_counter;

	// Pieces
	public GameObject go_pieces;

	// Core prefs
	private string key;
	private int i_gamesPlayed;

	/************************************
	 * PUBLIC METHODS
	 * **********************************/
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		// Set singelton
		Instance = this;
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// Count games played
		key = "GamesPlayed";
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, 0);
		}
		// The counter is incremented and saved on every enable; PlayAd resets it once it reaches
		// 10.
		i_gamesPlayed = PlayerPrefs.GetInt(key) + 1;
		PlayerPrefs.SetInt(key, i_gamesPlayed);

		// Destroy Rocket object
		if(Rocket.Instance != null)
			Destroy(Rocket.Instance.gameObject);
		Rocket.Instance = null;

		// If no internet access unset the Double Coins button
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			FeatureHandler.Instance.go_doubleCoinsObjects.SetActive(false);
		}

		// Pulsating text startup
		i_counter = 0;
        f_timer = 0.25f;

		// Store gecko saved across session achievement
		key = "GeckosSavedLastSession";
		// Written on every enable, win or lose, so the stored value reflects only the most recent
		// end screen.
		PlayerPrefs.SetInt(key, Collectibles.Instance.CollectedHelmets);

		// Double coin animation
		f_doubleCoinsScale = 1f;
		// Pulse starts after one second; ScaleUpDoubleCoins grows 0.03 per tick past 1.2, then
		// hands over to ScaleDownDoubleCoins.
		InvokeRepeating("ScaleUpDoubleCoins", 1, 0.03f);

		// Initialize sisak movement
		if(Global.b_gameWon)
		{
			tr_winSisak.gameObject.SetActive(true);
			tr_loseSisak.gameObject.SetActive(true);
			// Win Sisak
			v_winSisakPos = tr_winSisak.localPosition;
			StartWinSisakAnim ();
			// Lose Sisak
			v_loseSisakPos = tr_loseSisak.localPosition;
			StartLoseSisakAnim ();

			// Save geckos collected for achievements
			Achievements.Instance.GeckoSaved(Collectibles.Instance.CollectedHelmets);
		}
		else
		{
			tr_winSisak.gameObject.SetActive(false);
			tr_loseSisak.gameObject.SetActive(false);
		}

		// Win and lose graphics
		go_winGraphics.SetActive(Global.b_gameWon);
		go_winGecko.SetActive(Global.b_gameWon);
		go_loseGraphics.SetActive(!Global.b_gameWon);
		go_loseGecko.SetActive(!Global.b_gameWon);
		go_pieces.SetActive(!Global.b_gameWon);

		// Play sound
		GameMenu.Instance.PlaySound(Global.b_gameWon ? GameMenuSound.Win : GameMenuSound.Lose);

		// Hide new record graphics until a record is confirmed
		go_newRecordGrpahics.SetActive(false);

		// Set numbers
		if(Global.b_gameWon)
		{
			// Gecko counting runs only on a win and after the gold and gem counters start at 0.7
			// seconds, so its bonus adds onto the level gold already counting.
			Invoke ("SetGeckoCount", 1.4f);
		}

		Invoke ("SetGoldCount", 0.7f);
		Invoke ("SetGemCount", 0.7f);
		// Runs after the gecko count so the record check sees the final helmet total on screen.
		Invoke ("Highscore", 1.8f);
		
		// Save new coin count
		Collectibles.Instance.Coins += Collectibles.Instance.LevelCoins;
        Collectibles.Instance.SaveCoins();
        Collectibles.Instance.SaveGems();

        // Sync data online once Highscore has saved this run's record
        Invoke("SyncPlayData", 2f);
	}

    /// <summary>
    /// Plays the advertisement.
    /// </summary>
    /// <returns><c>true</c>, if advertisement was played, <c>false</c> otherwise.</returns>
    public bool PlayAd()
    {
        // Count games played
        if (i_gamesPlayed >= 10)
        {
            // Reset game played counter
            i_gamesPlayed = 0;
            key = "GamesPlayed";
            PlayerPrefs.SetInt(key, i_gamesPlayed);

            // Show ad
            return true;
        }

        // Don't show ad
        return false;
    }

    /************************************
   * PRIVATE METHODS
   * **********************************/

    /// <summary>
    /// Syncs the data online.
    /// </summary>
    private void SyncPlayData()
    {
        // Store new achievements
        Achievements.Instance.SyncAchievements();

        // Store leaderboard data
        GamerDataHandler.Instance.SendLeaderBoardData();
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    private void SetGeckoCount()
	{
		//Gecko count
		o_geckoRescued.AddValue(Collectibles.Instance.CollectedHelmets);
		GameMenu.Instance.PlaySound(GameMenuSound.Counter);

		//Gold Bonus
		int gold = 0;
		// Triangular bonus: helmet n is worth n*100, so 3 helmets give 100+200+300 = 600 gold.
		for(int i = 0;i<Collectibles.Instance.CollectedHelmets;i++)
		{
			gold+=(i+1)*100;
		}

		// Gold count
		o_goldCollected.AddValue(gold);
		// Award cash for helmets
		Collectibles.Instance.LevelCoins += gold;// Award cash for helmets
		// Save new coin count
		Collectibles.Instance.Coins += gold;
        Collectibles.Instance.SaveCoins();
	}

	/// <summary>
	/// Sets the coin count.
	/// </summary>
	private void SetGoldCount()
	{
		// Count coins only if there are some coins to count
		if(Collectibles.Instance.LevelCoins > 0)
		{
			o_goldCollected.AddValue(Collectibles.Instance.LevelCoins);
			GameMenu.Instance.PlaySound(GameMenuSound.Counter);
		}
	}

	/// <summary>
	/// Doubles the gold count.
	/// </summary>
	public void DoubleGoldCount()
	{
		// Award 2x cash reward
		Collectibles.Instance.Coins += Collectibles.Instance.LevelCoins;
        Collectibles.Instance.SaveCoins();
		
		// Update UI
        o_goldCollected.AddValue(Collectibles.Instance.LevelCoins);

        Collectibles.Instance.AddGems(Collectibles.Instance.LevelGems);
		
		// Update UI	
        o_gemCollected.AddValue(Collectibles.Instance.LevelGems);
	}

	/// <summary>
	/// Sets the gem count.
	/// </summary>
	private void SetGemCount()
	{
        o_gemCollected.AddValue(Collectibles.Instance.LevelGems);
	}

	/// <summary>
	/// Sets the highscore.
	/// </summary>
	private void Highscore()
	{
		key = "Highscore_helmet";
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, 0);
		}
		// A record needs a win and at least one helmet, and must strictly beat the stored value;
		// ties do not count.
		if(PlayerPrefs.GetInt(key) < Collectibles.Instance.CollectedHelmets &&
           Collectibles.Instance.CollectedHelmets > 0 && Global.b_gameWon)
		{
			go_newRecordGrpahics.SetActive(true);
			PlayerPrefs.SetInt(key, Collectibles.Instance.CollectedHelmets);
			ps_record.Play();
			GameMenu.Instance.PlaySound(GameMenuSound.Highscore);
		}
	}

	/// <summary>
	/// Scales up the double coins button.
	/// </summary>
	void ScaleUpDoubleCoins()
	{
		f_doubleCoinsScale += 0.03f;
		tr_doubleCoins.localScale = Vector3.one*f_doubleCoinsScale;
		if(f_doubleCoinsScale > 1.2f)
		{
			CancelInvoke("ScaleUpDoubleCoins");
			InvokeRepeating("ScaleDownDoubleCoins", 0.03f, 0.03f);
		}
	}

	/// <summary>
	/// Scales down the double coins button.
	/// </summary>
	void ScaleDownDoubleCoins()
	{
		f_doubleCoinsScale -= 0.03f;
		tr_doubleCoins.localScale = Vector3.one*f_doubleCoinsScale;
		// Scale is snapped to exactly 1 because repeated float subtraction of 0.03 can stop
		// slightly below it.
		if(f_doubleCoinsScale <= 1f)
		{
			tr_doubleCoins.localScale = Vector3.one;
			CancelInvoke("ScaleDownDoubleCoins");
		}
	}

	/// <summary>
	/// Starts the sisak anim.
	/// </summary>
	void StartWinSisakAnim()
	{
		// 1500 places the sprite above the visible area; it falls until below -1500 and then
		// restarts with a new speed and delay.
		v_winSisakPos.y = 1500;
		tr_winSisak.localPosition = v_winSisakPos;

		// Set speed
		f_winSisakSpeed = UnityEngine.Random.Range (150f,300f);

		// The random 1-5 second delay staggers the two falling sprites so they do not drop in
		// step.
		Invoke ("MoveWinSisak", Random.Range (1f,5f));
	}
	
	/// <summary>
	/// Moves the sisak.
	/// </summary>
	void MoveWinSisak()
	{
		b_moveWinSisak = true;
	}

	/// <summary>
	/// Starts the sisak anim.
	/// </summary>
	void StartLoseSisakAnim()
	{
		v_loseSisakPos.y = 1500;
		tr_loseSisak.localPosition = v_loseSisakPos;
		
		// Set speed
		f_loseSisakSpeed = Random.Range (150f,300f);
		
		Invoke ("MoveLoseSisak", Random.Range (1f,5f));
	}

	/// <summary>
	/// Moves the sisak.
	/// </summary>
	void MoveLoseSisak()
	{
		b_moveLoseSisak = true;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		#region Sisak
		if(b_moveWinSisak)
		{
			v_winSisakPos.y -= (Time.deltaTime*f_winSisakSpeed);
			tr_winSisak.localPosition = v_winSisakPos;

			if(v_winSisakPos.y < -1500)
			{
				b_moveWinSisak = false;
				StartWinSisakAnim();
			}
		}

		if(b_moveLoseSisak)
		{
			v_loseSisakPos.y -= (Time.deltaTime*f_loseSisakSpeed);
			tr_loseSisak.localPosition = v_loseSisakPos;
			
			if(v_loseSisakPos.y < -1500)
			{	
				b_moveLoseSisak = false;
				StartLoseSisakAnim();
			}
		}
		#endregion

		#region Pulsating text
		f_timer-=Time.deltaTime;
		// Scale goes from 2 down to 1 over each 0.25 second window, then the next element in
		// tr_tryAgain pulses.
		tr_tryAgain[i_counter].localScale = Vector3.one*(1+4*f_timer);
		if(f_timer <= 0)
		{
			f_timer = .25f;
			i_counter++;
			// Wraps to the first element; an empty tr_tryAgain array would throw on the indexing
			// above.
			if(i_counter> tr_tryAgain.Length-1)
			{
				i_counter = 0;
			}
		}
		#endregion

	}
}
