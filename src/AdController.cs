/*
 * Shows interstitial ads at two points unless the NoAds preference is set: once at startup, when
 * the first ad finishes loading and the game has loaded, and on a reload after four deaths have
 * been counted. It hooks GameController and MoPub events in Start, unhooks them in OnDestroy, and
 * tells AdManager.am when ads are ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdController : MonoBehaviour
{
    public static AdController ac;
    public bool gameLoaded;

    private int dead = 0;

    public bool noAds = false;

    private bool start = true;

    // Use this for initialization
    void Start()
    {
        // Registers these handlers with GameController and MoPub; OnDestroy removes the same four
        // so no event reaches a destroyed object.
        ac = this;

        GameController.Reloaded += OnReloaded;
        MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
        MoPubUniversal.InterstitialReceivedEvent += InterstitialReceiveEvent;
        MoPubAndroidManager.onInterstitialDismissedEvent += interstitialDidDismiss;
        DontDestroyOnLoad(this.gameObject);

        if (PlayerPrefs.GetInt("NoAds", 0) == 0)
        {
            noAds = false;
        }
        else
        {
            noAds = true;
        }
    }

    void OnDestroy()
    {
        GameController.Reloaded -= OnReloaded;
        MoPubUniversal.InterstitialReceiveFailedEvent -= InterstitialReceiveFailed;
        MoPubUniversal.InterstitialReceivedEvent -= InterstitialReceiveEvent;
        MoPubAndroidManager.onInterstitialDismissedEvent -= interstitialDidDismiss;

    }

    /// <summary>
    /// Checks gameLoaded each frame until another script sets it, then shows the ad only if
    /// GameController allows ads right now.
    /// </summary>
    IEnumerator ShowAdd()
    {
        while (!gameLoaded)
        {
            yield return null;
        }

        if (GameController.GC.canAddsShow)
        {
            AdManager.am.ShowInterstitial(1.5f);
        }
        yield return null;
    }

    private void InterstitialReceiveEvent()
    {
        // The start flag limits this to the first load result; later loads do nothing here.
        if(start)
        {
            AdManager.am.adsReady = true;
            start = false;

            if(!noAds)
                StartCoroutine(ShowAdd());
        }
    }

    private void InterstitialReceiveFailed()
    {
        // A failed first load also uses up the start flag and marks ads ready, so no startup ad is
        // shown later.
        if (start)
        {
            start = false;
            AdManager.am.adsReady = true;
        }   
    }

    public void OnDeadAdd()
    {
        dead++;
    }

    public void OnReloaded()
    {
        // Fires only when the count is exactly 4, resetting it to 0 even if no interstitial is
        // ready to show.
        if(dead == 4 && !noAds)
        {
            dead = 0;
            if (AdManager.am.IsInterstitialReady())
            {
                AdManager.am.ShowInterstitial();
            }
        }
    }

    void interstitialDidDismiss()
    {
        
    }
}
