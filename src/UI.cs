/*
 * Persistent UI singleton that holds scene UI objects. ShowUI waits 0.2 seconds, shows UIStart and
 * hides the distance text, then waits 0.1 seconds more and shows the achievements; ShowPause and
 * HidePause toggle the pause popup.
 */
using UnityEngine;
using System.Collections;

public class UI : MonoBehaviour {
	
	public static UI ui;
	public GameObject startText;
	public GameObject gameOverText;
	public GameObject bestScore;
	public TextMesh bestScoreText;
	public GameObject newBestScore;
	public GameObject achievementsWindow;
	public GameObject UIStart;
	public GameObject pausePopup;
	public TextMesh pauseText;
	// Use this for initialization
	void Start () {
		ui = this;
		DontDestroyOnLoad (this.gameObject);
	}

	public void ShowUI(){
		StartCoroutine (ShowUICor());
	}

	private IEnumerator ShowUICor(){
		yield return new WaitForSeconds(0.2f);
		UIStart.SetActive(true);
		DistanceText.HideText();
		yield return new WaitForSeconds(0.1f);
		AchievementPopup.achpop.ShowAchievs();
		yield return null;
	}

	public void ShowPause(){
		pausePopup.SetActive(true);
	}

	public void HidePause(){
		pausePopup.SetActive(false);
	}
}
