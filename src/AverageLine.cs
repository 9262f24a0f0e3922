/*
 * Moves a marker to the player's average score when a run starts. It copies the four scores from
 * GameController.GC once in Start. On each drag start it moves the marker, unless the average
 * would sit too close to another shown score.
 */
using UnityEngine;

public class AverageLine : MonoBehaviour
{
    Transform tr;
    int sessionsScore;
    int bestScore;
    int averageScore;
    int previousScore;
    // Use this for initialization
    void Start()
    {
        tr = transform;
        Drag.DragStartEvent += onDragStart;
        averageScore = GameController.GC.averageScore;
        sessionsScore = GameController.GC.sessionsScore;
        previousScore = GameController.GC.previousScore;
        bestScore = GameController.GC.bestScore;
    }

    void onDragStart()
    {
        // The marker moves only if all of these hold: the average is above zero, it is not a
        // multiple of 100, it differs from the best score by more than 2, and it differs from the
        // session and previous scores by more than 1. Its height is score/2 - 4, so an average of
        // 50 puts the marker at y = 21. Otherwise it stays where it is.
        if (averageScore > 0 && averageScore % 100 != 0 && (averageScore > bestScore + 2 || averageScore < bestScore - 2) && (averageScore > sessionsScore + 1 || averageScore < sessionsScore - 1) && (averageScore > previousScore + 1 || averageScore < previousScore - 1))
            tr.position = new Vector3(tr.position.x, (float)averageScore / 2 - 4, tr.position.z);
    }

    void OnDestroy()
    {
        Drag.DragStartEvent -= onDragStart;
    }
}
