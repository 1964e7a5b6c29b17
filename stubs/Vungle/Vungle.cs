// Stands in for Prime31's Vungle plug-in: VideoAdHandler's last choice of rewarded video.
// No ad network is reached: no ad is available unless a test says so.
using System;
using UnityEngine;

namespace Prime31
{
	public static class Vungle
	{
		// A shown ad was closed: seconds watched and the ad's length.
		public static event Action<double, double> onAdViewedEvent;

		private static bool b_started;
		private static bool b_adAvailable;
		private static double d_adLength;

		// Only tests call this: whether the network has an ad to play (default false), and its length in
		// seconds. It stays available after playing (the network fetches the next one).
		public static void SetAdAvailable( bool available, double lengthSeconds = 30 )
		{
			b_adAvailable = available;
			d_adLength = lengthSeconds;
		}

		// Only tests call this: not started, nothing available, every listener dropped (scripts destroyed by
		// Engine.Reset never unsubscribed).
		public static void Reset()
		{
			b_started = false;
			b_adAvailable = false;
			d_adLength = 0;
			onAdViewedEvent = null;
		}

		// Starts the service with the Android and iOS app ids (not checked here).
		public static void init( string androidAppId, string iosAppId )
		{
			b_started = true;
		}

		// Whether an ad can be played: after init, if the network has one.
		public static bool isAdvertAvailable()
		{
			return b_started && b_adAvailable;
		}

		// Plays an ad (incentivized or not, for the user, in the orientation: nothing is shown here, so these
		// change nothing): it is watched to the end and onAdViewedEvent reports that. Without an ad, nothing.
		public static void playAd( bool incentivized, string user, int orientation )
		{
			if( !isAdvertAvailable() )
			{
				Debug.Log( "Vungle -- no ad available" );
				return;
			}

			Debug.Log( "Vungle -- ad played" );
			if( onAdViewedEvent != null ) onAdViewedEvent( d_adLength, d_adLength );
		}
	}
}
