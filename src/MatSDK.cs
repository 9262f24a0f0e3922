/*
 * Persistent component that sets up the MATSDK binding in Awake with the advertiser ID, conversion
 * key and package name set in the inspector. In Start it checks for a deferred deep link with a
 * timeout of 750, then measures a session and a "launch" event.
 */
using UnityEngine;
using MATSDK;


public class MatSDK : MonoBehaviour
{
    public string MAT_ADVERTISER_ID;
    public string MAT_CONVERSION_KEY;
    public string MAT_PACKAGE_NAME;

    void Awake()
    {
		DontDestroyOnLoad (gameObject);
        DontDestroyOnLoad(this);

        print("[MAT] Awake called: " + MAT_ADVERTISER_ID);

        MATBinding.Init(MAT_ADVERTISER_ID, MAT_CONVERSION_KEY);
        
        MATBinding.SetPackageName(MAT_PACKAGE_NAME);
        MATBinding.SetDelegate(true);
        MATBinding.SetFacebookEventLogging(true, false);
    }

    void Start()
    {
        MATBinding.CheckForDeferredDeeplinkWithTimeout(750);
        print("Set Delegate clicked");
        MATBinding.MeasureSession();
        MATBinding.MeasureEvent("launch");
    }
}
