/*
 * Shows a popup that counts down "Connecting: 3", "2", "1" one second apart while GameController
 * movement is blocked, then hides the popup and restores canMove.
 */
using UnityEngine;
using System.Collections;

public class TwitterWaitingPopup : MonoBehaviour {

	public static TwitterWaitingPopup instance;
	public GameObject popup;
	public TextMesh text;
	private bool active = false;

	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}
	
	public void StartPopup(){
		// The active flag ignores a second start while the countdown runs.
		if (!active) {
			GameController.GC.canMove = false;
			active = true;
			// Started by name because StopCoroutine with a string stops only coroutines started
			// that way.
			StartCoroutine ("StartPopupCor");
		}
	}

	public void StopPopup(){
		if (active) {
			StopCoroutine ("StartPopupCor");
			active = false;
			popup.SetActive(false);
		}
	}

	IEnumerator StartPopupCor(){
		popup.SetActive(true);
		text.text = "Connecting: 3";
		yield return new WaitForSeconds(1);
		text.text = "Connecting: 2";
		yield return new WaitForSeconds(1);
		text.text = "Connecting: 1";
		yield return new WaitForSeconds(1);
		popup.SetActive(false);
		active = false;
		GameController.GC.canMove = true;

	}


}
