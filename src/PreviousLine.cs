/*
 * Marker for the last run's distance that moves to y = previousScore / 2 − 4 when the next drag
 * starts.
 */
using UnityEngine;

public class PreviousLine : MonoBehaviour 
{
    private Transform tr;
    private int sessionsScore;
	private int bestScore;
	private int previousScore;

    void Start()
    {
        tr = transform;
  
        Drag.DragStartEvent += onDragStart;
		
		sessionsScore = GameController.GC.sessionsScore;
        bestScore = GameController.GC.bestScore;
		previousScore = GameController.GC.previousScore;
    }
	
	void onDragStart()
    {
		// Stays put when the value is zero, a multiple of 100, within 2 of the best, or within 1
		// of the session best. For example, 250 moves to y 121, but 248 with a best of 250 does
		// not move.
		if (previousScore > 0 && previousScore % 100 != 0) {
			if (previousScore > (bestScore+2) || previousScore < (bestScore-2) ) {
				if (previousScore > (sessionsScore+1) || previousScore < (sessionsScore-1) ) {
                tr.position = new Vector3(tr.position.x, previousScore/2.0f - 4.0f, tr.position.z);
				}
			}
    	}
	}

    void OnDestroy()
    {
        Drag.DragStartEvent -= onDragStart;
    }
}
