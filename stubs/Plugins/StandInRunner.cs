// Stand-in helper shared by the plug-in stand-ins (not part of any plug-in): a hidden object,
// kept across level loads, that runs the stand-ins' coroutines. Made on first use, and made
// again when it has been destroyed.
using System.Collections;
using UnityEngine;

public class StandInRunner : MonoBehaviour
{
    static StandInRunner runner;

    public static void Run(IEnumerator routine)
    {
        if (!runner)
        {
            GameObject go = new GameObject("StandInRunner");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<StandInRunner>();
            Debug.Log("[StandInRunner] created");
        }
        runner.StartCoroutine(routine);
    }
}
