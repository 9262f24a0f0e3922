/*
 * Schedules weekly repeating Android reminders. Set clears existing ones first, then creates one
 * for each of four weekdays at 17:00 with ids 0 to 3. Each weekday starts from its nearest date
 * and moves a week later when under four hours away.
 */
using UnityEngine;
using System;

public static class Notifications
{
	static readonly int targetHour = 17; //5PM
	static readonly string defaultTitle = "Don't let her drown.";
	static readonly string defaultMessage = "Back to the game & let her live!";

	static public void Init()
	{
		NotificationsAndroid.Init();
		NotificationsAndroid.ClearAll(true);
	}

	static public void Set()
	{
		Init();
		// Notify us Friday afternoon... to return the game. 
		CreateNotificationNextWeekday(DayOfWeek.Friday, targetHour, 0);
		// Then on Saturday
		CreateNotificationNextWeekday(DayOfWeek.Saturday, targetHour, 1);
		// Then on Sunday
		CreateNotificationNextWeekday(DayOfWeek.Sunday, targetHour, 2);
		// Then on Wednesday
		CreateNotificationNextWeekday(DayOfWeek.Wednesday, targetHour, 3);
	}

	static void CreateNotificationNextWeekday(DayOfWeek day, int hour, int id = 0)
	{
		DateTime fireDate = NearestDay(day, hour);
		// No point notifying if... we are within the day.
		if ((fireDate - DateTime.Now).TotalHours < 4)
		{
			// This also catches times already past: on Friday at 18:00, today's 17:00 is negative
			// hours away and moves to next Friday.
			fireDate = fireDate.AddDays(7);
		}
		CreateNotification(fireDate, defaultTitle, defaultMessage, id);
	}

	// -------------------------------------------------------------------------
	static void CreateNotification(DateTime date, string title, string message, int id = 0)
	{
		// 604800000 ms is seven days, so each notification repeats weekly.
		NotificationsAndroid.SetRepeatingNotification(
			                         id, date, 604800000L,
			                         "Cow in Water!!!", title, message);
	}

	static DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
	{
		DateTime now = DateTime.Now;
		// Adding 7 keeps the difference non-negative before the modulo, e.g. Wednesday(3) to
		// Friday(5) gives (5-3+7)%7 = 2; the same day gives 0.
		int offsetDays = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
		DateTime nextDay = now.AddDays(offsetDays);
		return new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, hour, 0, 0, 0, nextDay.Kind);
	}
}
