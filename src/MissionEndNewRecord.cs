/*
 * End window for a new record. It shows the distance, reveals the bubble after 0.2 seconds and
 * reports the score when signed in. It survives the scene reload until the next drag starts.
 */
using UnityEngine;
using System.Collections;

public class MissionEndNewRecord : MonoBehaviour 
{
	public TextMesh score;
	public GameObject bubble;
	
	private int scoreNum;
	
	void Start()
	{
		DontDestroyOnLoad (gameObject);

		scoreNum = (int)GameController.GC.distance;
		score.text = scoreNum.ToString();
		
		StartCoroutine(ShowBubble());
		
		// report score

		if (GameServices.IsPlayerAuthenticated())
        {
			// ReportScore checks authentication again itself, so the outer check only skips the
			// call.
			GameServices.ReportScore(scoreNum);
		}

		Drag.DragStartEvent += onDragStart;
	}
	
	
	IEnumerator ShowBubble()
	{
		yield return new WaitForSeconds(0.2f);
		bubble.SetActive(true);
	}

	void OnDestroy()
	{
		Drag.DragStartEvent -= onDragStart;
	}

	void onDragStart()
    {
		Destroy(gameObject);
	}
}
