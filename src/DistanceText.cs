/*
 * Shows the current distance using two TextMeshes that swap every FixedUpdate. The hidden one gets
 * the new value while the other is visible. Its fields are static so that Drag can hide the text
 * on pause and show it again through static calls. Start must run before HideText, because until
 * then the two GameObject references are unset.
 */
using UnityEngine;

public class DistanceText : MonoBehaviour
{
    public TextMesh[] distanceText = new TextMesh[2];
    static GameObject textGO1 = null; 
    static GameObject textGO2;
    string s;
    int distance;
    bool first = true;
    static bool start;

    // Use this for initialization
    void Start()
    {
        textGO1 = distanceText[0].gameObject;
        textGO2 = distanceText[1].gameObject;
        Drag.DragStartEvent += onDragStart;
    }

    void FixedUpdate()
    {
        if (start)
        {
            distance = (int)GameController.GC.distance;
            s = distance.ToString();
            // On one step, mesh 0 shows and mesh 1 is written. On the next, mesh 1 shows the value
            // written the step before and mesh 0 is written.
            if (first)
            {
                first = false;
                textGO1.SetActive(true);
                textGO2.SetActive(false);
                distanceText[1].text = s;
            }
            else
            {
                first = true;
                textGO1.SetActive(false);
                textGO2.SetActive(true);
                distanceText[0].text = s;
            }
        }
    }

    public static void HideText()
    {
        textGO1.SetActive(false);
        textGO2.SetActive(false);   
        start = false;
    }

    public static void ShowText()
    {
        start = true;
    }

    void onDragStart()
    {
        start = true;
    }

    void OnDestroy()
    {
        Drag.DragStartEvent -= onDragStart;
    }
}
