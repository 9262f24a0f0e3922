/*
 * Records the points where runs ended, and on each drag start spawns markers for the 15 newest
 * ones under the current start point. The object survives scene reloads, so the two parallel lists
 * grow across restarts.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeathPointsManager : MonoBehaviour
{
    public static DeathPointsManager dpm;
    public GameObject deathPoint;
    GameObject newDeathPoint;
    Transform startPoint;
    List<float> listX = new List<float>();
    List<float> listY = new List<float>();

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        dpm = this;
        Drag.DragStartEvent += Refresh;
    }

    public void AddPoint(float x, float y)
    {
        listX.Add(x);
        listY.Add(y);
    }

    void Refresh()
    {
        startPoint = GameController.GC.startPoint.transform;
        // The loop runs from newest to oldest, and Count - 1 - i is a point's age. With 20 points,
        // i runs from 19 down to 5 and spawns 15 markers. Stored y is halved and shifted by -4,
        // the same mapping AverageLine uses.
        for (int i = listX.Count - 1; i >= 0; --i)
        {
                
            if(listX.Count - 1 - i < 15)
            {           
                newDeathPoint = Instantiate(deathPoint) as GameObject;
                Transform tr = newDeathPoint.transform;
                tr.position = new Vector3(listX[i], listY[i] / 2 - 4, tr.position.z);
                tr.parent = startPoint;
            }
        }
    }

    void OnDestroy()
    {
        Drag.DragStartEvent -= Refresh;
    }
}
