// Stands in for Prime31's Chartboost plug-in: VideoAdHandler's rewarded videos.
// No ad network is reached: caching fails unless a test says the network has a video.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class Chartboost
	{
		// A video was cached for the location.
		public static event Action<string> didCacheRewardedVideoEvent;
		// No video could be cached or shown for the location: the location and the error.
		public static event Action<string, string> didFailToLoadRewardedVideoEvent;
		// A shown video was closed: the location and why.
		public static event Action<string, string> didFinishRewardedVideoEvent;
		// A shown video was watched to the end: the reward set for it.
		public static event Action<int> didCompleteRewardedVideoEvent;

		private static bool b_started;
		private static bool b_videoAvailable;
		private static int i_reward;
		private static readonly HashSet<string> hs_cached = new HashSet<string>();

		// Only tests call this: whether the network has a rewarded video to give (default false), and the
		// reward it reports when one is watched to the end.
		public static void SetVideoAvailable( bool available, int reward = 0 )
		{
			b_videoAvailable = available;
			i_reward = reward;
		}

		// Only tests call this: not started, nothing cached or available, every listener dropped (scripts
		// destroyed by Engine.Reset never unsubscribed).
		public static void Reset()
		{
			b_started = false;
			b_videoAvailable = false;
			i_reward = 0;
			hs_cached.Clear();
			didCacheRewardedVideoEvent = null;
			didFailToLoadRewardedVideoEvent = null;
			didFinishRewardedVideoEvent = null;
			didCompleteRewardedVideoEvent = null;
		}

		// Starts the service with the Android and iOS app ids and signatures (not checked here); the flag
		// the game passes (false) changes nothing here.
		public static void init( string androidAppId, string androidAppSignature, string iosAppId, string iosAppSignature, bool flag )
		{
			b_started = true;
		}

		// Fetches a video for the location: didCacheRewardedVideoEvent if the network has one, else
		// didFailToLoadRewardedVideoEvent.
		public static void cacheRewardedVideo( string location )
		{
			if( !b_started ) RaiseFailToLoad( location, "Chartboost is not initialized" );
			else if( !b_videoAvailable ) RaiseFailToLoad( location, "No ad available" );
			else
			{
				hs_cached.Add( Key( location ) );
				if( didCacheRewardedVideoEvent != null ) didCacheRewardedVideoEvent( location );
			}
		}

		// Whether a video is cached for the location.
		public static bool hasCachedRewardedVideo( string location )
		{
			return hs_cached.Contains( Key( location ) );
		}

		// Shows the cached video (used up): it is watched to the end, so didCompleteRewardedVideoEvent, then
		// didFinishRewardedVideoEvent when it closes. Without one, didFailToLoadRewardedVideoEvent.
		public static void showRewardedVideo( string location )
		{
			if( !hs_cached.Remove( Key( location ) ) )
			{
				RaiseFailToLoad( location, "No cached video" );
				return;
			}

			Debug.Log( "Chartboost -- rewarded video shown at \"" + Key( location ) + "\"" );
			if( didCompleteRewardedVideoEvent != null ) didCompleteRewardedVideoEvent( i_reward );
			if( didFinishRewardedVideoEvent != null ) didFinishRewardedVideoEvent( location, "closed" );
		}

		private static void RaiseFailToLoad( string location, string error )
		{
			if( didFailToLoadRewardedVideoEvent != null ) didFailToLoadRewardedVideoEvent( location, error );
		}

		private static string Key( string location )
		{
			return location ?? string.Empty;
		}
	}
}
