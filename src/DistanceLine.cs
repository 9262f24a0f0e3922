/*
 * A depth line fires particles and a sound once when the player rises above it. When it falls
 * below y = -10, it jumps 50 units up and adds 100 to its label.
 */
using UnityEngine;
using System.Collections;

public class DistanceLine : MonoBehaviour
{
    Transform tr;
    Transform player;
    int counter;
    int distance = 100;
    public TextMesh distanceText;
    public GameObject particleD;
    public GameObject particleU;

    // Use this for initialization
    void Start()
    {
        tr = transform;
        player = GameController.GC.player.transform;
    }

    void FixedUpdate()
    {
        // A counter of 0 means the line is armed. Triggering raises it to 1 so the effect fires
        // once per pass.
        if (player.position.y > tr.position.y && counter == 0)
        {
            counter++;
            StartCoroutine(StartPar());
            SoundManager.instance.PlayDistanceLineSound(0);
        }
        if (tr.position.y < -10)
        {
            // Recycling raises the label in steps of 100, from 100 to 200 and so on. Lowering
            // counter back to 0 re-arms the line for the next pass.
            tr.Translate(Vector3.up * 50);
            distance += 100;
            distanceText.text = distance.ToString();
            counter--;
        }
    }

    IEnumerator StartPar()
    {
        particleD.SetActive(true);
        particleU.SetActive(true);
        yield return new WaitForSeconds(2);
        particleD.SetActive(false);
        particleU.SetActive(false);
        yield return null;
    }
}
