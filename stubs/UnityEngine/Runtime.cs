// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Camera, Application,
// PlayerPrefs and Debug. EngineHost drives them; the values follow Unity's meaning.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledTime;
        internal static double realTime;
        internal static float frameDelta;
        internal static float frameUnscaledDelta;

        public static float timeScale = 1f;

        public static float time { get { return (float)scaledTime; } }
        public static float deltaTime { get { return frameDelta; } }
        public static float unscaledDeltaTime { get { return frameUnscaledDelta; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
    }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled = true;

        /// <summary>
        /// The pointer in screen pixels.
        /// </summary>
        public static Vector3 mousePosition { get { return pointer; } }

        /// <summary>
        /// True only during the frame in which the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Screen
    {
        internal static int screenWidth = 640;
        internal static int screenHeight = 1024;

        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }
    }

    /// <summary>
    /// An orthographic camera at the origin that sees orthographicSize units above and below it.
    /// </summary>
    public sealed class Camera
    {
        /// <summary>
        /// Camera.main here is one fixed instance that always exists; in Unity it is a property
        /// that finds the first enabled camera tagged MainCamera and gives null when there is none.
        /// </summary>
        public static readonly Camera main = new Camera();

        public float orthographicSize = 8f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(position.x * pixelsPerUnit + Screen.width / 2f, position.y * pixelsPerUnit + Screen.height / 2f, position.z);
        }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone { get { return done; } }
    }

    public static class Application
    {
        internal static int currentLevel = -1;

        /// <summary>
        /// A settable field in this stub; in Unity internetReachability is a read-only property
        /// that reports the device's connection.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int loadedLevel { get { return currentLevel; } }

        /// <summary>
        /// The level is replaced at the end of this frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(index, null);
        }

        /// <summary>
        /// The level is replaced a few frames later; isDone turns true once it is.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation operation = new AsyncOperation();
            EngineHost.RequestLoad(EngineHost.LevelIndex(levelName), operation);
            return operation;
        }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            EngineHost.quitRequested = true;
        }

        /// <summary>
        /// Only logs the address in this stub; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
        }
    }

    /// <summary>
    /// Integer preferences kept in a plain text file of key=value lines. The file is
    /// PlayerPrefs.txt in the working folder unless the PLAYERPREFS_PATH environment variable
    /// names another.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int split = line.LastIndexOf('=');
                            int value;
                            if (split > 0 && int.TryParse(line.Substring(split + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                            {
                                values[line.Substring(0, split)] = value;
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes the whole file on every call in this stub; Unity keeps the change in memory and
        /// writes it to disk on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Write(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            string line = "ERROR " + message;
            EngineHost.errors.Add(line);
            EngineHost.Write(line);
        }
    }
}
