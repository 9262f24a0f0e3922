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

    [Fact]
    public void ReleasingPausesWithACountdown()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8", "touch Cow", "move 0 2", "wait 1", "release");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("5 S.", UI.ui.pauseText.text);
            Play.Do("wait 2", "touch Cow");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(UI.ui.pausePopup.activeSelf);
            Play.Do("release", "wait 5.1");
            Assert.Equal("Player", GameController.GC.killedByStr);
            Play.NoErrors();
        });
    }

    [Fact]
    public void LaunchLoadsMainBehindTheLoadingScreenThenSignsIn()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("SessionsScore", 50);
            PlayerPrefs.SetInt("PreviousScore", 30);
            Play.Launch();
            Assert.Equal(0, PlayerPrefs.GetInt("SessionsScore"));
            Assert.Equal(0, PlayerPrefs.GetInt("PreviousScore"));
            Play.Do("wait 1.6");
            Assert.StartsWith("LOADING . . .", Play.Find("LoadingText").GetComponent<TextMesh>().text);
            Assert.False(Loader.loaded);
            Assert.False(GameServices.IsPlayerAuthenticated());
            Play.Do("wait 6.4");
            Assert.True(Loader.loaded);
            Assert.Equal(1, Application.loadedLevel);
            Assert.Null(GameObject.Find("LoadingWindow"));
            Assert.True(GameServices.IsPlayerAuthenticated());
            Play.NoErrors();
        });
    }

    [Fact]
    public void TheCowFollowsTheFingerAndTheDistanceRises()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("BestScore", 20);
            Play.StartRun();
            Play.Do("move 1 2", "wait 1");
            GameController gc = GameController.GC;
            Transform cow = Play.Find("Cow").transform;
            Assert.Equal(1f, cow.position.x, 3);
            Assert.Equal(2f, cow.position.y, 3);
            Assert.True(gc.startPoint.position.y < -4 && gc.speed > gc.startSpeed);
            Assert.Equal(2 * (2 - gc.startPoint.position.y), gc.distance, 1);
            Assert.Equal(0, SoundManager.instance.recordSound.timesPlayed);
            Play.Do("move 1 8", "wait 0.1");
            Assert.Equal(1, SoundManager.instance.recordSound.timesPlayed);
            string shown = EngineHost.ActiveObjects().Single(go => go.name.StartsWith("Distance") && go.name.Length == 9).GetComponent<TextMesh>().text;
            Assert.InRange(int.Parse(shown), (int)gc.distance - 1, (int)gc.distance);

            gc.godmode = true;
            gc.speed = 40;
            TrackMove track = Play.Find("TrackMove").GetComponent<TrackMove>();
            Play.Do("wait 1.5");
            Assert.NotEqual(0f, track.frontEdge[0].renderer.material.mainTextureOffset.y);
            Assert.Contains(gc.track, tile => tile.renderer.material.mainTexture == track.texture[1]);
            Assert.True(SoundManager.instance.distanceLineSound.timesPlayed >= 1);
            Assert.Equal("200", Play.Find("DistanceLineText").GetComponent<TextMesh>().text);
            Assert.True(gc.track.All(tile => tile.position.y > -10));
            Play.NoErrors();
        });
    }

    [Fact]
    public void TrapsFillTheColumnAboveAreRecycledBelowAndAnimate()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            TrapsManager traps = TrapsManager.TM;
            Assert.True(traps.actualWidth >= traps.trapsWidth);
            Assert.InRange(traps.waitingPoint.Cast<Transform>().Count(), 1, 29);

            GameController.GC.godmode = true;
            GameController.GC.speed = 20;
            Play.Do("wait 4");
            Assert.True(traps.actualWidth >= traps.trapsWidth);
            Assert.Contains(traps.waitingPoint.Cast<Transform>(), pooled => !pooled.gameObject.activeSelf);

            Transform[] kinds = new Transform[16];
            for (int kind = 0; kind < 16; kind++)
            {
                traps.CreateTrap(kind);
                kinds[kind] = traps.lastTrap;
            }
            string[] before = kinds.Select(Pose).ToArray();
            Play.Do("wait 3");
            for (int kind = 0; kind < 16; kind++)
            {
                Assert.True(before[kind] != Pose(kinds[kind]), "kind " + kind + " did not move");
            }
            Play.NoErrors();
        });
    }

    /// <summary>
    /// The local place, turn and size of every part of a trap, and its last animation trigger.
    /// </summary>
    static string Pose(Transform tr)
    {
        Animator animator = tr.GetComponent<Animator>();
        return tr.localPosition + " " + tr.localRotation.z + " " + tr.localScale + " " + (animator == null ? null : animator.lastTrigger) + "|" + string.Concat(tr.Cast<Transform>().Select(Pose));
    }

    [Fact]
    public void HittingATrapEndsTheRunAndSavesTheScores()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            Play.Do("move 0 3", "wait 1");
            GameController gc = GameController.GC;
            Vector3 trap = Play.TrapPart().transform.position;
            Play.Do("move " + trap.x + " " + trap.y, "wait 0.1");
            Assert.NotEqual(string.Empty, gc.killedByStr);
            string killer = gc.killedByStr;
            int distance = (int)gc.distance;
            Assert.False(gc.canMove);
            Assert.Equal(1, Play.Sent("gameplay_end", killer + "=" + killer + "_0_100"));
            Assert.Equal(1, SoundManager.instance.dieSound.timesPlayed);
            Play.Do("wait 1");
            Assert.True(Play.Find("Cow").transform.position.y < trap.y);
            Play.Do("wait 15");
            Assert.NotSame(gc, GameController.GC);
            Assert.Equal(distance, GameController.GC.bestScore);
            Assert.Equal(distance, GameController.GC.previousScore);
            Assert.Equal(distance, GameController.GC.sessionsScore);
            Assert.Equal(distance, GameController.GC.totalScore);
            Assert.Equal(1, GameController.GC.sessionsNum);
            Assert.Equal(distance.ToString(), Play.Find("NewRecordWindow(Clone)").GetComponent<MissionEndNewRecord>().score.text);
            Assert.Equal(distance, com.syrivex.and.gps.UnityPlugin.bestScores.Values.Single());
            Assert.True(UI.ui.UIStart.activeSelf);
            Play.NoErrors();
        });
    }

    [Fact]
    public void ScoreLinesAndDeathMarkersMoveWhenTheNextRunStarts()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("BestScore", 250);
            PlayerPrefs.SetInt("TotalScore", 150);
            PlayerPrefs.SetInt("SessionsNumber", 2);
            Play.StartRun();
            Assert.Equal(121f, Play.Find("RecordLine").transform.position.y, 1);
            Assert.Equal(33.5f, Play.Find("AverageLine").transform.position.y, 1);
            Play.Do("move 2 4");
            Play.EndRun();
            int distance = GameController.GC.sessionsScore;
            Play.Do("touch Cow");
            Assert.Equal(distance / 2f - 4, Play.Find("SessionLine").transform.position.y, 1);
            GameObject marker = Play.Find("DeathPoint(Clone)");
            Assert.Equal(2f, marker.transform.position.x, 1);
            Assert.Equal(distance / 2f - 4, marker.transform.position.y, 1);
            Assert.Same(GameController.GC.startPoint, marker.transform.parent);
            Play.NoErrors();
        });
    }

    [Fact]
    public void FiveSecondsAtTheLeftEdgeEarnLefty()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            Play.Do("move -5 0", "wait 5", "move 0 0", "wait 0.1");
            Assert.True(Achievements.ach.onTheEdgeL[0]);
            Assert.False(Achievements.ach.onTheEdgeL[1]);
            Assert.Equal(1, PlayerPrefs.GetInt("onTheEdgeL0"));
            Assert.True(com.syrivex.and.gps.UnityPlugin.achievements["ACHIEVEMENT_ID_LEFTY"].unlocked);
            int progress = Achievements.ach.progress;
            Assert.True(progress >= 1);
            Play.Do("release", "wait 8");
            Assert.Equal("Popup DontMove", EngineHost.ActiveObjects().Single(go => go.name.StartsWith("Popup ")).name);
            Play.Do("wait 2");
            Assert.Equal("Popup Lefty", EngineHost.ActiveObjects().Single(go => go.name.StartsWith("Popup ")).name);
            Assert.Equal(progress, Achievements.ach.progress);
            Play.NoErrors();
        });
    }

    [Fact]
    public void TheAchievementsWindowShowsTicksCountersAndStatistics()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("DieOn1", 1);
            PlayerPrefs.SetInt("Distance250", 10);
            PlayerPrefs.SetInt("TotalScore", 1600);
            Play.Launch();
            Play.Do("wait 8", "tap achievements");
            Assert.False(GameController.GC.canMove);
            Assert.True(Play.Find("AchDieOn1").GetComponent<AchDieOn>().tick.activeSelf);
            Assert.False(Play.Find("AchDieOn0").GetComponent<AchDieOn>().tick.activeSelf);
            Assert.True(Play.Find("AchTotalMeters0").GetComponent<AchTotalMeters>().tick.activeSelf);
            Assert.Equal("10/25", Play.Find("AchDistance0").GetComponent<AchDistance>().amountText.text);
            AchievementStatistics statistics = Play.Find("AchievementStatistics").GetComponent<AchievementStatistics>();
            Assert.Equal("1600", statistics.totalScoreText.text);
            Assert.Equal(Achievements.ach.progress + " / 100", statistics.progressText.text);

            Transform panel = Play.Find("AchievementsPanel").transform;
            Play.Do("touch AchievementsPanel", "move 0 -3", "wait 0.1");
            Assert.Equal(-3f, panel.position.y, 2);
            Play.Do("release", "wait 4");
            Assert.Equal(0f, panel.position.y, 2);

            Play.Do("tap achievementsClose");
            Assert.Null(GameObject.Find("AchievementsWindow"));
            Assert.True(GameController.GC.canMove);
            Play.Do("tap achievements", "key escape");
            Assert.Null(GameObject.Find("AchievementsWindow"));
            Assert.Null(GameObject.Find("QuitWindow"));
            Play.NoErrors();
        });
    }
}
