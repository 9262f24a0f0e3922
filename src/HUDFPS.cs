/*
 * Debug overlay that shows an averaged frame rate in a GUIText, coloured by threshold. It also
 * draws a god-mode toggle whose value is copied to GameController.GC.godmode only when Ok is
 * pressed.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour {

    private float accum = 0;
    private int frames = 0;
    private float timeleft = 0;
    private bool godmode = false;
    public float updateInterval = 0.5F;

    void  Start()
    {
        if (!GetComponent<GUIText>())
        {
            enabled = false;
            return;
        }

        timeleft = updateInterval;
    }

    void  Update()
    {
        timeleft -= Time.deltaTime;
        // Adds each frame's instantaneous rate, scaled by timeScale, and averages at the end of
        // the interval. Frames of 0.02 s add 50 each, so 25 of them average to 50 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            GetComponent<GUIText>().text = format;

            // Below 10 is red, 10 up to 30 is yellow, and 30 or more is green.
            if (fps < 10)
                GetComponent<GUIText>().material.color = Color.red;
            else
                if (fps < 30)
                    GetComponent<GUIText>().material.color = Color.yellow;
                else
                    GetComponent<GUIText>().material.color = Color.green;

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }

    void OnGUI()
    {
        // Both rects are sized from Screen.width only. On a screen 1080 wide, the toggle sits at x
        // 108, y 495 and measures 216 by 108.
        godmode = GUI.Toggle(new Rect(Screen.width / 10, Screen.width / 3 + Screen.width / 8, Screen.width / 5, Screen.width / 10), godmode, "God Mode");

        GUI.enabled = true;
        if (GUI.Button(new Rect(Screen.width / 10, Screen.width / 3 + Screen.width / 4, Screen.width / 5, Screen.width / 10), "Ok"))
            GameController.GC.godmode = godmode;
    }
}
