/*
 * End window for a run that set no record. It shows this run's distance and the stored best,
 * reveals its bubble after 0.2 seconds, and outlives the scene reload. The first drag of the next
 * run destroys it.
 */
using UnityEngine;
using System.Collections;

public class MissionEnd : MonoBehaviour 
{
	public TextMesh score;
	public TextMesh bestScore;
	public GameObject bubble;

	private int bestScoreNum;
	
	void Start()
	{
		DontDestroyOnLoad (gameObject);

		bestScoreNum = GameController.GC.bestScore;
		score.text = ((int)GameController.GC.distance).ToString();
		bestScore.text =bestScoreNum.ToString();
		
		StartCoroutine(ShowBubble());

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
