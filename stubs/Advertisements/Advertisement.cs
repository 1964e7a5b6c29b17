// Stands in for Unity Ads (UnityEngine.Advertisements): VideoAdHandler's rewarded videos.
// No ad network is reached: no placement is ready unless a test makes it ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	// How a shown ad ended.
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	// What Show does when the ad ends.
	public class ShowOptions
	{
		// Told how the ad ended.
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool b_initialized;
		// Ready placements and how their ad will end when shown.
		private static readonly Dictionary<string, ShowResult> d_ready = new Dictionary<string, ShowResult>();

		// Only tests call this: makes the placement ("" or null is the default placement) ready or not;
		// a shown ad ends with result. It stays ready after showing (the network fetches the next one).
		public static void SetReady( string placementId, bool ready, ShowResult result = ShowResult.Finished )
		{
			if( ready ) d_ready[Key( placementId )] = result;
			else d_ready.Remove( Key( placementId ) );
		}

		// Only tests call this: not initialized, nothing ready.
		public static void Reset()
		{
			b_initialized = false;
			d_ready.Clear();
		}

		// Starts the service for the game id (not checked here).
		public static void Initialize( string gameId, bool testMode )
		{
			b_initialized = true;
		}

		// Whether an ad can be shown for the placement ("" or null: the default one): after Initialize, if ready.
		public static bool IsReady( string placementId )
		{
			return b_initialized && d_ready.ContainsKey( Key( placementId ) );
		}

		// Shows the placement's ad and tells options.resultCallback how it ended (Failed if it was not ready).
		public static void Show( string placementId, ShowOptions options )
		{
			ShowResult result = IsReady( placementId ) ? d_ready[Key( placementId )] : ShowResult.Failed;
			Debug.Log( "Advertisement -- shown \"" + Key( placementId ) + "\": " + result );

			if( options != null && options.resultCallback != null ) options.resultCallback( result );
		}

		private static string Key( string placementId )
		{
			return placementId ?? string.Empty;
		}
	}
}
