/*
 * Marker for the best distance of this launch that moves on drag start to y = sessionsScore / 2 −
 * 4.
 */
using UnityEngine;

public class SessionLine : MonoBehaviour 
{
    private Transform tr;
    private int sessionsScore;
	private int bestScore;

    void Start()
    {
		tr = transform;
        Drag.DragStartEvent += onDragStart;
		
		sessionsScore = GameController.GC.sessionsScore;
        bestScore = GameController.GC.bestScore;
    }
	
	void onDragStart()
    {
		// Skipped for zero, a multiple of 100, or a value within 2 of the all-time best. For
		// example, 150 with a best of 400 moves to y 71, while 399 does not move.
		if (sessionsScore >0 && sessionsScore % 100 != 0) {
			if (sessionsScore > (bestScore+2) || sessionsScore < (bestScore-2) ) {
                tr.position = new Vector3(tr.position.x, sessionsScore / 2.0f - 4.0f, tr.position.z);
			}
    	}
	}

    void OnDestroy()
    {
        Drag.DragStartEvent -= onDragStart;
    }
}
