using UnityEngine;

public class RestartBtn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {


    }

    /// <summary>
    /// Reloads the scene on press rather than release.
    /// </summary>
    void OnMouseDown()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
