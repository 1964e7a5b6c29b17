/*
 * Plays rewarded videos from Unity Ads, Chartboost or Vungle and pays the reward the caller chose
 * when a video completes. The object survives scene loads. Start initialises all three networks
 * and asks Chartboost to cache a video one second later, and the same request is repeated after
 * each later scene load. ShowRewardedVideo stores the reward type, then tries the networks in that
 * order; each network's completion path calls RewardPlayer, which reads the stored type.
 */
using UnityEngine;

using UnityEngine.Advertisements;
using Prime31;

public class VideoAdHandler : MonoBehaviour
{
	//Static instance of this class
	internal static VideoAdHandler Instance;

	public int i_simpleRewardValue = 250;
	/// <summary>
	/// Skips the recache on the first scene-load callback, since Start already schedules one.
	/// </summary>
	private bool b_firstLoad = true;

	private VideoAdRewardType en_type;

	private string s_unityAdGameID;

	private void Awake()
	{
		Instance = this;

		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		s_unityAdGameID = "YOUR_UNITY_ADS_GAME_ID";
		Advertisement.Initialize( s_unityAdGameID, false );

		Chartboost.init( "YOUR_CHARTBOOST_APP_ID_1", "YOUR_CHARTBOOST_APP_SIGNATURE_1", "YOUR_CHARTBOOST_APP_ID_2", "YOUR_CHARTBOOST_APP_SIGNATURE_2", false );

		Vungle.init( "YOUR_VUNGLE_APP_ID_1", "YOUR_VUNGLE_APP_ID_2" );

		Invoke("LoadChartboostVideo", 1f );
	}

	private void OnEnable()
	{
		Chartboost.didCacheRewardedVideoEvent += didCacheRewardedVideoEvent;
		Chartboost.didFailToLoadRewardedVideoEvent += didFailToLoadRewardedVideoEvent;
		Chartboost.didFinishRewardedVideoEvent += didFinishRewardedVideoEvent;
		Chartboost.didCompleteRewardedVideoEvent += didCompleteRewardedVideoEvent;

		Vungle.onAdViewedEvent += onAdViewedEvent;
	}

	private void OnDisable()
	{
		Chartboost.didCacheRewardedVideoEvent -= didCacheRewardedVideoEvent;
		Chartboost.didFailToLoadRewardedVideoEvent -= didFailToLoadRewardedVideoEvent;
		Chartboost.didFinishRewardedVideoEvent -= didFinishRewardedVideoEvent;
		Chartboost.didCompleteRewardedVideoEvent -= didCompleteRewardedVideoEvent;

		Vungle.onAdViewedEvent -= onAdViewedEvent;
	}

	public void ShowRewardedVideo( VideoAdRewardType aen_type )
	{
		// Stored before showing because the reward is paid later, from whichever callback reports
		// completion. A new call before then changes which reward is paid.
		en_type = aen_type;

		// Tries Unity Ads first, then a cached Chartboost video, then Vungle. When none is ready
		// nothing plays and nothing is paid, and a Chartboost cache is requested one second later.
		if( Advertisement.IsReady( string.Empty ) )
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = AdCallbackhandler;
			Advertisement.Show( string.Empty, options );
		}

		else if( Chartboost.hasCachedRewardedVideo( string.Empty ) )
		{
			Chartboost.showRewardedVideo( string.Empty );
		}

		else if( Vungle.isAdvertAvailable() )
		{
			Vungle.playAd( false, string.Empty, 6 );
		}

		else
			Invoke("LoadChartboostVideo", 1f );
	}

	private void RewardPlayer()
	{
		// DoubleCoins needs GameEnd_Screen.Instance to exist. SimpleReward adds and saves
		// i_simpleRewardValue coins, 250 by default, and announces the amount.
		switch( en_type )
		{
			case VideoAdRewardType.DoubleCoins:
				GameEnd_Screen.Instance.DoubleGoldCount();
				break;

			case VideoAdRewardType.SimpleReward:
				Collectibles.Instance.AddCoins( i_simpleRewardValue );
				Collectibles.Instance.SaveCoins();

				GameMenu.Instance.o_rewardMessageText.text = "Here, take " + i_simpleRewardValue + " coins as a reward!";
				GameMenu.Instance.ChangeOverlay(OverlayState.Reward);
				GameMenu.Instance.PlaySound(GameMenuSound.PopUp);
				break;
		}
	}

	private void OnLevelWasLoaded( int ai_level )
	{
		if( b_firstLoad )
		{
			b_firstLoad = false;
			return;
		}

		Invoke("LoadChartboostVideo", 1f );
	}

    private void AdCallbackhandler( ShowResult result )
    {
        // Only Finished pays; skipped or failed results give nothing.
        switch ( result )
        {
            case ShowResult.Finished:
				RewardPlayer();
                break;
        }
    }


	private void LoadChartboostVideo()
	{
		Chartboost.cacheRewardedVideo( string.Empty );
	}


	void didCacheRewardedVideoEvent( string location )
	{
		Debug.Log( "didCacheRewardedVideoEvent: " + location );
	}


	void didFailToLoadRewardedVideoEvent( string location, string error )
	{
		Debug.Log( "didFailToLoadRewardedVideoEvent: " + location + ", error: " + error );
	}


	void didFinishRewardedVideoEvent( string location, string reason )
	{
		Debug.Log( "didFinishRewardedVideoEvent. Location: " + location + ", reason: " + reason );
	}


	/// <summary>
	/// Chartboost's own reward value is only logged; the reward actually paid comes from en_type.
	/// </summary>
	void didCompleteRewardedVideoEvent( int reward )
	{
		Debug.Log( "didCompleteRewardedVideoEvent. Reward: " + reward );

		RewardPlayer();
	}

	void onAdViewedEvent( double watched, double length )
    {
        Debug.Log( "onAdViewedEvent. watched: " + watched + ", length: " + length );

		// Only a video watched to its end pays.
		if( watched >= length ) RewardPlayer();
    }

}
