// One short test for each job of the game (../shared/DESIGN.md, "The jobs"), through the
// example's levels and the player's commands.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// End-to-end tests of the game's jobs, each run inside Isolated.Run so game statics and the
/// PlayerPrefs file start empty. A test that needs stored values seeds them with PlayerPrefs.SetInt
/// before the launch reads them. Play then launches the example and feeds player commands such as
/// "wait", "touch", "move", "release", "tap" and "key". The asserts read game singletons
/// (GameController.GC, UI.ui, SoundManager.instance, Achievements.ach and others), the host's log
/// and the records kept by the plugin classes, and every test ends with Play.NoErrors, so any
/// Debug.LogError fails it. Pose flattens a trap's transform tree into a string so a trap can be
/// compared before and after a wait.
/// </summary>
public class JobTests
{
    [Fact]
    public void RemindersAreWeekly()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            // Taken right after the launch has scheduled the reminders, so the hour bounds below
            // are measured from that moment.
            DateTime launch = DateTime.Now;
            DayOfWeek[] days = { DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Wednesday };
            Assert.Equal(4, NotificationsAndroid.scheduled.Count);
            for (int id = 0; id < days.Length; id++)
            {
                NotificationsAndroid.Notification reminder = NotificationsAndroid.scheduled[id];
                Assert.Equal(days[id], reminder.fireDate.DayOfWeek);
                Assert.Equal(17, reminder.fireDate.Hour);
                // Each first firing falls between 4 and 172 hours (7 * 24 + 4) after launch: at
                // least four hours away and no more than a week plus that margin.
                Assert.InRange((reminder.fireDate - launch).TotalHours, 4, 7 * 24 + 4);
                // 7 * 24 * 3600 * 1000 = 604,800,000 ms, one week; the L makes the expected value
                // a long.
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
            // The 8 second wait gets past the loading screen; lifting the finger after the move
            // freezes time and starts the countdown.
            Play.Do("wait 8", "touch Cow", "move 0 2", "wait 1", "release");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("5 S.", UI.ui.pauseText.text);
            // Touching the cow again during the countdown resumes the run at normal speed and
            // hides the popup.
            Play.Do("wait 2", "touch Cow");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(UI.ui.pausePopup.activeSelf);
            // 5.1 seconds outlasts the five-second countdown shown as "5 S.", so the run ends with
            // the player named as the killer.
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
            // Seeded before launch, and both are expected to be reset to 0 by the launch.
            PlayerPrefs.SetInt("SessionsScore", 50);
            PlayerPrefs.SetInt("PreviousScore", 30);
            Play.Launch();
            Assert.Equal(0, PlayerPrefs.GetInt("SessionsScore"));
            Assert.Equal(0, PlayerPrefs.GetInt("PreviousScore"));
            // At 1.6 s the loading text shows, but Main is not loaded and no sign-in has happened.
            // The further 6.4 s make the 8 s that other tests wait before playing.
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
            // A best score of 20 sets the record low enough to be passed in the first seconds of
            // the run.
            PlayerPrefs.SetInt("BestScore", 20);
            Play.StartRun();
            Play.Do("move 1 2", "wait 1");
            GameController gc = GameController.GC;
            Transform cow = Play.Find("Cow").transform;
            Assert.Equal(1f, cow.position.x, 3);
            Assert.Equal(2f, cow.position.y, 3);
            Assert.True(gc.startPoint.position.y < -4 && gc.speed > gc.startSpeed);
            // Distance is twice the cow's height above the start point: with the cow at y = 2 and
            // startPoint below -4, it is already over 12.
            Assert.Equal(2 * (2 - gc.startPoint.position.y), gc.distance, 1);
            // The distance is still under the seeded best of 20. Moving to y = 8 adds 2 * 6 = 12
            // metres, which passes it and plays the record sound once.
            Assert.Equal(0, SoundManager.instance.recordSound.timesPlayed);
            Play.Do("move 1 8", "wait 0.1");
            Assert.Equal(1, SoundManager.instance.recordSound.timesPlayed);
            // The single active object named "Distance" plus one more character holds the shown
            // number. It may equal the truncated distance or be one less.
            string shown = EngineHost.ActiveObjects().Single(go => go.name.StartsWith("Distance") && go.name.Length == 9).GetComponent<TextMesh>().text;
            Assert.InRange(int.Parse(shown), (int)gc.distance - 1, (int)gc.distance);

            // Godmode keeps traps from ending the run while speed 40 carries it past the 200 metre
            // line within 1.5 s. By then the texture offset has moved, a tile has switched to the
            // second texture and every tile is above y = -10.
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
            // The filled width of the trap column is checked against trapsWidth twice: right after
            // the start and again after 4 s at speed 20.
            Assert.True(traps.actualWidth >= traps.trapsWidth);
            Assert.InRange(traps.waitingPoint.Cast<Transform>().Count(), 1, 29);

            GameController.GC.godmode = true;
            GameController.GC.speed = 20;
            Play.Do("wait 4");
            Assert.True(traps.actualWidth >= traps.trapsWidth);
            // After 4 s at speed 20, at least one trap has gone back to the pool under
            // waitingPoint as an inactive object.
            Assert.Contains(traps.waitingPoint.Cast<Transform>(), pooled => !pooled.gameObject.activeSelf);

            Transform[] kinds = new Transform[16];
            // Builds one trap of each of the 16 kinds and keeps the one that CreateTrap leaves in
            // lastTrap.
            for (int kind = 0; kind < 16; kind++)
            {
                traps.CreateTrap(kind);
                kinds[kind] = traps.lastTrap;
            }
            // Poses are taken before a 3 s wait and compared afterwards. Each kind must have some
            // part that moved, turned, scaled or fired a new trigger.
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
    internal static string Pose(Transform tr)
    {
        Animator animator = tr.GetComponent<Animator>();
        // Works recursively: each part writes its local position, the z of its local rotation, its
        // local scale and its animator's last trigger, then "|" and its children's poses in order.
        // A null trigger adds nothing to the string. The vectors print with one decimal, so a
        // change under about 0.05 in position or scale leaves the string unchanged.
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
            // TrapPart picks the lowest collider in the StartPoint column, and moving the cow onto
            // its position makes the hit.
            Play.Do("move " + trap.x + " " + trap.y, "wait 0.1");
            Assert.NotEqual(string.Empty, gc.killedByStr);
            string killer = gc.killedByStr;
            int distance = (int)gc.distance;
            Assert.False(gc.canMove);
            Assert.Equal(1, Play.Sent("gameplay_end", killer + "=" + killer + "_0_100"));
            Assert.Equal(1, SoundManager.instance.dieSound.timesPlayed);
            Play.Do("wait 1");
            // A second later the dead cow has sunk below the trap that hit it.
            Assert.True(Play.Find("Cow").transform.position.y < trap.y);
            // The 15 s wait covers the reload of Main, which brings a new GameController.
            Play.Do("wait 15");
            Assert.NotSame(gc, GameController.GC);
            // With empty prefs this was the first run, so best, previous, session and total scores
            // all equal its distance and the session count is 1.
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
            // The lines sit at metres / 2 - 4. The record line is at 250 / 2 - 4 = 121. The
            // average of 150 metres over 2 sessions is 75, which gives 75 / 2 - 4 = 33.5.
            PlayerPrefs.SetInt("BestScore", 250);
            PlayerPrefs.SetInt("TotalScore", 150);
            PlayerPrefs.SetInt("SessionsNumber", 2);
            Play.StartRun();
            Assert.Equal(121f, Play.Find("RecordLine").transform.position.y, 1);
            Assert.Equal(33.5f, Play.Find("AverageLine").transform.position.y, 1);
            Play.Do("move 2 4");
            Play.EndRun();
            int distance = GameController.GC.sessionsScore;
            // The session line and death marker move only when the next run starts. Both sit at
            // the last distance / 2 - 4, and the marker also keeps the x of 2 where the cow was.
            Play.Do("touch Cow");
            Assert.Equal(distance / 2f - 4, Play.Find("SessionLine").transform.position.y, 1);
            GameObject marker = Play.Find("DeathPoint(Clone)");
            Assert.Equal(2f, marker.transform.position.x, 1);
            Assert.Equal(distance / 2f - 4, marker.transform.position.y, 1);
            // The marker's parent is the start point, so it moves with the start point.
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
            // Five seconds held at x = -5 sets only the first left-edge flag, stores it as
            // onTheEdgeL0 and unlocks Lefty in the plugin.
            Play.Do("move -5 0", "wait 5", "move 0 0", "wait 0.1");
            Assert.True(Achievements.ach.onTheEdgeL[0]);
            Assert.False(Achievements.ach.onTheEdgeL[1]);
            Assert.Equal(1, PlayerPrefs.GetInt("onTheEdgeL0"));
            Assert.True(com.syrivex.and.gps.UnityPlugin.achievements["ACHIEVEMENT_ID_LEFTY"].unlocked);
            int progress = Achievements.ach.progress;
            Assert.True(progress >= 1);
            // After the run ends, the popups come one at a time: DontMove first, then Lefty 2 s
            // later. Showing them leaves the progress count unchanged.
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
            // DieOn1 = 1 ticks AchDieOn1 and Distance250 = 10 shows as "10/25". A total of 1600
            // ticks the first total-metres achievement and appears in the statistics.
            PlayerPrefs.SetInt("DieOn1", 1);
            PlayerPrefs.SetInt("Distance250", 10);
            PlayerPrefs.SetInt("TotalScore", 1600);
            Play.Launch();
            Play.Do("wait 8", "tap achievements");
            // While the window is open the cow cannot move; closing it gives movement back.
            Assert.False(GameController.GC.canMove);
            Assert.True(Play.Find("AchDieOn1").GetComponent<AchDieOn>().tick.activeSelf);
            Assert.False(Play.Find("AchDieOn0").GetComponent<AchDieOn>().tick.activeSelf);
            Assert.True(Play.Find("AchTotalMeters0").GetComponent<AchTotalMeters>().tick.activeSelf);
            Assert.Equal("10/25", Play.Find("AchDistance0").GetComponent<AchDistance>().amountText.text);
            AchievementStatistics statistics = Play.Find("AchievementStatistics").GetComponent<AchievementStatistics>();
            Assert.Equal("1600", statistics.totalScoreText.text);
            Assert.Equal(Achievements.ach.progress + " / 100", statistics.progressText.text);

            Transform panel = Play.Find("AchievementsPanel").transform;
            // The panel follows a drag 3 units down and is back at 0 within 4 s of release.
            Play.Do("touch AchievementsPanel", "move 0 -3", "wait 0.1");
            Assert.Equal(-3f, panel.position.y, 2);
            Play.Do("release", "wait 4");
            Assert.Equal(0f, panel.position.y, 2);

            Play.Do("tap achievementsClose");
            Assert.Null(GameObject.Find("AchievementsWindow"));
            Assert.True(GameController.GC.canMove);
            // Escape with the window open closes it and does not open the quit popup.
            Play.Do("tap achievements", "key escape");
            Assert.Null(GameObject.Find("AchievementsWindow"));
            Assert.Null(GameObject.Find("QuitWindow"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void GameServicesSignInReportAndMergeBackOnSignIn()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            Assert.True(GameServices.IsPlayerAuthenticated());
            Play.Do("move -5 0", "wait 5", "move 0 0", "wait 0.1");
            Assert.True(com.syrivex.and.gps.UnityPlugin.achievements["ACHIEVEMENT_ID_LEFTY"].unlocked);
            // DieOn(300) is called once before and once after the sign-out. The plugin ends with 2
            // steps for PRO_SWIMMER.
            Achievements.ach.DieOn(300);
            Play.EndRun();
            Play.Do("tap ranking");
            Assert.True(Play.Logged("[GPS] show leaderboards"));

            GameServices.LogOut();
            // Sign-out plus wiped prefs leave nothing stored locally, so after the second run
            // Lefty is unset.
            PlayerPrefs.DeleteAll();
            Achievements.ach.DieOn(300);
            Play.Do("touch Cow");
            Play.EndRun();
            Assert.False(Achievements.ach.onTheEdgeL[0]);
            int progress = Achievements.ach.progress;
            // Tapping ranking signs in again and brings back the achievements earned in the first
            // run, both as flags and as prefs.
            Play.Do("tap ranking");
            Assert.True(Achievements.ach.onTheEdgeL[0]);
            Assert.Equal(1, PlayerPrefs.GetInt("onTheEdgeL0"));
            // Lefty and DontMove, earned in the first run, come back once each.
            Assert.Equal(progress + 2, Achievements.ach.progress);
            Assert.Equal(2, com.syrivex.and.gps.UnityPlugin.achievements["ACHIEVEMENT_ID_PRO_SWIMMER"].steps);
            GameServices.LogOut();
            // A second sign-out and sign-in leaves progress where it was, so achievements that are
            // already back are not counted again.
            Play.Do("tap ranking");
            Assert.Equal(progress + 2, Achievements.ach.progress);

            // The plugin's callback object records a +1 click as plusOneState = 1.
            Play.Find("GPSCallback").SendMessage("PlusOneClicked");
            Assert.Equal(1, PlayerPrefs.GetInt("plusOneState"));
            GPSAndroid.ShowPlusOne();
            Assert.True(Play.Logged("[GPS] show +1 button"));
            GameServices.Share("Dive with me");
            Assert.True(Play.Logged("[GPS] share \"Dive with me\""));
            Play.NoErrors();
        });
    }

    [Fact]
    public void TwitterShareLogsInPostsByRunTypeAndThanks()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            // With no network, the twitter button only opens the no-internet window.
            Play.Do("wait 8", "offline", "tap twitter");
            Assert.True(Play.Find("NoInternetWindow").activeSelf);
            Play.Do("tap quitPopup", "online");

            // When the next login fails, the fail window opens and no waiting window is left.
            // Escape closes it within 0.2 s.
            TwitterCombo.failNextLogin = true;
            Play.Do("tap twitter");
            Assert.True(Play.Find("TwitterFailWindow").activeSelf);
            Assert.Null(GameObject.Find("TwitterWaitingWindow"));
            Play.Do("key escape", "wait 0.2");
            Assert.Null(GameObject.Find("TwitterFailWindow"));

            // A working login shows "Connecting: 3" and posts one message. With no run played yet
            // it is the "Cows like extreme diving." text, and the thanks window opens.
            Play.Do("tap twitter");
            Assert.Equal("Connecting: 3", Play.Find("TwitterWaitingText").GetComponent<TextMesh>().text);
            Assert.StartsWith("Cows like extreme diving.", TwitterCombo.posts.Single());
            Assert.True(Play.Find("TwitterThanksWindow").activeSelf);
            Play.Do("wait 3.1", "tap quitPopup");

            // A first run is always a record, so the next post is the record message with the
            // stored previous score.
            Play.Do("touch Cow", "move 0 0");
            Play.EndRun();
            Play.Do("tap twitter");
            Assert.StartsWith("My cow just swam " + PlayerPrefs.GetInt("PreviousScore") + " meters into unexplored depths and it’s her record!", TwitterCombo.posts.Last());
            Assert.True(Play.Find("TwitterThanksWindow").activeSelf);
            Play.NoErrors();
        });
    }

    [Fact]
    public void NoAdsAnswersUnpaidAndACompletedPurchaseTurnsAdsOff()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8", "offline", "tap noAds");
            Assert.True(Play.Find("NoInternetWindow").activeSelf);
            Play.Do("tap quitPopup", "online", "tap noAds");
            // Online, one tap sends iap_button once and the store answers unpaid, so ads stay on
            // and NoAds stays 0.
            Assert.Equal(1, Play.Sent("iap_button"));
            Assert.True(Play.Logged("answered unpaid"));
            Assert.False(AdController.ac.noAds);
            Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));

            // Completing the first purchasable item turns ads off and stores NoAds = 1. It ticks
            // the button, dims its text to alpha 0.3, measures 0.99 revenue and sends iap_done and
            // transaction once each.
            Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[0]);
            Assert.True(GameController.GC.noAds && AdController.ac.noAds);
            Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
            ButtonsMgr button = Play.Find("noAds").GetComponent<ButtonsMgr>();
            Assert.True(button.tick.activeSelf);
            Assert.Equal(0.3f, button.text.color.a, 3);
            Assert.Equal(0.99, MATSDK.MATBinding.measured.Single(e => e.name == "cow_AdWords_iap_1_done_manual").revenue, 3);
            Assert.Equal(1, Play.Sent("iap_done"));
            Assert.Equal(1, Play.Sent("transaction"));
            // Once the item is bought, another tap sends no further iap_button event.
            Play.Do("tap noAds");
            Assert.Equal(1, Play.Sent("iap_button"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void AnInterstitialShowsAtLaunchAndOnEveryFourthGameOver()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8");
            // One interstitial is shown at launch.
            Assert.Equal(1, EngineHost.log.Count(line => line.StartsWith("[MoPub] show")));
            for (int run = 0; run < 4; run++)
            {
                Play.Do("touch Cow");
                Play.EndRun();
            }
            // Four runs add only one more show, for 2 in all.
            Assert.Equal(2, EngineHost.log.Count(line => line.StartsWith("[MoPub] show")));
            Play.NoErrors();
        });
    }

    [Fact]
    public void NoAdsBoughtBeforeMeansNoInterstitialAtLaunch()
    {
        Isolated.Run(() =>
        {
            // A purchase stored before launch stops the launch interstitial and shows the tick on
            // the button.
            PlayerPrefs.SetInt("NoAds", 1);
            Play.Launch();
            Play.Do("wait 8");
            Assert.False(Play.Logged("[MoPub] show"));
            Assert.True(Play.Find("noAds").GetComponent<ButtonsMgr>().tick.activeSelf);
            Play.NoErrors();
        });
    }

    [Fact]
    public void MusicWaterLoopFadesAndTheMuteButton()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            SoundManager sound = SoundManager.instance;
            Assert.True(sound.music.isPlaying);
            Assert.Equal(0.6f, sound.music.volume);
            Assert.Equal(1, sound.bubblesStartSound.timesPlayed);
            // The water loop starts quiet, between 0.05 and 0.15, and rises to full volume within
            // 2 s.
            Assert.InRange(sound.waterloop.volume, 0.05f, 0.15f);
            Play.Do("wait 2");
            Assert.True(sound.waterloop.volume >= 1);
            Play.EndRun();
            Assert.False(sound.waterloop.isPlaying);
            Assert.Equal(1, sound.dieSound.timesPlayed);

            // The sound button toggles mute: music volume goes to 0, SoundOff shows and mute = 1
            // is stored. A second tap restores 0.6 and stores 0.
            Play.Do("tap sound");
            Assert.True(sound.mute);
            Assert.Equal(0f, sound.music.volume);
            Assert.True(Play.Find("SoundOff").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("mute"));
            Play.Do("tap sound");
            Assert.Equal(0.6f, sound.music.volume);
            Assert.Equal(0, PlayerPrefs.GetInt("mute"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void EscapeOpensTheQuitPopupExitQuitsAndRestartReloads()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8", "key escape");
            // Escape opens the quit popup and stops the cow. Tapping the popup closes it, and a
            // second escape closes a popup that is already open.
            Assert.True(QuitPopup.quitPopupActive);
            Assert.False(GameController.GC.canMove);
            Play.Do("tap quitPopup");
            Assert.Null(GameObject.Find("QuitWindow"));
            Assert.True(GameController.GC.canMove);
            Play.Do("key escape", "key escape");
            Assert.False(QuitPopup.quitPopupActive);

            GameController gc = GameController.GC;
            // Restart reloads the level, giving a new GameController. Escape then exit sets the
            // host's quit flag.
            Play.Do("tap RestartBtn");
            Assert.NotSame(gc, GameController.GC);
            Play.Do("key escape", "tap exit");
            Assert.True(EngineHost.quitRequested);
            Play.NoErrors();
        });
    }

    [Fact]
    public void TheNoInternetPopupClosesOnEscape()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            // Escape over the no-internet window does not open the quit popup. The window is gone
            // within 0.2 s and the cow can move again.
            Play.Do("wait 8", "offline", "tap twitter", "key escape");
            Assert.Null(GameObject.Find("QuitWindow"));
            Play.Do("wait 0.2");
            Assert.Null(GameObject.Find("NoInternetWindow"));
            Assert.True(GameController.GC.canMove);
            Play.NoErrors();
        });
    }

    [Fact]
    public void AnalyticsCountSessionsAndRuns()
    {
        Isolated.Run(() =>
        {
            // A stored count of 2 becomes 3 at launch and is sent as session_3. Sent matches data
            // by substring, so the 0 for start_session means no event text contains it.
            PlayerPrefs.SetInt("SessionCount", 2);
            Play.StartRun();
            Assert.Equal(3, PlayerPrefs.GetInt("SessionCount"));
            Assert.Equal(1, Play.Sent("session_start", "session_number=session_3"));
            Assert.Equal(0, Play.Sent("session_start", "start_session"));
            Assert.Equal(1, Play.Sent("gameplay_start", "gameplay_start_1"));
            Play.EndRun();
            // The run ends without movement and on the countdown, so it reports 0 metres with
            // Player as the killer.
            Assert.Equal(1, Play.Sent("gameplay_end", "meters_dived=dead_0"));
            Assert.Equal(1, Play.Sent("gameplay_end", "Player=Player_0_100"));
            Play.Do("touch Cow");
            Assert.Equal(1, Play.Sent("gameplay_start", "gameplay_start_2"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void InstallTrackingMeasuresLaunchAndAHundredMetres()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            // At launch the tracker measures exactly two events: session, then launch.
            Assert.Equal(new[] { "session", "launch" }, MATSDK.MATBinding.measured.Select(e => e.name));
            Assert.True(Play.Logged("[MAT] init advertiser example-advertiser"));
            // Godmode and speed 40 for 1.5 s push the best score past 100. Ending the run makes
            // cow_AdWords_100m the last measured event.
            GameController.GC.godmode = true;
            GameController.GC.speed = 40;
            Play.Do("move 0 4", "wait 1.5");
            Play.EndRun();
            Assert.True(PlayerPrefs.GetInt("BestScore") > 100);
            Assert.Equal("cow_AdWords_100m", MATSDK.MATBinding.measured.Last().name);
            Play.NoErrors();
        });
    }

    [Fact]
    public void TheStorePageOpensOnceWhenTheRatingCountRunsOut()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8");
            // Three runs do not open the store page; two more open it exactly once.
            for (int run = 0; run < 3; run++)
            {
                Play.Do("touch Cow");
                Play.EndRun();
            }
            Assert.False(Play.Logged("[Application] OpenURL"));
            for (int run = 0; run < 2; run++)
            {
                Play.Do("touch Cow");
                Play.EndRun();
            }
            Assert.Equal(1, EngineHost.log.Count(line => line == "[Application] OpenURL http://link.example/get"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void TheFpsCounterAndTheGodModeToggle()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            GUIText fps = Play.Find("HUDFPS").GetComponent<GUIText>();
            Assert.Equal("50.00 FPS", fps.text);
            Assert.Equal(Color.green.g, fps.material.color.g);
            // "gui God Mode" only opens a prompt, and godmode turns on with "gui Ok". After that,
            // touching a trap leaves the run going with no killer.
            Play.Do("gui God Mode");
            Assert.False(GameController.GC.godmode);
            Play.Do("gui Ok");
            Assert.True(GameController.GC.godmode);
            Vector3 trap = Play.TrapPart().transform.position;
            Play.Do("move " + trap.x + " " + trap.y, "wait 0.1");
            Assert.True(GameController.GC.canMove);
            Assert.Equal(string.Empty, GameController.GC.killedByStr);
            Play.NoErrors();
        });
    }

    [Fact]
    public void LayoutHelpersFloatRingsAndRenderQueue()
    {
        Isolated.Run(() =>
        {
            // Set before launch so the layout reads a 768 x 1024 screen. At the camera's 2 * 8 /
            // 1024 = 1/64 unit per pixel, half the width is 384 px, or 6 world units.
            EngineHost.SetScreen(768, 1024);
            Play.Launch();
            Play.Do("wait 8");
            GameObject corner = Play.Find("ScoreCorner");
            Assert.Equal(3.625f, corner.transform.localPosition.x, 3);
            Assert.Null(corner.GetComponent<UIFloatingElement>());
            Assert.Equal(3002, Play.Find("Foam").renderer.material.renderQueue);
            StartRingsMove rings = Play.Find("StartRings").GetComponent<StartRingsMove>();
            // The start rings have begun to grow and fade by the time play can begin.
            Assert.True(rings.ring[0].localScale.x > 0.01f);
            Assert.True(rings.sprite[0].color.a < 0.6f);
            Play.NoErrors();
        });
    }
}
