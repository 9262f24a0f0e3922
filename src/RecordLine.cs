/*
 * Best-score marker that shows the best as text at Start. When the next drag starts it moves to y
 * = best / 2 − 4, so 350 moves it to y 171. A best of zero or a multiple of 100 leaves it in
 * place.
 */
using UnityEngine;

public class RecordLine : MonoBehaviour 
{
    public Transform recordLine;
    public TextMesh text;
    private int bestScore;
    private Transform tr;

    void Start()
    {
		tr = transform;

        Drag.DragStartEvent += onDragStart;
		
		bestScore = GameController.GC.bestScore;
		
		text.text = bestScore.ToString();
    }
	
	void onDragStart()
    {
		if (bestScore >0 && bestScore % 100 != 0) {
            tr.position = new Vector3(tr.position.x, bestScore / 2.0f - 4.0f, tr.position.z);
		}
	}

    void OnDestroy()
    {
        Drag.DragStartEvent -= onDragStart;
    }
}
