/*
 * On every enable, copies the last, session and total scores and the games count from
 * GameController.GC, and the progress value from Achievements.ach. It then writes each value into
 * its own text field.
 */
using UnityEngine;

public class AchievementStatistics : MonoBehaviour {
	public TextMesh lastScoreText;
	public TextMesh sessionScoreText;
	public TextMesh totalScoreText;
	public TextMesh progressText;
	public TextMesh gamesPlayedText;
	
	private int lastScore;
	private int sessionScore;
	private int totalScore;
	private int progress;
	private int gamesPlayed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		lastScore = GameController.GC.previousScore;
		sessionScore =GameController.GC.sessionsScore;
		totalScore = GameController.GC.totalScore;
		progress = Achievements.ach.progress;
		gamesPlayed = GameController.GC.sessionsNum;
		
		lastScoreText.text = lastScore.ToString();
		sessionScoreText.text = sessionScore.ToString();
		totalScoreText.text = totalScore.ToString();
		gamesPlayedText.text = gamesPlayed.ToString();
		// Progress is shown against a fixed 100, e.g. 42 appears as "42 / 100".
		progressText.text = progress + " / 100";
		
		
	
	}
}
