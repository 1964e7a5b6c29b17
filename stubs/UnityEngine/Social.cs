// Stands in for Unity's Social API (UnityEngine.Social): the platform's game services (sign-in, achievements,
// leaderboard). Nobody signs in unless a test allows it; reports and views need a signed-in player.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	// The player on this device.
	public interface ILocalUser
	{
		// Whether the player is signed in to the game services.
		bool authenticated { get; }
		// Asks the player to sign in; callback(true) once signed in, callback(false) if not.
		void Authenticate( Action<bool> callback );
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate( Action<bool> callback )
			{
				if( SignInAllowed ) authenticated = true;
				if( callback != null ) callback( authenticated );
			}
		}

		private static readonly LocalUser o_localUser = new LocalUser();
		private static readonly List<(string achievementID, double progress)> l_progressReports = new List<(string achievementID, double progress)>();
		private static readonly List<(long score, string board)> l_scoreReports = new List<(long score, string board)>();

		// Only tests set this: whether the player signs in when asked (Authenticate). Default false.
		public static bool SignInAllowed;

		// For tests to read: achievement progress reported while signed in, in order.
		public static IReadOnlyList<(string achievementID, double progress)> ProgressReports { get { return l_progressReports.AsReadOnly(); } }
		// For tests to read: scores reported while signed in, in order.
		public static IReadOnlyList<(long score, string board)> ScoreReports { get { return l_scoreReports.AsReadOnly(); } }
		// For tests to read: whether the achievements view was shown.
		public static bool AchievementsUIShown { get; private set; }
		// For tests to read: whether the leaderboard view was shown.
		public static bool LeaderboardUIShown { get; private set; }

		// Only tests call this: signed out, sign-in not allowed, no reports, no view shown.
		public static void Reset()
		{
			SignInAllowed = false;
			o_localUser.authenticated = false;
			l_progressReports.Clear();
			l_scoreReports.Clear();
			AchievementsUIShown = false;
			LeaderboardUIShown = false;
		}

		// The player on this device.
		public static ILocalUser localUser
		{
			get { return o_localUser; }
		}

		// Reports progress (0-100) on an achievement: kept and callback(true) when signed in, else callback(false).
		public static void ReportProgress( string achievementID, double progress, Action<bool> callback )
		{
			bool ok = o_localUser.authenticated;
			if( ok ) l_progressReports.Add( (achievementID, progress) );
			else Debug.Log( "Social -- progress not reported, nobody is signed in: " + achievementID );

			if( callback != null ) callback( ok );
		}

		// Reports a score to a leaderboard: kept and callback(true) when signed in, else callback(false).
		public static void ReportScore( long score, string board, Action<bool> callback )
		{
			bool ok = o_localUser.authenticated;
			if( ok ) l_scoreReports.Add( (score, board) );
			else Debug.Log( "Social -- score not reported, nobody is signed in: " + board );

			if( callback != null ) callback( ok );
		}

		// Shows the achievements view (only to a signed-in player).
		public static void ShowAchievementsUI()
		{
			if( o_localUser.authenticated ) AchievementsUIShown = true;
			else Debug.Log( "Social -- achievements not shown, nobody is signed in" );
		}

		// Shows the leaderboard view (only to a signed-in player).
		public static void ShowLeaderboardUI()
		{
			if( o_localUser.authenticated ) LeaderboardUIShown = true;
			else Debug.Log( "Social -- leaderboard not shown, nobody is signed in" );
		}
	}
}
