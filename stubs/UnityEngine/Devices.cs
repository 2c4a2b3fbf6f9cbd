// Stand-in for Unity's engine (not Unity's code): Time, Input, Screen, Camera, Application, Resources and Debug, driven by Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 here, unlike Unity, where it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Engine.time;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        internal static bool left;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Only button 0 can ever read as held here, unlike Unity, which also reports the right and
        /// middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && left;
        public static Vector3 mousePosition => mouse;
    }

    public static class Screen
    {
        internal static int w = 1080, h = 1920;
        public static int width => w;
        public static int height => h;
    }

    // Orthographic and unrotated.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            var k = orthographicSize / (Screen.height / 2f);
            return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static bool isPlaying => Engine.playing;
        public static string persistentDataPath { get { var p = Host.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string m, LogType t)
        {
            // The stack trace argument is always an empty string here, unlike Unity, which passes
            // the trace text.
            try { logMessageReceived?.Invoke(m, "", t); } catch (Exception e) { Console.Out.WriteLine("[Exception] " + e); }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path) => Host.assets.TryGetValue(path, out var a) ? a : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log, "Log");
        public static void LogWarning(object message) => Write(message, LogType.Warning, "Warning");
        public static void LogError(object message) => Write(message, LogType.Error, "Error");
        static void Write(object m, LogType t, string tag)
        {
            var s = m?.ToString() ?? "Null";
            Console.Out.WriteLine($"[{tag}] {s}");
            Application.Raise(s, t);
        }
    }
}
