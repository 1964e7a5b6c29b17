// Stands in for Prime31's Etcetera plug-in (Android): the local notifications Notifications.cs schedules.
// The reminders are kept as the device would keep them; none is ever shown here.
using System.Collections.Generic;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		// A scheduled reminder, as given to scheduleNotification.
		public class Notification
		{
			public readonly long secondsFromNow;

			internal Notification( long secondsFromNow )
			{
				this.secondsFromNow = secondsFromNow;
			}
		}

		private static readonly List<Notification> l_scheduled = new List<Notification>();

		// For tests to read: the reminders scheduled and not cancelled, in the order they were scheduled.
		public static IReadOnlyList<Notification> scheduledNotifications
		{
			get { return l_scheduled.AsReadOnly(); }
		}

		// Only tests call this: forgets every scheduled reminder.
		public static void Reset()
		{
			l_scheduled.Clear();
		}

		// Cancels every scheduled reminder.
		public static void cancelAllNotifications()
		{
			l_scheduled.Clear();
		}

		// Schedules a reminder secondsFromNow seconds from now.
		public static void scheduleNotification( long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode )
		{
			l_scheduled.Add( new Notification( secondsFromNow ) );
		}
	}
}
