/*
 * Bootstrap object kept across scenes. Awake sets up services and resets per-launch prefs. Load
 * then streams in the Main scene and animates a loading label until the scene and the ads are both
 * ready. Afterwards it starts sign-in if needed, hides the loading screen and flags the game as
 * loaded.
 */
using UnityEngine;
using System.Collections;



public class Loader : MonoBehaviour
{
    public static bool loaded = false;
    private AsyncOperation async; // The AsyncOperation used to query when the level has loaded.
    public TextMesh loadingText;
    public GameObject loadingScreen;
    
    
    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Notifications.Set ();

		GameServices.Init();

		// Zeroing these here makes SessionsScore and PreviousScore cover a single app launch;
		// GameController updates them after each death.
		PlayerPrefs.SetInt("SessionsScore", 0);
		PlayerPrefs.SetInt("PreviousScore", 0);
		
		TwitterCombo.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");

        PlayerPrefs.SetInt("Rate", 5);
        PlayerPrefs.SetInt("Twitter", 0);
    }
    
    
    
    void Start()
    {
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        async = Application.LoadLevelAsync("Main");

		float launchTime = Time.time;

        // Each pass takes two seconds, and the six-second check runs only at the end of a pass.
        // Forcing adsReady ends the wait on ads only; the loop still continues until the scene has
        // finished loading.
        while (!async.isDone || !AdManager.am.adsReady)
        {
            loadingText.text = "LOADING";
            yield return new WaitForSeconds(0.5f);
            loadingText.text += " .";
            yield return new WaitForSeconds(0.5f);
            loadingText.text += " .";
            yield return new WaitForSeconds(0.5f);
            loadingText.text += " .";
            yield return new WaitForSeconds(0.5f);

            // Skip in 6 sec
            if (Time.time - launchTime > 6f)
            {
                AdManager.am.adsReady = true;
            }
        }
		
		if (!GameServices.IsPlayerAuthenticated())
        {
			GameServices.AuthenticatePlayer();
        }

		yield return new WaitForSeconds(0.1f);
        loadingScreen.SetActive(false);
        AdController.ac.gameLoaded = true;
        loaded = true;
    }
}
