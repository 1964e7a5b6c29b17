using UnityEngine;

/// <summary>
/// Leaderboard and achievements views, and the helmet record on the leaderboard, through Social.
/// Nothing is shown or sent while signed out; opening a view asks to sign in first.
/// </summary>
public class GamerDataHandler : MonoBehaviour
{
	internal static GamerDataHandler Instance;

	public string s_leaderboardID = "YOUR_LEADERBOARD_ID";

	void Awake()
	{
		Instance = this;
	}

	public void OpenGamecenter()
	{
		ShowSignedIn(Social.ShowLeaderboardUI);
	}

	public void OpenAchievements()
	{
		ShowSignedIn(Social.ShowAchievementsUI);
	}

	/// <summary>
	/// Opens the view at once while signed in, else after a successful sign-in.
	/// </summary>
	void ShowSignedIn(System.Action a_show)
	{
		if (Social.localUser.authenticated)
		{
			a_show();
			return;
		}
		Social.localUser.Authenticate((bool ab_success) => {
			if (ab_success)
				a_show();
		});
	}

	/// <summary>
	/// Submits the helmet record that GameEnd_Screen keeps in "Highscore_helmet".
	/// </summary>
	public void SendLeaderBoardData()
	{
		if (!Social.localUser.authenticated)
			return;

		Social.ReportScore(PlayerPrefs.GetInt("Highscore_helmet"), s_leaderboardID, (bool ab_success) => {
			Debug.Log("Leaderboard score reported: " + ab_success);
		});
	}
}
