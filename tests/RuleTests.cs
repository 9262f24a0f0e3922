// The rules, branches and error paths that the jobs rest on (../shared/DESIGN.md), one test for
// each rule with its cases, through the example's levels, the player's commands and, where no
// player action reaches a branch, the game's own public methods.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Service = com.syrivex.and.gps.UnityPlugin;

public class RuleTests
{
    /// <summary>
    /// Seeds 24 stored runs at 250 m and 4 at 1000 m, then calls DieOn directly to exercise paths
    /// no player action reaches. The two seeded counters alone make the starting progress 24 + 4 =
    /// 28.
    /// </summary>
    [Fact]
    public void DieOnUnlocksOnlyExactDistancesAndCountsCappedRuns()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("Distance250", 24);
            PlayerPrefs.SetInt("Distance1000", 4);
            Play.Launch();
            Play.Do("wait 1");
            Achievements ach = Achievements.ach;
            Assert.Equal(28, ach.progress);

            // None of 12, 14 or 99 matches one of the exact distances, so all three flags stay
            // false.
            ach.DieOn(12);
            ach.DieOn(14);
            ach.DieOn(99);
            Assert.Equal(new[] { false, false, false }, ach.dieOn);
            // Hitting 13 twice adds one unlock only: progress goes 28 → 29 and DieOn0 is stored as
            // 1.
            ach.DieOn(13);
            ach.DieOn(13);
            Assert.Equal(29, ach.progress);
            Assert.Equal(1, PlayerPrefs.GetInt("DieOn0"));
            // Signed out while loading: the unlock is dropped, not sent later.
            Play.Do("wait 7");
            // After the 7-second wait the service is signed in. 100 and 200 unlock the other two
            // flags, taking progress 29 → 31, and only these two ids reach the service.
            ach.DieOn(100);
            ach.DieOn(200);
            Assert.Equal(new[] { true, true, true }, ach.dieOn);
            Assert.Equal(31, ach.progress);
            Assert.Equal(new[] { "ACHIEVEMENT_ID_SYNCHRONIC_SWIMMER", "ACHIEVEMENT_ID_PERFECT_SWIMMER" }, Service.achievements.Keys);

            // One run of 1000 raises all four counters; the second finds 250 and 1000 at their caps.
            ach.DieOn(1000);
            // The first 1000 m run raises all four distance counters, so progress goes 31 → 35.
            Assert.Equal(35, ach.progress);
            // The second run adds only 2 (37), because 250 is already at 25 and 1000 at 5. The
            // stored keys show both held at those caps.
            ach.DieOn(1000);
            Assert.Equal(37, ach.progress);
            Assert.Equal(new[] { 25, 2, 2, 5 }, new[] { ach.distance250, ach.distance500, ach.distance750, ach.distance1000 });
            Assert.Equal(25, PlayerPrefs.GetInt("Distance250"));
            Assert.Equal(5, PlayerPrefs.GetInt("Distance1000"));
            // The steps sent to the service match: 250 and 1000 were sent once, while 500 and 750
            // were sent on both runs.
            Assert.Equal(new[] { 1, 2, 2, 1 }, new[] { "PRO_SWIMMER", "EXPERIENCED_SWIMMER", "EXTREME_SWIMMER", "REACH_TO_THE_EDGE_OF_UNIVERSE" }.Select(id => Service.achievements["ACHIEVEMENT_ID_" + id].steps));

