// Stand-in for the Twitter plug-in (TwitterCombo, TwitterManager): the login dialog answers
// success at once unless a test set failNextLogin; posts are kept in memory and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterCombo
{
    static bool loggedIn;

    public static bool failNextLogin;
    public static List<string> posts = new List<string>();

    public static void init(string consumerKey, string consumerSecret)
    {
        Debug.Log("[Twitter] init with key " + consumerKey);
    }

    public static bool isLoggedIn()
    {
        return loggedIn;
    }

    /// <summary>
    /// No dialog appears: login succeeds at once as the fixed name standin_user, unless
    /// failNextLogin is set, which fails once and clears it.
    /// </summary>
    public static void showLoginDialog()
    {
        if (failNextLogin)
        {
            failNextLogin = false;
            Debug.Log("[Twitter] login failed");
            TwitterManager.RaiseLoginFailed("login failed (stand-in)");
            return;
        }
        loggedIn = true;
        Debug.Log("[Twitter] logged in as " + TwitterManager.userName);
        TwitterManager.RaiseLoginSucceeded(TwitterManager.userName);
    }

    public static void postStatusUpdate(string status)
    {
        if (!loggedIn)
        {
            Debug.Log("[Twitter] not logged in, post dropped: " + status);
            return;
        }
        posts.Add(status);
        Debug.Log("[Twitter] posted: " + status);
    }
}

public static class TwitterManager
{
    internal const string userName = "standin_user";

    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;

    internal static void RaiseLoginSucceeded(string user)
    {
        Action<string> handler = loginSucceededEvent;
        if (handler != null)
        {
            handler(user);
        }
    }

    internal static void RaiseLoginFailed(string error)
    {
        Action<string> handler = loginFailedEvent;
        if (handler != null)
        {
            handler(error);
        }
    }
}
