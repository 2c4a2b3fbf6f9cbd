// Stand-in for Unity's engine (not Unity's code): the Host API - what the example and tests use to play Unity's part.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static List<string> Played { get; } = new List<string>();
        public static int Frame => Engine.frame;

        static string _path;
        public static string PersistentDataPath
        {
            get => _path ?? (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string e && e != "" ? e
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Topdown"));
            set => _path = value;
        }

        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void RegisterAsset(string name, Object asset) => assets[name] = asset;

        public static T Prefab<T>(Func<T> build)
        {
            Engine.prefabDepth++;
            try { return build(); } finally { Engine.prefabDepth--; }
        }

        public static void RegisterScene(int buildIndex, string name, Action build) => Engine.builders[buildIndex] = (name, build);
        public static void Start(int firstScene = 0) => Engine.Start(firstScene);
        public static void Step(int frames = 1)
        {
            if (!Engine.playing) throw new InvalidOperationException("Host.Step before Host.Start");
            for (var i = 0; i < frames; i++) Engine.Frame();
        }

        public static void Reset()
        {
            Engine.Reset();
            Input.axes.Clear();
            Input.mouse = default;
            Input.left = false;
            SetScreen(1080, 1920);
            Played.Clear();
            GUI.ResetInternal();
        }

        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetMouse(Vector2 screenPosition, bool leftButton) { Input.mouse = screenPosition; Input.left = leftButton; }
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
        public static void Click(Vector2 screenPosition, bool release = true) => EventSystems.EventSystem.ClickInternal(screenPosition, release);
        public static void ClickGUI(string text) => GUI.ClickInternal(text);
        public static void AddPersistentListener(UnityEventBase e, Object target, string methodName) => e.AddPersistentInternal(target, methodName);
    }
}
