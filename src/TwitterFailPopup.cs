/*
 * Shows a failure popup when TwitterManager raises loginFailedEvent; it subscribes while enabled,
 * unsubscribes when disabled, and the object persists across scene loads.
 */
using UnityEngine;
using System.Collections;

public class TwitterFailPopup : MonoBehaviour {

	public static TwitterFailPopup instance;
	public GameObject popup;
	public GameObject popupWaiting;

	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	void OnEnable(){
		TwitterManager.loginFailedEvent += loginFailed;
	}

	void OnDisable(){
		TwitterManager.loginFailedEvent -= loginFailed;
	}

	/// <summary>
	/// Does nothing until Loader.loaded; otherwise it closes the waiting popup if that is showing,
	/// then opens this popup and sets canMove to false.
	/// </summary>
	void loginFailed(string error){
		if (Loader.loaded){
			if (popupWaiting.activeSelf){
				TwitterWaitingPopup.instance.StopPopup();
			}
			popup.SetActive(true);
			GameController.GC.canMove = false;
		}
		
	}

	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)){
			if (popup.activeSelf){
				StartCoroutine (HidePopup());
			}
		}
	}

	/// <summary>
	/// Escape closes the popup after 0.1 seconds and sets canMove back to true.
	/// </summary>
	IEnumerator HidePopup(){
		yield return new WaitForSeconds(0.1f);
		GameController.GC.canMove = true;
		popup.SetActive(false);
	}


}
