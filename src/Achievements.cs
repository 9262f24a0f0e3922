/*
 * Tracks gameplay achievements in one persistent object, keeping unlock flags in bool arrays
 * mirrored to PlayerPrefs keys, plus a running progress count. Three coroutines count seconds
 * while the player is on the left edge, on the right edge, or not moving; the matching Stop method
 * halts the count and runs a check that unlocks tiers by threshold and then zeroes the counter.
 * Start restores stored flags through the same check methods, and DieOn is fed each run's
 * distance. New unlocks are reported to GameServices and shown through AchievementPopup.achpop,
 * and any exception from the popup call is swallowed.
 */
using UnityEngine;
using System.Collections;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// Static instance assigned in Start; LoadAchievements reads and writes this object's fields
    /// through it, so it stays null until this Start has run.
    /// </summary>
    public static Achievements ach;

    /// <summary>
    /// Running count of achievement steps: one per unlocked flag plus one per counted distance run.
    /// It is only ever added to in the shown code.
    /// </summary>
    public int progress = 0;
    /// <summary>
    /// Both values are reloaded from PlayerPrefs at the top of CheckDistance and compared against
    /// the total-distance and session thresholds there.
    /// </summary>
    int totalScore;
    int sessionsNum;

    /// <summary>
    /// Whole-second counters raised by the coroutines below; each check method reads its counter
    /// and then sets it back to 0.
    /// </summary>
    int edgeTimeL = 0;
    int edgeTimeR = 0;
    int dontMoveTime = 0;

    /// <summary>
    /// Per-threshold run counts, capped in DieOn at 25, 25, 25 and 5, and saved under keys such as
    /// Distance250.
    /// </summary>
    public int distance250 = 0;
    public int distance500 = 0;
    public int distance750 = 0;
    public int distance1000 = 0;

    /// <summary>
    /// In each array the index matches the numeric suffix of its PlayerPrefs key, for example
    /// totalDistance[2] with "TotalDistance2".
    /// </summary>
    public bool[] distance = new bool[4];
    public bool[] totalDistance = new bool[6];
    public bool[] onTheEdgeL = new bool[2];
    public bool[] onTheEdgeR = new bool[2];
    public bool[] dieOn = new bool[3];
    public bool[] playXgames = new bool[5];
    public bool[] dontMove = new bool[2];

    /// <summary>
    /// Lets CheckDistance restore stored flags and add stored counts to progress on its first call
    /// only, so later calls do not add them again.
    /// </summary>
    bool firstCheck = true;

    void Start()
    {
        // Keeps this object alive across scene loads so the counters and flags carry from run to
        // run.
        DontDestroyOnLoad(this.gameObject);

        ach = this;

        // The counters are 0 at this point, so these calls only restore flags from PlayerPrefs and
        // add already-earned tiers to progress; no threshold can fire except the total-score and
        // session ones in CheckDistance.
        CheckDistance();
        CheckEdgeTimeL();
        CheckEdgeTimeR();
        CheckDontMove();
        CheckDieOn();

        // GetInt returns 0 when no best score has been stored yet.
        int myBestScore = PlayerPrefs.GetInt("BestScore");
        if (GameServices.IsPlayerAuthenticated())
        {
            GameServices.ReportScore(myBestScore);
        }
            
    }

    public void StartEdgeL()
    {
        // Started by name, which lets StopEdgeL stop it with the same string.
        StartCoroutine("CountEdgeL");
    }

    public void StopEdgeL()
    {
        StopCoroutine("CountEdgeL");
        // Thresholds are judged on the stretch that just ended, and the check resets the counter,
        // so separate stretches never add together.
        CheckEdgeTimeL();
    }

    public void StartEdgeR()
    {
        StartCoroutine("CountEdgeR");
    }

    public void StopEdgeR()
    {
        StopCoroutine("CountEdgeR");
        CheckEdgeTimeR();
    }

    public void StartDontMove()
    {
        StartCoroutine("DontMove");
    }

    public void StopDontMove()
    {
        StopCoroutine("DontMove");
        CheckDontMove();
    }

    IEnumerator CountEdgeL()
    {
        // The counter rises at once and then once per second: starting gives 1, and after 4
        // seconds it reads 5, enough for the first tier.
        while (true)
        {
            edgeTimeL++;
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator CountEdgeR()
    {
        while (true)
        {
            edgeTimeR++;
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator DontMove()
    {
        while (true)
        {
            dontMoveTime++;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// The first two blocks sync each flag with its stored key, adding 1 to progress when a stored
    /// unlock is not yet set in memory and clearing the flag when the key is not 1. The threshold
    /// blocks then unlock tiers at 5 and 7 seconds.
    /// </summary>
    public void CheckEdgeTimeL()
    {
        if (PlayerPrefs.GetInt("onTheEdgeL" + 0) == 1 && onTheEdgeL[0] == false)
        {
            onTheEdgeL[0] = true;
            progress += 1;
        }
        else if (PlayerPrefs.GetInt("onTheEdgeL" + 0) != 1)
        {
            onTheEdgeL[0] = false;
        }

        if (PlayerPrefs.GetInt("onTheEdgeL" + 1) == 1 && onTheEdgeL[1] == false)
        {
            onTheEdgeL[1] = true;
            progress += 1;
        }
        else if (PlayerPrefs.GetInt("onTheEdgeL" + 1) != 1)
        {
            onTheEdgeL[1] = false;
        }

        // Both tiers can fire in one call: with edgeTimeL at 7 and neither unlocked, progress
        // rises by 2 and both keys are written.
        if (edgeTimeL >= 5 && onTheEdgeL[0] == false)
        {
            onTheEdgeL[0] = true;
            PlayerPrefs.SetInt("onTheEdgeL" + 0, 1);
            progress += 1;
            GameServices.ReportAchiev(AchievID.Lefty);

            // Any exception from the popup call is discarded, so the unlock, saved key and report
            // above still stand.
            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Lefty);
            }
            catch { }
        }

        if (edgeTimeL >= 7 && onTheEdgeL[1] == false)
        {
            onTheEdgeL[1] = true;
            PlayerPrefs.SetInt("onTheEdgeL" + 1, 1);
            progress += 1;
            GameServices.ReportAchiev(AchievID.LeftyStubbornSwimmer);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.LeftyStubbornSwimmer);
            }
            catch { }
        }

        // Zeroed on every call, so the next stretch starts counting from nothing.
        edgeTimeL = 0;
    }

    /// <summary>
    /// Same flow as CheckEdgeTimeL, using the onTheEdgeR keys, the right-edge counter and the same
    /// 5 and 7 second tiers.
    /// </summary>
    public void CheckEdgeTimeR()
    {
        if (PlayerPrefs.GetInt("onTheEdgeR" + 0) == 1 && onTheEdgeR[0] == false)
        {
            onTheEdgeR[0] = true;
            progress += 1;
        }
        else if (PlayerPrefs.GetInt("onTheEdgeR" + 0) != 1)
        {
            onTheEdgeR[0] = false;
        }

        if (PlayerPrefs.GetInt("onTheEdgeR" + 1) == 1 && onTheEdgeR[1] == false)
        {
            onTheEdgeR[1] = true;
            progress += 1;
        }
        else if (PlayerPrefs.GetInt("onTheEdgeR" + 1) != 1)
        {
            onTheEdgeR[1] = false;
        }

        if (edgeTimeR >= 5 && onTheEdgeR[0] == false)
        {
            onTheEdgeR[0] = true;
            PlayerPrefs.SetInt("onTheEdgeR" + 0, 1);
            progress += 1;
            GameServices.ReportAchiev(AchievID.Righty);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Righty);
            }
            catch { }
        }

        if (edgeTimeR >= 7 && onTheEdgeR[1] == false)
        {
            onTheEdgeR[1] = true;
            PlayerPrefs.SetInt("onTheEdgeR" + 1, 1);
            progress += 1;
            GameServices.ReportAchiev(AchievID.RightyStubbornSwimmer);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.RightyStubbornSwimmer);
            }
            catch { }
        }

        edgeTimeR = 0;
    }

    /// <summary>
    /// Same flow as the edge checks, using the dontMove keys, with tiers at 5 and 10 seconds of not
    /// moving.
    /// </summary>
    public void CheckDontMove()
    {
        if (PlayerPrefs.GetInt("dontMove" + 0) == 1 && dontMove[0] == false)
        {
            dontMove[0] = true;
            progress += 1;
        }
        else if (PlayerPrefs.GetInt("dontMove" + 0) != 1)
        {
            dontMove[0] = false;
        }

        if (PlayerPrefs.GetInt("dontMove" + 1) == 1 && dontMove[1] == false)
        {
            dontMove[1] = true;
            progress += 1;
        }
        else if (PlayerPrefs.GetInt("dontMove" + 1) != 1)
        {
            dontMove[1] = false;
        }

        // For example, a 6-second stretch unlocks only tier 0; tier 1 needs a single stretch of 10
        // seconds, because the counter is reset after every check.
        if (dontMoveTime >= 5 && dontMove[0] == false)
        {
            dontMove[0] = true;
            PlayerPrefs.SetInt("dontMove" + 0, 1);
            progress += 1;
            GameServices.ReportAchiev(AchievID.DontMove);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.DontMove);
            }
            catch { }
        }

        if (dontMoveTime >= 10 && dontMove[1] == false)
        {
            dontMove[1] = true;
            PlayerPrefs.SetInt("dontMove" + 1, 1);
            progress += 1;
            GameServices.ReportAchiev(AchievID.ColdBlood);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.ColdBlood);
            }
            catch { }
        }

        dontMoveTime = 0;
    }

    /// <summary>
    /// Reloads lifetime totals and distance counts on every call, then unlocks any tier whose
    /// threshold is now met.
    /// </summary>
    public void CheckDistance()
    {
        totalScore = PlayerPrefs.GetInt("TotalScore");
        sessionsNum = PlayerPrefs.GetInt("SessionsNumber");

        distance250 = PlayerPrefs.GetInt("Distance250");
        distance500 = PlayerPrefs.GetInt("Distance500");
        distance750 = PlayerPrefs.GetInt("Distance750");
        distance1000 = PlayerPrefs.GetInt("Distance1000");

        if (firstCheck)
        {
            // Stored PlayXGames and TotalDistance flags each add 1 to progress here, once per
            // process.
            for (int i = 0; i < 5; i++)
            {
                if (PlayerPrefs.GetInt("PlayXGames" + i, 0) == 1)
                {
                    playXgames[i] = true;
                    progress += 1;
                }
                else
                {
                    playXgames[i] = false;
                }
            }

            for (int i = 0; i < 6; i++)
            {
                if (PlayerPrefs.GetInt("TotalDistance" + i, 0) == 1)
                {
                    totalDistance[i] = true;
                    progress += 1;
                }
                else
                {
                    totalDistance[i] = false;
                }
            }

            // Distance flags are restored without touching progress; the four run counts are added
            // instead, so stored counts of 10, 3, 0 and 0 add 13.
            for (int i = 0; i < 4; i++)
            {
                if (PlayerPrefs.GetInt("Distance" + i, 0) == 1)
                {
                    distance[i] = true;
                }
                else
                {
                    distance[i] = false;
                }
            }

            progress += distance250;
            progress += distance500;
            progress += distance750;
            progress += distance1000;

            firstCheck = false;
        }

        // No progress or report happens here, because each counted run was already added and sent
        // through IncrementAchiev in DieOn; this only records the unlock and shows the popup.
        if (distance250 >= 25 && distance[0] == false)
        {
            distance[0] = true;
            PlayerPrefs.SetInt("Distance0", 1);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.ProSwimmer);
            }
            catch { }
        }

        if (distance500 >= 25 && distance[1] == false)
        {
            distance[1] = true;
            PlayerPrefs.SetInt("Distance1", 1);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.EperiencedSwimmer);
            }
            catch { }
        }

        if (distance750 >= 25 && distance[2] == false)
        {
            distance[2] = true;
            PlayerPrefs.SetInt("Distance2", 1);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.ExtremeSwimmer);
            }
            catch { }
        }

        if (distance1000 >= 5 && distance[3] == false)
        {
            distance[3] = true;
            PlayerPrefs.SetInt("Distance3", 1);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.ReachToTheEdgeOfUniverse);
            }
            catch { }
        }

        // Lifetime-total tiers at 1500, 3000, 5000, 10000, 20000 and 50000; each fires once, while
        // its flag is false.
        if (totalScore >= 1500 && totalDistance[0] == false)
        {
            totalDistance[0] = true;
            progress += 1;
            PlayerPrefs.SetInt("TotalDistance0", 1);
            GameServices.ReportAchiev(AchievID.Meters1500);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Meters1500);
            }
            catch { }
        }

        if (totalScore >= 3000 && totalDistance[1] == false)
        {
            totalDistance[1] = true;
            progress += 1;
            PlayerPrefs.SetInt("TotalDistance1", 1);
            GameServices.ReportAchiev(AchievID.Meters3000);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Meters3000);
            }
            catch { }
        }

        if (totalScore >= 5000 && totalDistance[2] == false)
        {
            totalDistance[2] = true;
            progress += 1;
            PlayerPrefs.SetInt("TotalDistance2", 1);
            GameServices.ReportAchiev(AchievID.Meters5000);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Meters5000);
            }
            catch { }
        }

        if (totalScore >= 10000 && totalDistance[3] == false)
        {
            totalDistance[3] = true;
            progress += 1;
            PlayerPrefs.SetInt("TotalDistance3", 1);
            GameServices.ReportAchiev(AchievID.Meters10000);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Meters10000);
            }
            catch { }
        }
        else if (totalScore < 10000)
        {
            totalDistance[3] = false;
        }

        if (totalScore >= 20000 && totalDistance[4] == false)
        {
            totalDistance[4] = true;
            progress += 1;
            PlayerPrefs.SetInt("TotalDistance4", 1);
            GameServices.ReportAchiev(AchievID.Meters20000);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Meters20000);
            }
            catch { }
        }

        if (totalScore >= 50000 && totalDistance[5] == false)
        {
            totalDistance[5] = true;
            progress += 1;
            PlayerPrefs.SetInt("TotalDistance5", 1);
            GameServices.ReportAchiev(AchievID.Meters50000);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.Meters50000);
            }
            catch { }
        }

        // Session tiers at 5, 10, 20, 50 and 100 stored sessions follow the same once-only
        // pattern.
        if (sessionsNum >= 5 && playXgames[0] == false)
        {
            playXgames[0] = true;
            progress += 1;
            PlayerPrefs.SetInt("PlayXGames0", 1);
            GameServices.ReportAchiev(AchievID.FiveGames);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.FiveGames);
            }
            catch { }
        }

        if (sessionsNum >= 10 && playXgames[1] == false)
        {
            playXgames[1] = true;
            progress += 1;
            PlayerPrefs.SetInt("PlayXGames1", 1);
            GameServices.ReportAchiev(AchievID.TenGames);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.TenGames);
            }
            catch { }
        }

        if (sessionsNum >= 20 && playXgames[2] == false)
        {
            playXgames[2] = true;
            progress += 1;
            PlayerPrefs.SetInt("PlayXGames2", 1);
            GameServices.ReportAchiev(AchievID.TwentyGames);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.TwentyGames);
            }
            catch { }
        }

        if (sessionsNum >= 50 && playXgames[3] == false)
        {
            playXgames[3] = true;
            progress += 1;
            PlayerPrefs.SetInt("PlayXGames3", 1);
            GameServices.ReportAchiev(AchievID.FiftyGames);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.FiftyGames);
            }
            catch { }
        }

        if (sessionsNum >= 100 && playXgames[4] == false)
        {
            playXgames[4] = true;
            progress += 1;
            PlayerPrefs.SetInt("PlayXGames4", 1);
            GameServices.ReportAchiev(AchievID.HundredGames);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.HundredGames);
            }
            catch { }
        }
    }

    /// <summary>
    /// Restores the three exact-distance flags from DieOn0 to DieOn2, adding 1 to progress for each
    /// stored unlock not yet set in memory and clearing flags whose key is not 1.
    /// </summary>
    public void CheckDieOn()
    {
        for (int i = 0; i < dieOn.Length; i++)
        {
            if (PlayerPrefs.GetInt("DieOn" + i) == 1)
            {
                if (i == 0 && dieOn[i] == false)
                {
                    progress += 1;
                }
                else if (i == 1 && dieOn[i] == false)
                {
                    progress += 1;
                }
                else if (i == 2 && dieOn[i] == false)
                {
                    progress += 1;
                }

                dieOn[i] = true;
            }
            else
            {
                dieOn[i] = false;
            }
        }
    }

    /// <summary>
    /// Takes one run's distance. The exact values 13, 100 and 200 each unlock one flag, and at most
    /// one of them can match. Every threshold the run reaches then adds to its capped count: a run
    /// of 800 raises the 250, 500 and 750 counts and adds 3 to progress.
    /// </summary>
    public void DieOn(int distance)
    {
        if (distance == 13 && dieOn[0] == false)
        {
            dieOn[0] = true;
            progress += 1;
            GameServices.ReportAchiev(AchievID.PreciseSwimmer);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.PreciseSwimmer);
            }
            catch { }
        }
        else if (distance == 100 && dieOn[1] == false)
        {
            dieOn[1] = true;
            progress += 1;
            GameServices.ReportAchiev(AchievID.SynchronicSwimmer);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.SynchronicSwimmer);
            }
            catch { }
        }
        else if (distance == 200 && dieOn[2] == false)
        {
            dieOn[2] = true;
            progress += 1;
            GameServices.ReportAchiev(AchievID.PerfectSwimmer);

            try
            {
                AchievementPopup.achpop.AddAchiev((int)AchievID.PerfectSwimmer);
            }
            catch { }
        }

        // Once a count reaches its cap, further qualifying runs add nothing to it, to progress or
        // to the remote increment.
        if (distance >= 250 && distance250 < 25)
        {
            distance250++;
            progress += 1;
            GameServices.IncrementAchiev(AchievID.ProSwimmer, 1);
        }

        if (distance >= 500 && distance500 < 25)
        {
            distance500++;
            progress += 1;
            GameServices.IncrementAchiev(AchievID.EperiencedSwimmer, 1);
        }

        if (distance >= 750 && distance750 < 25)
        {
            distance750++;
            progress += 1;
            GameServices.IncrementAchiev(AchievID.ExtremeSwimmer, 1);
        }

        if (distance >= 1000 && distance1000 < 5)
        {
            distance1000++;
            progress += 1;
            GameServices.IncrementAchiev(AchievID.ReachToTheEdgeOfUniverse, 1);
        }

        // All four counts are written on every call, so CheckDistance sees them the next time it
        // reads them.
        PlayerPrefs.SetInt("Distance250", distance250);
        PlayerPrefs.SetInt("Distance500", distance500);
        PlayerPrefs.SetInt("Distance750", distance750);
        PlayerPrefs.SetInt("Distance1000", distance1000);

        // Only set flags are written; a false flag never overwrites a stored key.
        for (int i = 0; i < dieOn.Length; i++)
        {
            if (dieOn[i] == true)
            {
                PlayerPrefs.SetInt("DieOn" + i, 1);
            }
        }
    }
}
