// One short test for each job of the game (../shared/DESIGN.md, "The jobs"), through the
// example's levels and the player's commands.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void RemindersAreWeekly()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            DateTime launch = DateTime.Now;
            DayOfWeek[] days = { DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Wednesday };
            Assert.Equal(4, NotificationsAndroid.scheduled.Count);
            for (int id = 0; id < days.Length; id++)
            {
                NotificationsAndroid.Notification reminder = NotificationsAndroid.scheduled[id];
                Assert.Equal(days[id], reminder.fireDate.DayOfWeek);
                Assert.Equal(17, reminder.fireDate.Hour);
                Assert.InRange((reminder.fireDate - launch).TotalHours, 4, 7 * 24 + 4);
                Assert.Equal(7 * 24 * 3600 * 1000L, reminder.repeatIntervalMs);
            }
            Play.NoErrors();
        });
    }
}
