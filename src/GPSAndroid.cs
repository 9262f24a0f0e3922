/*
 * Static bridge from C# to a Java plugin class. Each public method forwards its arguments to a
 * static Java method through one shared AndroidJavaClass handle. Init creates that handle and a
 * persistent callback GameObject, then passes the object's name to Java so results can come back
 * to it. Only ShowPlusOne, HidePlusOne and GetAchievementsData check the handle for null; the
 * other methods assume Init has already run.
 */
using UnityEngine;
using System;

public static class GPSAndroid
{		
	private static AndroidJavaClass pluginClass;

	/// <summary>
	/// Runs Init on first access to any static member, so the handle exists before the first plugin
	/// call.
	/// </summary>
	static GPSAndroid() 
	{
		Init();
	}
	
	public static void Init() 
	{
		pluginClass = new AndroidJavaClass("com.syrivex.and.gps.UnityPlugin");
		
		// Our own helper object that will receive results from Android code.
		GPSCallback helper = GPSCallback.Create();
		// Registering the name lets the plugin's results reach the GPSCallback methods by name;
		// Create keeps that object alive across scene loads.
		SetCallbackName(helper.name);
	}

	public static void SetCallbackName(string name) {
		pluginClass.CallStatic("_setCallbackGameObjectName", new object[] { name });
	}

	public static bool IsSignedIn() {
		return pluginClass.CallStatic<Boolean>("_isSignedIn");
	}

	public static bool IsConnected() {
		return pluginClass.CallStatic<Boolean>("_isConnected");
	}

	public static void SignIn() {
		pluginClass.CallStatic("_signIn");
	}

	public static void SignOut() {
		pluginClass.CallStatic("_signOut");
	}

	public static void ShowAchievs() {
		pluginClass.CallStatic("_showAchievs");
	}

	public static void ShowLeaderboards() {
		pluginClass.CallStatic("_showLeaderboards");
    }

    public static string PlayerName()
    {
        return pluginClass.CallStatic<string>("_getPlayerName");
    }

    public static void ReportScore(string leaderboardID, long score) 
	{
		pluginClass.CallStatic( "_reportScore", new object[] {leaderboardID, score});
	}
	
	public static void ReportAchiev(string achievID) 
	{
		pluginClass.CallStatic( "_reportAchiev", new object[] {achievID});
	}
	
	public static void IncrementAchiev(string achievID, int numSteps) 
	{
		pluginClass.CallStatic( "_incrementAchiev", new object[] {achievID, numSteps});
	}

	public static void ShowPlusOne()
    {
		if (pluginClass != null)
		{
            // plusOneState stays 0 until PlusOneClicked stores 1. After a click, the button is
            // shown again only during the run in which it was clicked.
            int plusOneState = PlayerPrefs.GetInt("plusOneState", 0);
            if (plusOneState == 0 || GPSCallback.plusClickedOnThisSession)
            {
			    pluginClass.CallStatic("_showPlusOne");
            }
		}
	}

	public static void HidePlusOne()
    {
		if (pluginClass != null)
        {
			pluginClass.CallStatic("_hidePlusOne");
		}
	}

    public static void Share(string initialMessage, string url)
    {
        pluginClass.CallStatic("_share", new object[] { initialMessage, url });
    }

    public static void LoadAchievementData()
    {
        pluginClass.CallStatic("_loadAchievementData");
    }

    public static string[] GetAchievementsData()
    {
        string[] rawAchievs = null;
        if (pluginClass != null)
        {
            // rawAchievs stays null when the handle is missing, and callers receive that null
            // unchanged.
            rawAchievs = pluginClass.CallStatic<string[]>("_getAchievementsDataUnity");

        }
        return rawAchievs;
    }

}
