/*
 * Persistent handler that closes its popup on Escape, the Android back key, and hands movement
 * back to the current GameController.
 */
using UnityEngine;
using System.Collections;

public class NoInternetPopup : MonoBehaviour {
    public GameObject popup;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape) && popup.activeSelf)
        {
            StartCoroutine(HidePopup());
        }
    }

    /// <summary>
    /// GC is read after the 0.1 second wait, so it refers to whichever controller is current by
    /// then.
    /// </summary>
    IEnumerator HidePopup()
    {
        yield return new WaitForSeconds(0.1f);
        GameController.GC.canMove = true;
        popup.SetActive(false);
    }
}
