/*
 * Receives messages from the native plugin by method name and rebroadcasts sign-in results as
 * static events. It also records a plus-one click in PlayerPrefs and pulls achievement data when
 * loading finishes. Create builds the persistent host object whose name GPSAndroid registers.
 */
using UnityEngine;
using System;

public class GPSCallback : MonoBehaviour
{
    public static bool plusClickedOnThisSession = false;

	bool loggingEnabled = true;
	
	public static GPSCallback Create()
    {
		GameObject go = new GameObject("GPSCallback");
		DontDestroyOnLoad(go);
		return go.AddComponent<GPSCallback>();
	}
	
	public static event Action<string> SignInErrorEvent;
	public static event Action SignedInEvent;	
	public static event Action SignedOutEvent;

    void GPSGeneralError(string reason)
    {
		
	}
	
	void GPSSignedIn()
    {
		if (loggingEnabled)
        {            
		}
		if (SignedInEvent != null)
        {
			SignedInEvent();
		}
	}
	
	void GPSSignInError(string reason)
    {
		if (loggingEnabled)
        {			
		}
		if (SignInErrorEvent != null)
        {
			SignInErrorEvent(reason);
		}
	}
	
	void GPSSignedOut()
    {
		if (loggingEnabled)
        {			
		}
		if (SignedOutEvent != null)
        {
			SignedOutEvent();
		}
	}

    void PlusOneClicked()
    {
        // The stored 1 hides the button in later runs through ShowPlusOne, while the static flag
        // keeps it showable for the rest of this run.
        PlayerPrefs.SetInt("plusOneState", 1);
        plusClickedOnThisSession = true;
    }

    void LoadingAchievementsDataFinished()
    {
        string[] rawAchievs = GPSAndroid.GetAchievementsData();
        LoadAchievements.ParseAchievs(rawAchievs);
    }
}
