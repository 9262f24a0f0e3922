/*
 * Controls a single run. Awake loads the persisted stats, and GameOver plays a death animation,
 * sends analytics, saves stats, shows an end window and reloads the scene to restart. GC points to
 * the current instance and is reassigned on every scene load, and Reloaded fires to subscribers
 * each time a new controller awakes. The score windows and marker lines read bestScore,
 * sessionsScore and previousScore from GC. Dead writes the new values only to PlayerPrefs, so
 * those readers see them after the reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    public Transform[] track = new Transform[3];
    public Transform startPoint;
    public float distance;
    public float startSpeed = 0.2f;
    public float acceleration = 0.00005f;
    public GameObject player;
    public float maxStartTrapDelay = 1.5f;
    public float speed;
    public float deadTime = 2f;
    public bool move;
    public bool canMove;
    public bool canAddsShow = true;

    public int bestScore;
	public int sessionsNum;
	public int totalScore;
	public int averageScore;
	public int sessionsScore;
	public int previousScore;

	public bool godmode = false;
	
	public GameObject missionEndWindow;
	public GameObject missionEndNewRecordWindow;
    public GameObject UIStart;
	public bool noAds = false;
	
	public string killedByStr = string.Empty;

	public static int sessionGame;

    private bool isDead = false;

    private Achievements achievements;

	public static event System.Action Reloaded;

	public static GameController GC = null;
	private GameObject scoreWindow;
	
	void Awake()
	{
		isDead = false;
		
		GC = this;

        if (Reloaded != null)
        {
            Reloaded();
        }
		
		achievements = Achievements.ach;

		bestScore = PlayerPrefs.GetInt("BestScore");
        sessionsNum = PlayerPrefs.GetInt("SessionsNumber");
        totalScore = PlayerPrefs.GetInt("TotalScore");
		if (sessionsNum > 0)
        {
			// Uses integer division, so a total of 250 over 3 sessions gives 83. The guard leaves
			// averageScore at 0 when no sessions are stored.
			averageScore = totalScore / sessionsNum;
		}
		sessionsScore = PlayerPrefs.GetInt("SessionsScore");
		previousScore = PlayerPrefs.GetInt("PreviousScore");

		if (PlayerPrefs.GetInt("NoAds") == 0)
        {
			noAds = false;
		}
		else
        {
			noAds = true;
		}
		
		RatingManager.Init();
		RatingManager.TryShowing();
	}
	
	public void GameOver()
    {
        // Without this guard, a second hit during the death animation would start another Dead
        // coroutine and save the stats twice.
        if (isDead)
        {
            return;
        }

        isDead = true;
		StartCoroutine(Dead());
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Rounds distance down to hundreds, so 347.8 becomes "dead_300". The second event, keyed
        // by killedByStr, sends the range "_300_400".
        int deadScore = Mathf.FloorToInt(distance / 100) * 100;
        parameters.Add("meters_dived", "dead_" + deadScore);
        UnityAnalyticsIntegration.instance.CustomEvent("gameplay_end", parameters);

        parameters.Clear();
        parameters.Add(killedByStr, killedByStr + "_" + deadScore + "_" + (deadScore + 100));
        UnityAnalyticsIntegration.instance.CustomEvent("gameplay_end", parameters);
    }

    IEnumerator Dead()
    {
        canAddsShow = true;

        SoundManager.instance.PlayDieSound(0f);

        DeathPointsManager.dpm.AddPoint(player.transform.position.x, distance);

        float time;
        // The fall lasts longer from higher up: with deadTime 2 and local y 3, it takes 3.5
        // seconds. The spin direction depends on which side of x = 0 the player is on.
        if (player.transform.localPosition.y > 0f)
        {
            time = deadTime + player.transform.localPosition.y / 2f;
        }
        else
        {
            time = deadTime;
        }
        if (player.transform.position.x >= 0)
        {
            iTween.MoveTo(player, iTween.Hash("x", 0.0f, "y", -5.0f, "time", time, "easetype", "linear"));
            iTween.RotateBy(player, iTween.Hash("z", 0.25f, "time", time, "easetype", "linear"));
        }
        else
        {
            iTween.MoveTo(player, iTween.Hash("x", 0.0f, "y", -5.0f, "time", time, "easetype", "linear"));
            iTween.RotateBy(player, iTween.Hash("z", -0.25f, "time", time, "easetype", "linear"));      
        }

        yield return new WaitForSeconds(time);

        UI.ui.ShowUI();

        achievements.DieOn((int)distance);

        AdController.ac.OnDeadAdd();

        if ((int)distance > 100)
        {
            MATSDK.MATBinding.MeasureEvent("cow_AdWords_100m");
        }

		// Compares against the best loaded in Awake. The "Twitter" pref is set to 2 after a record
		// and to 1 otherwise.
		if ((int)distance > bestScore) {
			PlayerPrefs.SetInt("BestScore", (int)distance);
			scoreWindow = Instantiate(missionEndNewRecordWindow) as GameObject;
            PlayerPrefs.SetInt("Twitter", 2);
        }
		else
        {
			scoreWindow = Instantiate(missionEndWindow) as GameObject;
            PlayerPrefs.SetInt("Twitter", 1);
		}
        
        // Builds on the values read in Awake, so each death adds exactly one session and this
        // run's distance.
        PlayerPrefs.SetInt("SessionsNumber", sessionsNum + 1);
        PlayerPrefs.SetInt("TotalScore", totalScore + (int)distance);
        PlayerPrefs.SetInt("PreviousScore", (int)distance);
		if ((int)distance > sessionsScore) {
			PlayerPrefs.SetInt("SessionsScore", (int)distance);
		}

		Achievements.ach.CheckDistance();
        // The reload destroys this controller, but the end window survives because its own script
        // calls DontDestroyOnLoad.
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.StopWaterloop();
        Application.LoadLevel(Application.loadedLevel);
	}
}