            // The capped counters unlock on the next check, without adding progress.
            Assert.Equal(new[] { false, false, false, false }, ach.distance);
            // CheckDistance sets flags 0 and 3 for the two capped counters and stores their keys.
            // Progress stays at 37.
            ach.CheckDistance();
            Assert.Equal(new[] { true, false, false, true }, ach.distance);
            Assert.Equal(37, ach.progress);
            Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { 0, 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("Distance" + i)));
            Play.NoErrors();
        });
    }

    /// <summary>
    /// TotalScore 12000 reaches four of the six total tiers and 20 sessions reach three of the five
    /// games tiers. That gives 4 + 3 = 7 progress at launch, and each reached tier's key is stored.
    /// </summary>
    [Fact]
    public void TotalsAndGamesPlayedUnlockEveryTierTheyReachAndSaveIt()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("TotalScore", 12000);
            PlayerPrefs.SetInt("SessionsNumber", 20);
            Play.Launch();
            Play.Do("wait 1");
            Achievements ach = Achievements.ach;
            Assert.Equal(new[] { true, true, true, true, false, false }, ach.totalDistance);
            Assert.Equal(new[] { true, true, true, false, false }, ach.playXgames);
            Assert.Equal(7, ach.progress);
            Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { 0, 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("PlayXGames" + i)));
            Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { 0, 1, 2, 3, 4 }.Select(i => PlayerPrefs.GetInt("TotalDistance" + i)));
            // A second check finds every reached tier already flagged, so nothing is counted
            // twice.
            ach.CheckDistance();
            Assert.Equal(7, ach.progress);
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Five stored flags plus the 3 runs in Distance750 make 8. The session and score totals that
    /// would reach the same first tiers again add nothing.
    /// </summary>
    [Fact]
    public void FlagsStoredBeforeLaunchCountOnceInProgress()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("PlayXGames0", 1);
            PlayerPrefs.SetInt("SessionsNumber", 5);
            PlayerPrefs.SetInt("TotalDistance0", 1);
            PlayerPrefs.SetInt("TotalScore", 1500);
            PlayerPrefs.SetInt("DieOn2", 1);
            PlayerPrefs.SetInt("onTheEdgeR1", 1);
            PlayerPrefs.SetInt("dontMove0", 1);
            PlayerPrefs.SetInt("Distance750", 3);
            Play.Launch();
            Play.Do("wait 1");
            Achievements ach = Achievements.ach;
            Assert.Equal(8, ach.progress);
            Assert.True(ach.playXgames[0] && ach.totalDistance[0] && ach.dieOn[2] && ach.onTheEdgeR[1] && ach.dontMove[0]);
            // Only the indexes that were stored are set. Their neighbours stay false.
            Assert.False(ach.onTheEdgeR[0] || ach.dontMove[1]);

            // Re-running every check after launch leaves progress at 8, so flags read at launch
            // are never counted a second time.
            ach.CheckDistance();
            ach.CheckDieOn();
            ach.CheckEdgeTimeR();
            ach.CheckDontMove();
            Assert.Equal(8, ach.progress);
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Each move ends a still stretch, so only the time between two moves counts toward the 5 and
    /// 10 second tiers.
    /// </summary>
    [Fact]
    public void StillnessCountsOneUnbrokenStretchOfFiveOrTenSeconds()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            Achievements ach = Achievements.ach;
            // Two still stretches of 3 s do not add up.
            Play.Do("move 0 -3", "wait 3", "move 0 -2.5", "wait 3", "move 0 -2");
            Assert.Equal(new[] { false, false }, ach.dontMove);
            // One stretch long enough for the first tier sets dontMove[0] and adds one progress.
            Play.Do("wait 4.5", "move 0 -1.5");
            Assert.Equal(new[] { true, false }, ach.dontMove);
            Assert.Equal(1, ach.progress);
            // A longer stretch sets the second tier, stores dontMove1 and brings progress to 2.
            Play.Do("wait 9.5", "move 0 -1");
            Assert.Equal(new[] { true, true }, ach.dontMove);
            Assert.Equal(1, PlayerPrefs.GetInt("dontMove1"));
            Assert.Equal(2, ach.progress);
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Returning to the middle ends an edge stretch, so time spent at an edge is measured per
    /// visit.
    /// </summary>
    [Fact]
    public void AnEdgeCountsOneUnbrokenStretchOfFiveOrSevenSeconds()
    {
        Isolated.Run(() =>
        {
            Play.StartRun();
            Achievements ach = Achievements.ach;
            // Two stretches of 3 s at the left edge do not add up.
            Play.Do("move -5 -2", "wait 3", "move 0 -2", "move -5 -2", "wait 3", "move 0 -2", "wait 0.1");
            Assert.Equal(new[] { false, false }, ach.onTheEdgeL);
            // A single long stay at the right edge unlocks both right tiers and stores both keys.
            // The left flags are still untouched.
            Play.Do("move 5 -2", "wait 6.5", "move 0 -2", "wait 0.1");
            Assert.Equal(new[] { true, true }, ach.onTheEdgeR);
            Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("onTheEdgeR0"), PlayerPrefs.GetInt("onTheEdgeR1") });
            Assert.Equal(new[] { false, false }, ach.onTheEdgeL);
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Launch seeds one games flag, 4 runs at 250 m and 9 at 500 m, so progress is 1 + 4 + 9 = 14
    /// once the service is up.
    /// </summary>
    [Fact]
    public void ServiceRecordsMergeTowardTheSideThatIsAhead()
    {
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("PlayXGames0", 1);
            PlayerPrefs.SetInt("Distance250", 4);
            PlayerPrefs.SetInt("Distance500", 9);
            Play.Launch();
            Play.Do("wait 8");
            Achievements ach = Achievements.ach;
            Assert.Equal(14, ach.progress);

            // Records arrive as a flat list of six strings each, with the id in the fourth place.
            // One id the game does not use is included, and parsing still finishes and sets ready.
            LoadAchievements.ParseAchievs(new[]
            {
                "Five games", "0", "0", "ACHIEVEMENT_ID_FIVE_GAMES", "0", "0",
                "Ten games", "0", "0", "ACHIEVEMENT_ID_TEN_GAMES", "0", "0",
                "Twenty games", "1", "0", "ACHIEVEMENT_ID_TWENTY_GAMES", "0", "0",
                "Another game's", "0", "0", "ACHIEVEMENT_ID_SOMETHING_ELSE", "0", "0",
                "Pro swimmer", "1", "1", "ACHIEVEMENT_ID_PRO_SWIMMER", "7", "25",
                "Experienced swimmer", "1", "1", "ACHIEVEMENT_ID_EXPERIENCED_SWIMMER", "6", "25",
                "Edge of universe", "0", "1", "ACHIEVEMENT_ID_REACH_TO_THE_EDGE_OF_UNIVERSE", "0", "5"
            });
            Assert.True(LoadAchievements.ready);
            // The stored five-games flag is not counted again; ten games is new; twenty is not unlocked.
            Assert.Equal(new[] { true, true, false, false, false }, ach.playXgames);
            Assert.Equal(new[] { 1, 1, 0 }, new[] { 0, 1, 2 }.Select(i => PlayerPrefs.GetInt("PlayXGames" + i)));
            // The service is 3 runs ahead on 250 m: taken over with its progress.
            Assert.Equal(7, ach.distance250);
            Assert.Equal(7, PlayerPrefs.GetInt("Distance250"));
            Assert.Equal(14 + 1 + 3, ach.progress);
            // Local is 3 runs ahead on 500 m: the service gets the difference.
            Assert.Equal(9, ach.distance500);
            Assert.Equal(3, Service.achievements["ACHIEVEMENT_ID_EXPERIENCED_SWIMMER"].steps);
            Assert.False(Service.achievements.ContainsKey("ACHIEVEMENT_ID_PRO_SWIMMER"));
            // A distance unlock sets the flag and key, and leaves progress to the steps.
            Assert.True(ach.distance[3]);
            Assert.Equal(1, PlayerPrefs.GetInt("Distance3"));
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Kind 10 is a Bush, 5.5 high, and kind 2 is an Octopus, 7 high. Each new trap is placed above
    /// the last one at the last trap's y plus half of each height.
    /// </summary>
    [Fact]
    public void TrapsStackOnTheLastAndOnlyPooledKindsAreReused()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8");
            TrapsManager traps = TrapsManager.TM;
            // Seed 1 fills the column with 7 traps from Seahorse (15 high) to Jellyfish (15.7 high).
            Assert.Equal(16f, Play.Find("Seahorse").transform.position.y, 3);
            // The seven seeded heights add up to 54.2.
            Assert.Equal(7.5f + 5 + 6 + 7 + 6 + 7 + 15.7f, traps.actualWidth, 3);
            Assert.Equal(62.35f, traps.lastTrap.position.y, 3);

            // The first two bushes reuse pool entries 0 and 1. The third is a fresh clone.
            traps.CreateTrap(10);
            Assert.Same(traps.bush[0].transform, traps.lastTrap);
            // 62.35 + 7.85 + 2.75 = 72.95.
            Assert.Equal(62.35f + 15.7f / 2 + 5.5f / 2, traps.lastTrap.position.y, 3);
            traps.CreateTrap(10);
            Assert.Same(traps.bush[1].transform, traps.lastTrap);
            traps.CreateTrap(10);
            Assert.Equal("Bush(Clone)", traps.lastTrap.name);
            traps.CreateTrap(2);
            Transform octopus = traps.lastTrap;
            // Each octopus is a new object, never one from the pool.
            traps.CreateTrap(2);
            Assert.NotSame(octopus, traps.lastTrap);
            Assert.Equal("Octopus(Clone)", traps.lastTrap.name);
            // 62.35 + 7.85 + 16.5 + 7 + 3.5 = 97.2, which is the fifth trap's centre.
            Assert.Equal(62.35f + 15.7f / 2 + 5.5f * 3 + 7 + 7f / 2, traps.lastTrap.position.y, 3);
            Assert.Same(GameController.GC.startPoint, traps.lastTrap.parent);
            // The width grows by three bushes and two octopi: 54.2 + 16.5 + 14 = 84.7.
            Assert.Equal(54.2f + 5.5f * 3 + 7 * 2, traps.actualWidth, 3);
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Creates a star trap first and records its stars' local heights, then moving traps of kinds
    /// 4, 6 and 13 at 240 frames per second.
    /// </summary>
    [Fact]
    public void DecayingMovesArriveAtAHighFrameRateAndSpinningStarsKeepTheirTrack()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8");
            TrapsManager traps = TrapsManager.TM;
            traps.CreateTrap(11);
            Transform[] stars = traps.lastTrap.GetComponent<Star>().star;
            float[] heights = stars.Select(star => star.localPosition.y).ToArray();
            // With short frames, a speed that shrinks by the step would stall each move short of its end.
            EngineHost.FrameTime = 1f / 240;
            traps.CreateTrap(4);
            Transform jellyfish = traps.lastTrap;
            traps.CreateTrap(6);
            Transform spikeFish = traps.lastTrap;
            traps.CreateTrap(13);
            Transform seahorse = traps.lastTrap;
            // Poses are taken after 20 s and again one second later. A change shows that each trap
            // is still moving rather than stuck.
            Play.Do("wait 20");
            string[] stalled = { JobTests.Pose(jellyfish), JobTests.Pose(spikeFish), JobTests.Pose(seahorse) };
            Play.Do("wait 1");
            Assert.NotEqual(stalled[0], JobTests.Pose(jellyfish));
            Assert.NotEqual(stalled[1], JobTests.Pose(spikeFish));
            Assert.NotEqual(stalled[2], JobTests.Pose(seahorse));
            // The stars' local heights are unchanged after all that time.
            Assert.Equal(heights, stars.Select(star => star.localPosition.y).ToArray());
            Play.NoErrors();
        });
    }

    [Fact]
    public void APooledTrapLeavingTheColumnWaitsAndAnOctopusIsDestroyed()
    {
        // God Mode keeps the cow alive while speed 20 carries the column past it.
        Isolated.Run(() =>
        {
            // Seed 2 starts the column with BlowFishTrap at 16 and Octopus(Clone) at 23.
            Play.Launch(2);
            Play.Do("wait 8", "gui God Mode", "gui Ok");
            GameObject blowfish = Play.Find("BlowFishTrap");
            GameObject octopus = Play.Find("Octopus(Clone)");
            Assert.Equal(16f, blowfish.transform.position.y, 3);
            Assert.Equal(23f, octopus.transform.position.y, 3);
            Play.Do("touch Cow");
            GameController.GC.speed = 20;
            // After 1.8 s the pooled blowfish is inactive and parked under waitingPoint, while the
            // octopus is destroyed. Unity's bool conversion of a destroyed object is false.
            Play.Do("wait 1.8");
            Assert.False(blowfish.activeSelf);
            Assert.Same(TrapsManager.TM.waitingPoint, blowfish.transform.parent);
            Assert.False(octopus);
            // The column has been refilled to at least its target width.
            Assert.True(TrapsManager.TM.actualWidth >= TrapsManager.TM.trapsWidth);
            Play.NoErrors();
        });
    }

    [Fact]
    public void OnlyAStartedRunPausesAndTheCountdownWaitsForTheQuitPopup()
    {
        // A pause needs a started run, and the resume countdown is held while the quit popup is
        // open.
        Isolated.Run(() =>
        {
            Play.Launch();
            // Main is up but loading has not finished: the touch starts nothing, so the release
            // does not pause.
            Play.Do("wait 1.5", "touch Cow", "release");
            // A time scale of 1 means no pause took place.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(UI.ui.pausePopup.activeSelf);
            // Nor while the achievements window holds the input.
            Play.Do("wait 6.5", "tap achievements", "touch Cow", "release");
            Assert.Equal(1f, Time.timeScale);
            // No gameplay_start event was sent, so no run began.
            Assert.Equal(0, Play.Sent("gameplay_start"));

            // This touch, move and release starts and pauses a real run. Escape then opens the
            // quit popup over the pause.
            Play.Do("tap achievementsClose", "touch Cow", "move 0 -2", "release", "wait 1", "key escape");
            Assert.True(QuitPopup.quitPopupActive);
            string shown = UI.ui.pauseText.text;
            // Six seconds with the popup open leave the game paused and the countdown text
            // unchanged, and the cow is not killed.
            Play.Do("wait 6", "touch Cow");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(shown, UI.ui.pauseText.text);
            Assert.Equal(string.Empty, GameController.GC.killedByStr);
            // After the popup closes the countdown runs. Between 3.5 s and 4.5 s later the run
            // ends with "Player" as the killer.
            Play.Do("tap quitPopup", "wait 3.5");
            Assert.Equal(string.Empty, GameController.GC.killedByStr);
            Play.Do("wait 1");
            Assert.Equal("Player", GameController.GC.killedByStr);
            Play.NoErrors();
        });
    }

    [Fact]
    public void AHitNamesTheTrapWithoutTheCloneSuffix()
    {
        // The finger is moved onto the collider of a trap part, so the killer name shows whether
        // the clone suffix is stripped for both fresh and pooled traps.
        Isolated.Run(() =>
        {
            // Seed 4 puts an Octopus, always a fresh copy, at the bottom of the column; the finger
            // goes straight onto it.
            Play.StartRun(4);
            Play.Do("move " + Where(HittingPart("Octopus(Clone)")), "wait 0.1");
            Assert.Equal("Octopus", GameController.GC.killedByStr);
            Play.NoErrors();
        });
        Isolated.Run(() =>
        {
            // Seed 8 puts a pooled Shark there.
            Play.StartRun(8);
            Play.Do("move " + Where(HittingPart("Shark")), "wait 0.1");
            Assert.Equal("Shark", GameController.GC.killedByStr);
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Returns the first active object that has a BoxCollider2D and whose parent carries the given
    /// trap name.
    /// </summary>
    static GameObject HittingPart(string trap)
    {
        return EngineHost.ActiveObjects().First(go => go.GetComponent<BoxCollider2D>() != null && go.transform.parent != null && go.transform.parent.name == trap);
    }

    /// <summary>
    /// Formats the object's position as "x y" for a move command. The invariant culture keeps the
    /// decimal point the same whatever the machine's locale.
    /// </summary>
    static string Where(GameObject go)
    {
        Vector3 at = go.transform.position;
        return at.x.ToString(CultureInfo.InvariantCulture) + " " + at.y.ToString(CultureInfo.InvariantCulture);
    }

    [Fact]
    public void ARunEndSavesTheScoresAndPicksTheRecordOrTheOrdinaryWindow()
    {
        // Best 15, 3 sessions and a total of 250 give an average of 250 / 3 = 83 in integer
        // division.
        Isolated.Run(() =>
        {
            PlayerPrefs.SetInt("BestScore", 15);
            PlayerPrefs.SetInt("SessionsNumber", 3);
            PlayerPrefs.SetInt("TotalScore", 250);
            Play.StartRun();
            Assert.Equal(83, GameController.GC.averageScore);

            // An upward move and release makes a run longer than 15, which becomes the new record.
            Play.Do("move 0 6", "release");
            int record = (int)GameController.GC.distance;
            Assert.True(record > 15);
            Play.Do("wait 12");
            Assert.Equal(record, PlayerPrefs.GetInt("BestScore"));
            // A record run stores 2 under Twitter and opens the record window instead of the
            // ordinary one.
            Assert.Equal(2, PlayerPrefs.GetInt("Twitter"));
            Assert.Equal(record.ToString(), Play.Find("NewRecordWindow(Clone)").GetComponent<MissionEndNewRecord>().score.text);
            Assert.Null(GameObject.Find("MissionEndWindow(Clone)"));

            // A shorter run opens the ordinary window with both scores. BestScore is kept, Twitter
            // becomes 1 and PreviousScore gets this run.
            Play.Do("touch Cow", "move 0 -1", "release");
            int ordinary = (int)GameController.GC.distance;
            Play.Do("wait 10");
            MissionEnd end = Play.Find("MissionEndWindow(Clone)").GetComponent<MissionEnd>();
            Assert.Equal(ordinary.ToString(), end.score.text);
            Assert.Equal(record.ToString(), end.bestScore.text);
            Assert.Null(GameObject.Find("NewRecordWindow(Clone)"));
            Assert.Equal(record, PlayerPrefs.GetInt("BestScore"));
            Assert.Equal(1, PlayerPrefs.GetInt("Twitter"));
            Assert.Equal(ordinary, PlayerPrefs.GetInt("PreviousScore"));
            // SessionsScore still holds the record, not the later, shorter run.
            Assert.Equal(record, PlayerPrefs.GetInt("SessionsScore"));
            // Two game overs take sessions 3 → 5, and both scores are added to the total.
            Assert.Equal(5, PlayerPrefs.GetInt("SessionsNumber"));
            Assert.Equal(250 + record + ordinary, PlayerPrefs.GetInt("TotalScore"));
            Play.NoErrors();
        });
    }

    /// <summary>
    /// The tweet text is chosen by the Twitter key, and a login is performed only once.
    /// </summary>
    [Fact]
    public void TheTweetFollowsTheLastRunAndALoginOnlyOnce()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            // Not logged in: the login comes first, then the post of a launch (type 0).
            Play.Do("wait 8", "tap twitter", "wait 3.5");
            Assert.Equal(new[] { "Cows like extreme diving. Any doubts? Check out the new funny game. Get it for Android: http://link.example/get #bravecow" }, TwitterCombo.posts);
            Assert.True(Play.Find("TwitterThanksWindow").activeSelf);

            // What GameController keeps after an ordinary run, then after a record.
            PlayerPrefs.SetInt("PreviousScore", 42);
            PlayerPrefs.SetInt("Twitter", 1);
            // Tapping again with key 1 and then key 2 posts the ordinary text and then the record
            // text, both with PreviousScore 42. Only one login is logged across the three posts.
            Play.Do("tap quitPopup", "tap twitter");
            PlayerPrefs.SetInt("Twitter", 2);
            Play.Do("tap quitPopup", "tap twitter");
            Assert.Equal(3, TwitterCombo.posts.Count);
            Assert.Equal("My cow just swam 42 meters into unexplored depths. Wanna join in on the journey? Download for Android: link.example/get #bravecow", TwitterCombo.posts[1]);
            Assert.Equal("My cow just swam 42 meters into unexplored depths and it’s her record! Get the game for Android: link.example/get #bravecow", TwitterCombo.posts[2]);
            Assert.Equal(1, EngineHost.log.Count(line => line.StartsWith("[Twitter] logged in")));
            Assert.Null(GameObject.Find("TwitterWaitingWindow"));
            Assert.False(GameController.GC.canMove);
            Play.NoErrors();
        });
    }

    [Fact]
    public void AnAdFollowsEveryFourthGameOverUntilAdsAreBought()
    {
        // One interstitial is shown at launch.
        Isolated.Run(() =>
        {
            Play.Launch();
            Play.Do("wait 8");
            Assert.Equal(1, Shows());
            // Three game overs without a show.
            for (int run = 1; run <= 3; run++)
            {
                Play.Do("touch Cow", "release", "wait 7.5");
            }
            // A restart reloads the level without a game over: it does not count.
            Play.Do("tap RestartBtn", "wait 1");
            Assert.Equal(1, Shows());
            // This fourth game over shows the second ad.
            Play.Do("touch Cow", "release", "wait 7.5");
            Assert.Equal(2, Shows());

            // Once the first purchasable item is bought, four more game overs show nothing.
            // Sessions still count all eight game overs.
            Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[0]);
            for (int run = 1; run <= 4; run++)
            {
                Play.Do("touch Cow", "release", "wait 7.5");
            }
            Assert.Equal(2, Shows());
            Assert.Equal(8, PlayerPrefs.GetInt("SessionsNumber"));
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Counts the log lines that record an interstitial being shown.
    /// </summary>
    static int Shows()
    {
        return EngineHost.log.Count(line => line.StartsWith("[MoPub] show interstitial"));
    }

    [Fact]
    public void AFailedFirstAdStillEndsTheLoadingAndShowsNothing()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            // With the first ad load failing while offline, loading still finishes and adsReady is
            // set. No interstitial is ready, and going back online for 5 s shows none.
            Play.Do("offline", "wait 2.5");
            Assert.True(Loader.loaded);
            Assert.True(AdManager.am.adsReady);
            Assert.False(AdManager.am.IsInterstitialReady());
            Play.Do("online", "wait 5");
            Assert.Equal(0, Shows());
            Play.NoErrors();
        });
    }

    [Fact]
    public void EscapeOpensTheQuitPopupOnlyWhenNoOtherOverlayIsUp()
    {
        Isolated.Run(() =>
        {
            Play.Launch();
            // One second in, escape does nothing.
            Play.Do("wait 1", "key escape");
            Assert.Null(GameObject.Find("QuitWindow"));

            // Once loaded, escape opens the quit window and blocks movement. A second escape
            // closes it and restores movement.
            Play.Do("wait 7", "key escape");
            Assert.True(Play.Find("QuitWindow").activeSelf);
            Assert.False(GameController.GC.canMove);
            Play.Do("key escape");
            Assert.Null(GameObject.Find("QuitWindow"));
            Assert.True(GameController.GC.canMove);

            // While the no-internet window is up, escape closes that window and does not open the
            // quit window.
            Play.Do("offline", "tap twitter", "key escape", "wait 0.2");
            Assert.Null(GameObject.Find("NoInternetWindow"));
            Assert.Null(GameObject.Find("QuitWindow"));

            // The same happens with the login-failure window.
            TwitterCombo.failNextLogin = true;
            Play.Do("online", "tap twitter", "key escape", "wait 0.2");
            Assert.Null(GameObject.Find("TwitterFailWindow"));
            Assert.Null(GameObject.Find("QuitWindow"));

            // The waiting window stays up on escape, and the quit window still does not open.
            Play.Do("tap twitter", "key escape");
            Assert.True(Play.Find("TwitterWaitingWindow").activeSelf);
            Assert.Null(GameObject.Find("QuitWindow"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void AProportionalElementScalesWithTheScreenInEitherOrientation()
    {
        Isolated.Run(() =>
        {
            EngineHost.SetScreen(1024, 768);
            Play.Launch();
            Play.Do("wait 1");
            // At 1024 × 768, DistanceCorner sits at -3 / 0.625 × 0.75 = -3.6, while ScoreCorner
            // sits at 3.625.
            Assert.Equal(-3 / 0.625f * 0.75f, Play.Find("DistanceCorner").transform.localPosition.x, 3);
            Assert.Equal(3.625f, Play.Find("ScoreCorner").transform.localPosition.x, 3);
        });
    }

    [Fact]
    public void MutedAtLaunchTheMusicPlaysSilentlyAndTheWaterLoopStaysOff()
    {
        Isolated.Run(() =>
        {
            // With mute stored at launch, the music still plays but every one of the six sources
            // has volume 0. The water loop is not started, and only the sound-off button is
            // active.
            PlayerPrefs.SetInt("mute", 1);
            Play.StartRun();
            SoundManager sound = SoundManager.instance;
            Assert.True(sound.mute);
            Assert.True(sound.music.isPlaying);
            AudioSource[] sources = { sound.music, sound.waterloop, sound.distanceLineSound, sound.recordSound, sound.bubblesStartSound, sound.dieSound };
            Assert.All(sources, source => Assert.Equal(0f, source.volume));
            Assert.False(sound.waterloop.isPlaying);
            Assert.True(Play.Find("SoundOff").activeSelf);
            Assert.Null(GameObject.Find("SoundOn"));
            Play.NoErrors();
        });
    }

    [Fact]
    public void OnlyTheFifteenNewestDeathsGetMarkers()
    {
        Isolated.Run(() =>
        {
            // Twenty deaths are added at distances 0 to 190 in steps of 10.
            Play.Launch();
            Play.Do("wait 8");
            for (int death = 0; death < 20; death++)
            {
                DeathPointsManager.dpm.AddPoint(1, death * 10);
            }
            // Only 15 markers appear. The lowest, at 50 / 2 - 4 = 21, belongs to the sixth death,
            // so the five oldest are dropped, and the highest is at 190 / 2 - 4 = 91.
            Play.Do("touch Cow");
            float[] heights = EngineHost.ActiveObjects().Where(go => go.name == "DeathPoint(Clone)").Select(go => go.transform.position.y).OrderBy(y => y).ToArray();
            Assert.Equal(15, heights.Length);
            Assert.Equal(50 / 2 - 4, heights[0], 1);
            Assert.Equal(190 / 2 - 4, heights[14], 1);
            Play.NoErrors();
        });
    }

    [Fact]
    public void AchievementsOfARunShowOneAfterAnotherOnlyOnce()
    {
        Isolated.Run(() =>
        {
            // One run lifts the total past 1499 and the sessions from 4 to 5. The 1000 m counter
            // is seeded at its cap with its flag stored, so only those two achievements make
            // popups.
            PlayerPrefs.SetInt("TotalScore", 1499);
            PlayerPrefs.SetInt("SessionsNumber", 4);
            PlayerPrefs.SetInt("Distance1000", 5);
            PlayerPrefs.SetInt("Distance3", 1);
            Play.StartRun();
            // The run ends 5 s after the release and the cow falls for 2 s more.
            Play.Do("move 0 -1", "release", "wait 8");
            // The two popups show 2 s apart, one at a time. The next run shows neither again.
            Assert.Equal(new[] { "Popup Meters1500" }, Popups());
            Play.Do("wait 2");
            Assert.Equal(new[] { "Popup FiveGames" }, Popups());
            Play.Do("wait 2");
            Assert.Empty(Popups());
            Play.Do("touch Cow", "release", "wait 8");
            Assert.Empty(Popups());
            Play.NoErrors();
        });
    }

    /// <summary>
    /// Lists the names of active objects whose name starts with "Popup ".
    /// </summary>
    static string[] Popups()
    {
        return EngineHost.ActiveObjects().Where(go => go.name.StartsWith("Popup ")).Select(go => go.name).ToArray();
    }
}
