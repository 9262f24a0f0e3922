/*
 * Persistent Escape handler. It opens the quit popup only when no other overlay is showing and
 * closes it on a second Escape. While the popup is open, it sets GameController.GC.canMove to
 * false every frame.
 */
using UnityEngine;

public class QuitPopup : MonoBehaviour {
    public GameObject popup;
    public GameObject achievements;
    public GameObject noInternetPopup;
    public GameObject loadingScreeen;
    public GameObject twitterWaiting;
    public GameObject twitterFailed;

    public static bool quitPopupActive = false;

    // Use this for initialization
    void Start () {
		DontDestroyOnLoad (gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        // The first branch requires the popup to be hidden, so one key press either opens or
        // closes it, never both.
        if (Input.GetKeyDown(KeyCode.Escape) && !achievements.activeSelf && !noInternetPopup.activeSelf && !popup.activeSelf && !loadingScreeen.activeSelf && !twitterWaiting.activeSelf && !twitterFailed.activeSelf)
        {
            GameController.GC.canMove = false;
            popup.SetActive(true);
            quitPopupActive = true;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && popup.activeSelf)
        {
            GameController.GC.canMove = true;
            popup.SetActive(false);
            quitPopupActive = false;
        }

        if (popup.activeSelf)
        {
            // If reading GC throws, for example when no controller exists, the exception is
            // swallowed and Update carries on.
            try
            {
                GameController.GC.canMove = false;
            }
            catch {}
        }
    }
}
