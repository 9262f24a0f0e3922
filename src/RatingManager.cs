using UnityEngine;

/// <summary>
/// Asks for a rating once the runs counted from the "Rate" value that Loader stores have been
/// played. GameController calls it on every load of Main.
/// </summary>
public static class RatingManager
{
    static readonly string storeUrl = "http://link.example/get";
    static bool initialized = false;
    static int runsLeft;

    public static void Init()
    {
        if (!initialized)
        {
            runsLeft = PlayerPrefs.GetInt("Rate");
            initialized = true;
        }
    }

    /// <summary>
    /// Counts one run; the store page opens when the count reaches zero, and only then.
    /// </summary>
    public static void TryShowing()
    {
        if (runsLeft > 0)
        {
            runsLeft--;
            if (runsLeft == 0)
            {
                Application.OpenURL(storeUrl);
            }
        }
    }
}
