// Stand-in for the Unity player's services (UnityEngine): input, time, levels, saved prefs, logging and
// the activity indicator hold what the host sets or record what the game asks; nothing reaches a device.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public enum KeyCode
    {
        None, Escape
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        /// Screen pixels from the bottom left.
        public Vector2 position;
    }

    /// What the host set for the current frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static KeyCode keyDown;

        public static int touchCount { get { return touches.Length; } }

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    /// The host adds frame time x timeScale to time each frame.
    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
    }

    /// LoadLevel and Quit are carried out by the host after the frame.
    public static class Application
    {
        public static int loadedLevel;
        public static string loadedLevelName;
        /// The level asked for this frame, by index or name; null when none.
        public static object levelToLoad;
        public static bool quit;

        public static void LoadLevel(int index)
        {
            levelToLoad = index;
        }

        public static void LoadLevel(string name)
        {
            levelToLoad = name;
        }

        public static void Quit()
        {
            quit = true;
        }
    }

    /// Ints kept for the whole run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            ints.TryGetValue(key, out value);
            return value;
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
        public static List<string> log = new List<string>();

        public static void Log(object message)
        {
            log.Add(message.ToString());
        }
    }

    public enum AndroidActivityIndicatorStyle
    {
        DontShow, Large
    }

    /// Records the activity indicator instead of showing it.
    public static class Handheld
    {
        public static AndroidActivityIndicatorStyle style;
        public static bool indicatorShown;

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
        {
            Handheld.style = style;
        }

        public static void StartActivityIndicator()
        {
            indicatorShown = true;
        }
    }
}
