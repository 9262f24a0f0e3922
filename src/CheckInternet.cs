/*
 * Online means any reachability but NotReachable, which the offline command sets.
 */
using UnityEngine;

public static class CheckInternet
{
    public static bool Check()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
