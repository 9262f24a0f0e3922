using UnityEngine;
using System.Collections;

/// <summary>
/// Loads interstitials from MoPub and shows them. There is a single instance in am, kept across
/// scenes. AdController marks adsReady once the first load answers.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager am;
    public bool adsReady = false;
    public string interstitialAdUnitId;

    private bool interstitialReady = false;

    void Awake()
    {
        am = this;
        DontDestroyOnLoad(gameObject);

        MoPubUniversal.InterstitialReceivedEvent += InterstitialReceived;
        MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
    }

    void Start()
    {
        MoPubUniversal.RequestInterstitial(interstitialAdUnitId);
    }

    void OnDestroy()
    {
        MoPubUniversal.InterstitialReceivedEvent -= InterstitialReceived;
        MoPubUniversal.InterstitialReceiveFailedEvent -= InterstitialReceiveFailed;
    }

    public bool IsInterstitialReady()
    {
        return interstitialReady;
    }

    public void ShowInterstitial(float delay = 0)
    {
        StartCoroutine(ShowInterstitialCor(delay));
    }

    /// <summary>
    /// Shows the loaded ad after the delay and asks for the next one at once.
    /// </summary>
    IEnumerator ShowInterstitialCor(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (interstitialReady)
        {
            interstitialReady = false;
            MoPubUniversal.ShowInterstitial(interstitialAdUnitId);
            MoPubUniversal.RequestInterstitial(interstitialAdUnitId);
        }
    }

    private void InterstitialReceived()
    {
        interstitialReady = true;
    }

    private void InterstitialReceiveFailed()
    {
        interstitialReady = false;
    }
}
