/*
 * Persists across scenes. On start it reschedules a single Android notification i_hours ahead with
 * a random text, then compares the stored UTC timestamp with now. It grants i_reward coins when at
 * least i_hours whole hours have passed, and finally stores the current time.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Notifications : MonoBehaviour {

	internal static Notifications Instance;
	public int i_hours;
	public int i_reward = 1000;
	public string[] s_texts;
	private string key;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad( gameObject );
	}
	
	void Start () {
		// Cancelling first leaves only the newly scheduled notification pending.
		Prime31.EtceteraAndroid.cancelAllNotifications();
		Prime31.EtceteraAndroid.scheduleNotification( i_hours * 60 * 60, "GeckoRescue", s_texts[UnityEngine.Random.Range (0, s_texts.Length )] , string.Empty, string.Empty, -1);

		key = "rewardTimer";
		// On the first launch the timestamp is now, so the elapsed interval is about zero and no
		// reward is given.
		if(!PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, DateTime.UtcNow.ToString("yyyyMMddHHmmsszzz"));

		DateTime start = DateTime.ParseExact(PlayerPrefs.GetString(key), "yyyyMMddHHmmsszzz", null, DateTimeStyles.AdjustToUniversal);
		DateTime current = DateTime.UtcNow;
		TimeSpan interval = current.Subtract (start);
		// Whole hours elapsed: 1 day 6 hours gives 24 + 6 = 30, which passes when i_hours is 24.
		if (interval.Days * 24 + interval.Hours >= i_hours)
		{
			Collectibles.Instance.AddCoins( i_reward );
			GameMenu.Instance.o_rewardMessageText.text = "Thanks for coming back! Here, take " + i_reward + " gold as a reward!";
			GameMenu.Instance.ChangeOverlay( OverlayState.Reward );
			GameMenu.Instance.PlaySound( GameMenuSound.PopUp );
		}

		key = "rewardTimer";
		PlayerPrefs.SetString( key , DateTime.UtcNow.ToString("yyyyMMddHHmmsszzz"));
	}
}
