/*
 * Game-level layer over GPSAndroid. It maps game enums to plugin ID strings, checks authentication
 * before showing screens or reporting, and relays the sign-in callback. Init subscribes to
 * GPSCallback's sign-in events and initialises the plugin; the initialized flag stops a repeated
 * Init from running that setup again. On sign-in, PlayerAuthenticated requests achievement data
 * and raises PlayerAuthdEvent. GPSCallback later fetches and parses that data when loading
 * finishes.
 */
using System;
using System.Collections.Generic;

public static class GameServices
{
    static bool initialized = false;
    public static string defaultShareMessage = string.Empty;
    public static string defaultShareUrl = string.Empty;

    public static event Action PlayerAuthdEvent;

    /// <summary>
    /// Holds the string passed to the plugin for each AchievID. An AchievID missing from this map
    /// makes ReportAchiev and IncrementAchiev throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<AchievID, string> achievIDMap = new Dictionary<AchievID, string>()
    {
     {AchievID.FiveGames, "ACHIEVEMENT_ID_FIVE_GAMES"},
     {AchievID.TenGames, "ACHIEVEMENT_ID_TEN_GAMES"},    
	 {AchievID.TwentyGames, "ACHIEVEMENT_ID_TWENTY_GAMES"}, 
	 {AchievID.FiftyGames, "ACHIEVEMENT_ID_FIFTY_GAMES"},
	 {AchievID.HundredGames, "ACHIEVEMENT_ID_HUNDRED_GAMES"}, 
	 {AchievID.Meters1500, "ACHIEVEMENT_ID_METERS_1500"}, 
	 {AchievID.Meters3000, "ACHIEVEMENT_ID_METERS_3000"}, 
	 {AchievID.Meters5000, "ACHIEVEMENT_ID_METERS_5000"}, 
	 {AchievID.Meters10000, "ACHIEVEMENT_ID_METERS_10000"}, 
	 {AchievID.Meters20000, "ACHIEVEMENT_ID_METERS_20000"}, 
	 {AchievID.Meters50000, "ACHIEVEMENT_ID_METERS_50000"}, 
	 {AchievID.DontMove, "ACHIEVEMENT_ID_DONT_MOVE"}, 
	 {AchievID.ColdBlood, "ACHIEVEMENT_ID_COLD_BLOOD"}, 
	 {AchievID.Lefty, "ACHIEVEMENT_ID_LEFTY"}, 
	 {AchievID.LeftyStubbornSwimmer, "ACHIEVEMENT_ID_LEFTY_STUBBORN_SWIMMER"}, 
	 {AchievID.Righty, "ACHIEVEMENT_ID_RIGHTY"}, 
	 {AchievID.RightyStubbornSwimmer, "ACHIEVEMENT_ID_RIGHTY_STUBBORN_SWIMMER"}, 
	 {AchievID.PreciseSwimmer, "ACHIEVEMENT_ID_PRECISE_SWIMMER"}, 
	 {AchievID.SynchronicSwimmer, "ACHIEVEMENT_ID_SYNCHRONIC_SWIMMER"}, 
	 {AchievID.PerfectSwimmer, "ACHIEVEMENT_ID_PERFECT_SWIMMER"}, 
	 {AchievID.ProSwimmer, "ACHIEVEMENT_ID_PRO_SWIMMER"}, 
	 {AchievID.EperiencedSwimmer, "ACHIEVEMENT_ID_EXPERIENCED_SWIMMER"}, 
	 {AchievID.ExtremeSwimmer, "ACHIEVEMENT_ID_EXTREME_SWIMMER"}, 
	 {AchievID.ReachToTheEdgeOfUniverse, "ACHIEVEMENT_ID_REACH_TO_THE_EDGE_OF_UNIVERSE"}};

    /// <summary>
    /// Has a single entry, and ReportScore always uses this key.
    /// </summary>
    static readonly Dictionary<LeaderboardID, string> leaderboardIDMap = new Dictionary<LeaderboardID, string>()
    {
        {LeaderboardID.leaderboard_id, "YOUR_LEADERBOARD_ID"}
    };
	
