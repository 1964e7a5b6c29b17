using UnityEngine;

/// <summary>
/// Keeps the missions completed and the geckos saved, and reports the achievements they reach to
/// the game services through Social once the player is signed in.
/// </summary>
public class Achievements : MonoBehaviour
{
	internal static Achievements Instance;

	/// <summary>
	/// Achievement ids and the count each needs; s_missionIDs[i] is reached at i_missionGoals[i]
	/// missions completed, s_geckoIDs[i] at i_geckoGoals[i] geckos saved.
	/// </summary>
	public string[] s_missionIDs = { "YOUR_MISSION_ACHIEVEMENT_ID_1", "YOUR_MISSION_ACHIEVEMENT_ID_2", "YOUR_MISSION_ACHIEVEMENT_ID_3" };
	public int[] i_missionGoals = { 1, 2, 4 };
	public string[] s_geckoIDs = { "YOUR_GECKO_ACHIEVEMENT_ID_1", "YOUR_GECKO_ACHIEVEMENT_ID_2", "YOUR_GECKO_ACHIEVEMENT_ID_3" };
	public int[] i_geckoGoals = { 1, 10, 50 };

	private string key;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Missions run in order, so the highest one completed is the count; reported at once.
	/// </summary>
	public void MissionCompleted(int ai_mission)
	{
		key = "MissionsCompleted";
		PlayerPrefs.SetInt(key, Mathf.Max(PlayerPrefs.GetInt(key), ai_mission));
		SyncAchievements();
	}

	public void GeckoSaved(int ai_count)
	{
		key = "GeckosSaved";
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + ai_count);
	}

	/// <summary>
	/// Reports every reached achievement; does nothing while signed out.
	/// </summary>
	public void SyncAchievements()
	{
		if (!Social.localUser.authenticated)
			return;

		Report(s_missionIDs, i_missionGoals, PlayerPrefs.GetInt("MissionsCompleted"));
		Report(s_geckoIDs, i_geckoGoals, PlayerPrefs.GetInt("GeckosSaved"));
	}

	void Report(string[] as_ids, int[] ai_goals, int ai_value)
	{
		for (int i = 0; i < as_ids.Length; i++)
		{
			if (ai_value >= ai_goals[i])
			{
				string s_id = as_ids[i];
				Social.ReportProgress(s_id, 100.0, (bool ab_success) => {
					Debug.Log("Achievement " + s_id + " reported: " + ab_success);
				});
			}
		}
	}
}
