// Stand-in for the device's local notification service: scheduled notifications are kept by id
// (scheduling an id again replaces it, cancelling an id removes it) instead of reaching the device.
using System.Collections.Generic;

public class LocalNotificationManager
{
	public class Notification
	{
		public string title;
		public string message;
		public int seconds;
	}

	public static readonly LocalNotificationManager Instance = new LocalNotificationManager();

	public readonly Dictionary<int, Notification> Scheduled = new Dictionary<int, Notification>();

	public void ScheduleLocalNotification(string title, string message, int seconds, int id)
	{
		Scheduled[id] = new Notification { title = title, message = message, seconds = seconds };
	}

	public void CancelAllLocalNotifications(int id)
	{
		Scheduled.Remove(id);
	}
}
