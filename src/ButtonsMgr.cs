/*
 * One button behaviour serves many on-screen buttons, and the inspector string action picks what
 * each does. Start sets the first look of the noAds and sound buttons. A press and release flip
 * the button vertically, and the release runs the action. Popups set GameController.GC.canMove to
 * false to block play, and the closing buttons set it back to true. A Twitter post happens either
 * right away or later in loginSucceeded, once a login finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonsMgr : MonoBehaviour
{
    /// <summary>
    /// Matched by exact string comparison. A value that matches no branch leaves a button that only
    /// flips when pressed.
    /// </summary>
    public string action;
    public TextMesh text;
    public GameObject tick;
    public GameObject popup;
    public GameObject sound;
    public GameObject noSound;
    public SoundManager SM;
    public GameObject thanksPopup;
    Transform tr;

    void Start()
    {
        tr = transform;

        // The noAds look depends on the "NoAds" pref being 1. Because of the else-if, the sound
        // branch is checked only when that first test fails.
        if (PlayerPrefs.GetInt("NoAds") == 1 && action == "noAds")
        {
            text.color = new Color(1, 1, 1, 0.3f);
            tick.SetActive(true);
        }
        else if (action == "sound")
        {
            if(SM.mute)
            {
                sound.SetActive(false);
                noSound.SetActive(true);
            }
            else
            {
                sound.SetActive(true);
                noSound.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a hidden button does not post after a login. Only the
        // twitter button posts, once per login.
        if (action == "twitter")
            TwitterManager.loginSucceededEvent += loginSucceeded;
    }

    void OnDisable()
    {
        TwitterManager.loginSucceededEvent -= loginSucceeded;
    }

    void OnMouseDown()
    {
        // Negating the Y scale mirrors the button while it is held. OnMouseUp negates it again, so
        // the look is restored only when a down and an up come in pairs.
        tr.localScale = new Vector3(tr.localScale.x, -tr.localScale.y, tr.localScale.z);
    }

    void OnMouseUp()
    {
        tr.localScale = new Vector3(tr.localScale.x, -tr.localScale.y, tr.localScale.z);

        if (action == "restart")
            Application.LoadLevel(Application.loadedLevel);
        else if (action == "exit")
            Application.Quit();

        else if (action == "ranking")
        {
            // The first tap by a player who is not signed in only starts authentication. The
            // leaderboards open on a later tap.
            if (!GameServices.IsPlayerAuthenticated())
                GameServices.AuthenticatePlayer();
            else
                GameServices.ShowLeaderboards();
        }
        else if (action == "achievements")
        {
            GameController.GC.canMove = false;
            UI.ui.achievementsWindow.SetActive(true);
        }
        else if (action == "achievementsClose")
        {
            GameController.GC.canMove = true;
            UI.ui.achievementsWindow.SetActive(false);
        }
        else if (action == "twitter")
        {
            // When offline, the shared popup is shown and movement is blocked. When not logged in,
            // a waiting popup and the login dialog are shown, and the post is left to
            // loginSucceeded.
            if (CheckInternet.Check())
            {
                if (TwitterCombo.isLoggedIn())
                {
                    int tweetType;
                    // The "Twitter" pref picks the message, with 0 as the default. A value other
                    // than 0, 1 or 2 posts nothing, but movement is still blocked and the thanks
                    // popup still shows.
                    tweetType = PlayerPrefs.GetInt("Twitter", 0);

                    if (tweetType == 0)
                    {
                        TwitterCombo.postStatusUpdate("Cows like extreme diving. Any doubts? Check out the new funny game. Get it for Android: http://link.example/get #bravecow");
                    }
                    else if (tweetType == 1)
                    {
                        // The distance in the message comes from the "PreviousScore" pref and
                        // defaults to 0.
                        string s = "My cow just swam " + PlayerPrefs.GetInt("PreviousScore", 0) + " meters into unexplored depths. Wanna join in on the journey? Download for Android: link.example/get #bravecow";
                        TwitterCombo.postStatusUpdate(s);
                    }
                    else if (tweetType == 2)
                    {
                        TwitterCombo.postStatusUpdate("My cow just swam " + PlayerPrefs.GetInt("PreviousScore", 0) + " meters into unexplored depths and it’s her record! Get the game for Android: link.example/get #bravecow");
                    }
                    GameController.GC.canMove = false;
                    thanksPopup.SetActive(true);
                }
                else
                {
                    TwitterWaitingPopup.instance.StartPopup();
                    TwitterCombo.showLoginDialog();
                }
            }
            else
            {
                popup.SetActive(true);
                GameController.GC.canMove = false;
            }
        }
        else if (action == "noAds")
        {
            // The static reportedNoAdsClick flag sends the "iap_button" analytics event only for
            // the first tap while the flag stays set. The purchase itself still needs a
            // connection.
            if (!GameController.GC.noAds)
            {
                if (!UnityAnalyticsIntegration.reportedNoAdsClick)
                {
                    UnityAnalyticsIntegration.reportedNoAdsClick = true;

                    var parameters = new Dictionary<string, object>();
                    parameters.Add("tap", true);
                    UnityAnalyticsIntegration.instance.CustomEvent("iap_button", parameters);
                }

                if (CheckInternet.Check())
                {
                    ShopManager.SM.Buy();
                }
                else
                {
                    popup.SetActive(true);
                    GameController.GC.canMove = false;
                }
            }
        }
        else if (action == "quitPopup")
        {
            // Clearing QuitPopup.quitPopupActive matters because Drag will not resume or count
            // down a pause while that flag is set.
            GameController.GC.canMove = true;
            QuitPopup.quitPopupActive = false;
            popup.SetActive(false);
        }
        else if (action == "sound")
        {
            // Mute toggles both the icons and the playing sounds. It is saved to the "mute" pref
            // as 1 or 0.
            if (SM.mute)
            {
                SM.mute = false;
                sound.SetActive(true);
                noSound.SetActive(false);
                SM.PlayAllSounds();
                PlayerPrefs.SetInt("mute", 0);
            }
            else
            {
                SM.mute = true;
                sound.SetActive(false);
                noSound.SetActive(true);
                SM.StopAllSounds();
                PlayerPrefs.SetInt("mute", 1);
            }
        }
    }

    /// <summary>
    /// Called from elsewhere to give the noAds button its bought look. It uses the same dimming and
    /// tick as Start, and any other action leaves it unchanged.
    /// </summary>
    public void NoAds()
    {
        if (action == "noAds")
        {
            text.color = new Color(1, 1, 1, 0.3f);
            tick.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on login success while this button is enabled. It posts with the same tweetType choice
    /// as the logged-in path in OnMouseUp.
    /// </summary>
    void loginSucceeded(string username)
    {
        int tweetType;
        tweetType = PlayerPrefs.GetInt("Twitter", 0);

        if (tweetType == 0)
        {
            TwitterCombo.postStatusUpdate("Cows like extreme diving. Any doubts? Check out the new funny game. Get it for Android: http://link.example/get #bravecow");
        }
        else if (tweetType == 1)
        {
            string s = "My cow just swam " + PlayerPrefs.GetInt("PreviousScore", 0) + " meters into unexplored depths. Wanna join in on the journey? Download for Android: link.example/get #bravecow";
            TwitterCombo.postStatusUpdate(s);
        }
        else if (tweetType == 2)
        {
            TwitterCombo.postStatusUpdate("My cow just swam " + PlayerPrefs.GetInt("PreviousScore", 0) + " meters into unexplored depths and it’s her record! Get the game for Android: link.example/get #bravecow");
        }
        GameController.GC.canMove = false;
        thanksPopup.SetActive(true);
    }
}
