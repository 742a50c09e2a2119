// Stand-in for the Unity engine's player and device: time, keys, screen, platform, saved settings,
// the console, and Host, the frame loop that the engine would run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        W,
        LeftArrow,
        RightArrow,
        UpArrow,
        Escape
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public enum ScreenOrientation
    {
        Portrait,
        PortraitUpsideDown,
        Landscape
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    /// <summary>
    /// The keys that the host pressed and released between frames.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }

    /// <summary>
    /// Set by the host, as the device would.
    /// </summary>
    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Landscape;
    }

    /// <summary>
    /// The platform is set by the host; Quit and OpenURL only keep what was asked.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }
    }

    /// <summary>
    /// Kept in memory for as long as the process runs, through Host.Reset.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// The engine's part that the host drives: frames, keys, the Android activity, and a restart.
    /// </summary>
    public static class Host
    {
        #region 变量
        public static AndroidJavaObject activity = new AndroidJavaObject();
        private static readonly Action<MonoBehaviour> start = behaviour =>
        {
            behaviour.started = true;
            behaviour.Send("Start");
        };
        #endregion

        #region 方法
        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key))
                Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key))
                Input.up.Add(key);
        }

        /// <summary>
        /// One frame of that many seconds: pending Starts, Updates, coroutines, LateUpdates.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Each(start);
            Each(behaviour => behaviour.Send("Update"));
            Each(behaviour => behaviour.StepCoroutines());
            Each(behaviour => behaviour.Send("LateUpdate"));
            Input.down.Clear();
            Input.up.Clear();
        }

        private static void Each(Action<MonoBehaviour> action)
        {
            List<MonoBehaviour> behaviours = GameObject.all.ToList().SelectMany(item => item.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // Start once for each behaviour, the rest only after it; one that wakes later in the
                // frame waits for the next.
                if (behaviour && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy
                    && behaviour.started != (action == start))
                    action(behaviour);
            }
        }

        /// <summary>
        /// The game quits: every object goes, time, keys and the activity start anew, PlayerPrefs
        /// stay.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                if (gameObject && gameObject.transform.parent == null)
                    Object.DestroyImmediate(gameObject);
            }
            Time.timeScale = 1f;
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            activity = new AndroidJavaObject();
            Application.quitRequested = false;
            Application.openedURLs.Clear();
        }
        #endregion
    }
}
