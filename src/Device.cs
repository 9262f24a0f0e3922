using UnityEngine;

/// <summary>
/// Screen shape for layout. The game is designed for 16:10 in portrait, where UIRange is 0.625.
/// </summary>
public static class Device
{
    /// <summary>
    /// The screen's width over its height in portrait, so a landscape size gives the same value.
    /// </summary>
    public static float UIRange
    {
        get
        {
            float shortSide = Screen.width < Screen.height ? Screen.width : Screen.height;
            float longSide = Screen.width < Screen.height ? Screen.height : Screen.width;
            return shortSide / longSide;
        }
    }
}