	public static void Init()
    {
        // Without this flag, a repeated Init would add the handlers again, and each sign-in would
        // raise PlayerAuthdEvent once per call.
        if (!initialized)
        {
            ListenForEvents();
			
            GPSAndroid.Init();
						
            initialized = true;
        }
    }

    public static void AuthenticatePlayer()
    {      
        GPSAndroid.SignIn();
    }

    /// <summary>
    /// In this class, authenticated means GPSAndroid.IsConnected; IsSignedIn is not used.
    /// </summary>
    public static bool IsPlayerAuthenticated()
    {
        return GPSAndroid.IsConnected();
    }
	
	public static string PlayerName()
    {
		return GPSAndroid.PlayerName();
	}

    public static void LogOut()
    {
        GPSAndroid.SignOut();
    }

    /// <summary>
    /// Returns false and calls nothing when not authenticated; true only means the request was
    /// sent.
    /// </summary>
    public static bool ShowLeaderboards()
    {
        if (!IsPlayerAuthenticated())
        {
            return false;
        }

        GPSAndroid.ShowLeaderboards();

        return true;
    }

    public static bool ShowAchievements()
    {	
        if (!IsPlayerAuthenticated())
        {
            return false;
        }
        
        GPSAndroid.ShowAchievs();

        return true;
    }

    /// <summary>
    /// Reports made while not authenticated are dropped, not queued.
    /// </summary>
    public static void ReportAchiev(AchievID achievID)
    {
        if (IsPlayerAuthenticated())
        {
            GPSAndroid.ReportAchiev(achievIDMap[achievID]);
        }
    }

    public static void IncrementAchiev(AchievID achievID, int numSteps)
    {
        if (IsPlayerAuthenticated())
        {
            GPSAndroid.IncrementAchiev(achievIDMap[achievID], numSteps);
        }
    }

    public static void ReportScore(int score)
    {
        if (IsPlayerAuthenticated())
        {
            GPSAndroid.ReportScore(leaderboardIDMap[LeaderboardID.leaderboard_id], ProcessScore(score));
        }
    }

    public static void LoadAchievementsData()
    {
        GPSAndroid.LoadAchievementData();
    }

    /// <summary>
    /// Only widens the int to the long that the plugin call takes, with no scaling: 1234 is sent as
    /// 1234.
    /// </summary>
    static long ProcessScore(int preScore)
    {
        return ((long)preScore);
    }

    /// <summary>
    /// The shorter overloads fall back to defaultShareMessage and defaultShareUrl, which stay empty
    /// unless assigned.
    /// </summary>
    public static void Share()
    {
        Share(defaultShareMessage, defaultShareUrl);
    }

    public static void Share(string initialMessage)
    {
        Share(initialMessage, defaultShareUrl);
    }

    public static void Share(string initialMessage, string url)
    {
       GPSAndroid.Share(initialMessage, url);
    }

    static void ScoreReported(string message)
    {
    }

    static void ScoreReportFailed(string reason)
    {
    }

    static void AchievReported(string message)
    {
    }

    static void AchievReportFailed(string reason)
    {
    }

    /// <summary>
    /// Subscribed to GPSCallback.SignedInEvent; it requests achievement data before notifying
    /// listeners.
    /// </summary>
    static void PlayerAuthenticated()
    {
        LoadAchievementsData();

        if (PlayerAuthdEvent != null)
        {
            PlayerAuthdEvent();
        }
    }

    static void PlayerAuthFailed(string reason)
    {
    }

    /// <summary>
    /// Only sign-in success and error are subscribed; SignedOutEvent has no handler here.
    /// </summary>
    static void ListenForEvents()
    {
        GPSCallback.SignedInEvent += PlayerAuthenticated;
        GPSCallback.SignInErrorEvent += PlayerAuthFailed;
    }
	
}
