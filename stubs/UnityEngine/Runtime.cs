// Stand-in for the Unity engine (Time, Input, Touch, KeyCode, Screen, Application): clocks, input and screen set by the host per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, real, levelLoadTime;
        static bool smoothed;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; private set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime defaults to 0.02 but
        /// can be assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float time { get { return (float)timeD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }

        internal static void Advance(float dt, float scaled)
        {
            real += dt; timeD += scaled; deltaTime = scaled;
            smoothDeltaTime = smoothed ? smoothDeltaTime + (scaled - smoothDeltaTime) * 0.2f : scaled;
            smoothed = true;
        }
        internal static void Reset() { timeD = real = levelLoadTime = 0; smoothed = false; deltaTime = smoothDeltaTime = 0f; timeScale = 1f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public Touch(Vector2 position, TouchPhase phase = TouchPhase.Began, Vector2 deltaPosition = default(Vector2), int fingerId = 0)
        { this.position = position; this.phase = phase; this.deltaPosition = deltaPosition; this.fingerId = fingerId; }
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319 }

    // Keys and touches given by Engine.KeyDown/KeyUp/SetTouches hold for the next frame only.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        internal static void Clear() { down.Clear(); up.Clear(); touchList = new Touch[0]; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 640;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        // Loads run at the end of the frame (Engine.Frame); an additive load keeps loadedLevelName.
        public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel { get { return Engine.LoadPending; } }
        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Only prints a line and keeps running, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Console.Out.WriteLine("Application.Quit"); }
        /// <summary>
        /// Always Android, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
    }
}
