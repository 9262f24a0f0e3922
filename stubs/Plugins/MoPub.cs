// Stand-in for the MoPub ads plug-in: an interstitial request is answered about 1 s of real time
// later, on a later frame (received, or failed when the internet is not reachable); showing one
// logs it and raises the dismissed event.
using System;
using System.Collections;
using UnityEngine;

public static class MoPubUniversal
{
    public static event Action InterstitialReceivedEvent;
    public static event Action InterstitialReceiveFailedEvent;

    public static void RequestInterstitial(string adUnitId)
    {
        Debug.Log("[MoPub] request interstitial " + adUnitId);
        StandInRunner.Run(Answer(adUnitId));
    }

    public static void ShowInterstitial(string adUnitId)
    {
        Debug.Log("[MoPub] show interstitial " + adUnitId + ", then dismissed");
        MoPubAndroidManager.RaiseDismissed();
    }

    static IEnumerator Answer(string adUnitId)
    {
        float waited = 0f;
        do
        {
            yield return null;
            waited += Time.unscaledDeltaTime;
        }
        while (waited < 1f);

        Action handler;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("[MoPub] interstitial " + adUnitId + " failed: offline");
            handler = InterstitialReceiveFailedEvent;
        }
        else
        {
            Debug.Log("[MoPub] interstitial " + adUnitId + " received");
            handler = InterstitialReceivedEvent;
        }
        if (handler != null)
        {
            handler();
        }
    }
}

public static class MoPubAndroidManager
{
    public static event Action onInterstitialDismissedEvent;

    internal static void RaiseDismissed()
    {
        Action handler = onInterstitialDismissedEvent;
        if (handler != null)
        {
            handler();
        }
    }
}
