// Stand-in for the Java plug-in com.syrivex.and.gps.UnityPlugin behind GPSAndroid.cs (Google
// Play games services): AndroidJavaClass calls these methods by name. Sign-in always succeeds;
// best scores, unlocked achievements and incremental steps are kept by id for as long as the
// program runs; results go back to the callback object by SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.syrivex.and.gps
{
    public static class UnityPlugin
    {
        public class Achievement
        {
            public string id;
            public bool unlocked;
            public bool incremental;
            public int steps;
        }

        const string playerName = "Stand-in Player";

        static string callbackName;
        static bool signedIn;

        public static Dictionary<string, long> bestScores = new Dictionary<string, long>();
        public static Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static void _setCallbackGameObjectName(string name)
        {
            callbackName = name;
            Debug.Log("[GPS] callback object " + name);
        }

        public static bool _isSignedIn()
        {
            return signedIn;
        }

        public static bool _isConnected()
        {
            return signedIn;
        }

        /// <summary>
        /// Sign-in succeeds at once with no screen and answers GPSSignedIn straight away, unlike
        /// Google Play games services, whose sign-in shows its own screens and can fail or be
        /// cancelled.
        /// </summary>
        public static void _signIn()
        {
            signedIn = true;
            Debug.Log("[GPS] signed in as " + playerName);
            Send("GPSSignedIn");
        }

        public static void _signOut()
        {
            signedIn = false;
            Debug.Log("[GPS] signed out");
            Send("GPSSignedOut");
        }

        public static string _getPlayerName()
        {
            return playerName;
        }

        public static void _reportScore(string leaderboardId, long score)
        {
            if (SignedOut("score " + score))
            {
                return;
            }
            long best;
            if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
            {
                bestScores[leaderboardId] = score;
            }
            Debug.Log("[GPS] score " + score + " on " + leaderboardId + ", best " + bestScores[leaderboardId]);
        }

        public static void _reportAchiev(string achievId)
        {
            if (SignedOut("achievement " + achievId))
            {
                return;
            }
            Record(achievId).unlocked = true;
            Debug.Log("[GPS] achievement " + achievId + " unlocked");
        }

        public static void _incrementAchiev(string achievId, int numSteps)
        {
            if (SignedOut("achievement " + achievId + " +" + numSteps))
            {
                return;
            }
            Achievement a = Record(achievId);
            a.incremental = true;
            a.steps += numSteps;
            Debug.Log("[GPS] achievement " + achievId + " +" + numSteps + " steps, now " + a.steps);
        }

        public static void _loadAchievementData()
        {
            if (SignedOut("loading achievements"))
            {
                return;
            }
            Debug.Log("[GPS] achievements loaded: " + achievements.Count);
            Send("LoadingAchievementsDataFinished");
        }

        // Six strings per achievement: name, state (0 unlocked, 1 revealed), type (0 standard,
        // 1 incremental), id, current steps, total steps (not known here: 0).
        public static string[] _getAchievementsDataUnity()
        {
            List<string> data = new List<string>();
            foreach (Achievement a in achievements.Values)
            {
                // The id doubles as the display name, where the games services return each
                // achievement's own title.
                data.Add(a.id);
                data.Add(a.unlocked ? "0" : "1");
                data.Add(a.incremental ? "1" : "0");
                data.Add(a.id);
                data.Add(a.steps.ToString());
                data.Add("0");
            }
            return data.ToArray();
        }

        public static void _showAchievs()
        {
            // Only logs, where the games services open their achievements screen;
            // _showLeaderboards likewise only logs instead of opening the leaderboards screen.
            Debug.Log("[GPS] show achievements");
        }

        public static void _showLeaderboards()
        {
            Debug.Log("[GPS] show leaderboards");
        }

        public static void _showPlusOne()
        {
            Debug.Log("[GPS] show +1 button");
        }

        public static void _hidePlusOne()
        {
            Debug.Log("[GPS] hide +1 button");
        }

        public static void _share(string message, string url)
        {
            Debug.Log("[GPS] share \"" + message + "\" " + url);
        }

        static Achievement Record(string id)
        {
            Achievement a;
            if (!achievements.TryGetValue(id, out a))
            {
                a = new Achievement();
                a.id = id;
                achievements[id] = a;
            }
            return a;
        }

        static bool SignedOut(string what)
        {
            if (!signedIn)
            {
                Debug.Log("[GPS] signed out, ignored " + what);
            }
            return !signedIn;
        }

        static void Send(string message)
        {
            GameObject target = callbackName == null ? null : GameObject.Find(callbackName);
            if (!target)
            {
                Debug.Log("[GPS] no callback object for " + message);
                return;
            }
            target.SendMessage(message);
        }
    }
}
