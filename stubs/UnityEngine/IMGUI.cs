// Stand-in for Unity's IMGUI (not Unity's code): GUI/GUILayout record what is drawn each frame and report host clicks.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyle
    {
        public FontStyle fontStyle;
        public int fontSize;
        public GUIStyle() { }
        /// <summary>
        /// Only fontStyle and fontSize are copied, whereas Unity's copy constructor copies every
        /// property of the style.
        /// </summary>
        public GUIStyle(GUIStyle other) { fontStyle = other.fontStyle; fontSize = other.fontSize; }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle button = new GUIStyle(), toggle = new GUIStyle(), label = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) => this.text = text;
        public GUIContent(Texture image) => this.image = image;
    }

    public sealed class GUILayoutOption { } // sizes are not laid out here

    public static class GUI
    {
        static readonly List<string> _drawn = new List<string>(), _clicks = new List<string>();
        static GUISkin _skin;
        static int _depth; // open groups and layout groups

        public static Color color = Color.white;
        public static GUISkin skin => _skin != null ? _skin : _skin = ScriptableObject.CreateInstance<GUISkin>();
        // What the last OnGUI pass drew, e.g. "button: Warm", "toggle: Tab1 on", "label: Score".
        public static IReadOnlyList<string> Drawn => _drawn;

        /// <summary>
        /// Nothing is clipped or offset here. The group only raises the depth that EndFrameInternal
        /// checks for balance, while Unity also clips drawing to the rectangle and shifts it.
        /// </summary>
        public static void BeginGroup(Rect position) => _depth++;
        public static void EndGroup() => _depth--;

        internal static void ClickInternal(string text) => _clicks.Add(text);
        internal static void BeginFrameInternal() { _drawn.Clear(); _depth = 0; }
        internal static void EndFrameInternal()
        {
            // A click only lasts for the next pass; unbalanced Begin/End is reported as Unity does.
            _clicks.Clear();
            if (_depth != 0) Debug.LogError(_depth > 0 ? "GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced."
                : "GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced.");
        }
        internal static void ResetInternal() { _drawn.Clear(); _clicks.Clear(); _depth = 0; color = Color.white; }

        internal static void Group(int change) => _depth += change;
        internal static void Draw(string entry) => _drawn.Add(entry);
        internal static bool Clicked(string text) => text != null && _clicks.Remove(text);
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => Button(new GUIContent(text), options);
        /// <summary>
        /// Reads no mouse: this returns true only when Host.ClickGUI queued this exact text for the
        /// pass. The click is consumed, so a second button with the same text in that pass gets
        /// false.
        /// </summary>
        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            GUI.Draw("button: " + content.text);
            return GUI.Clicked(content.text);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Toggle(value, new GUIContent(text), null, options);
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => Toggle(value, new GUIContent(text), style, options);
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            if (GUI.Clicked(content.text)) value = !value;
            GUI.Draw("toggle: " + content.text + (value ? " on" : " off"));
            return value;
        }

        public static void Label(string text, params GUILayoutOption[] options) => Label(new GUIContent(text), options);
        public static void Label(Texture image, params GUILayoutOption[] options) => Label(new GUIContent(image), options);
        public static void Label(GUIContent content, params GUILayoutOption[] options) =>
            GUI.Draw("label: " + (content.text ?? (content.image != null ? content.image.name : "")));

        public static void BeginHorizontal(params GUILayoutOption[] options) => GUI.Group(1);
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => GUI.Group(1);
        public static void EndHorizontal() => GUI.Group(-1);
        public static void BeginVertical(params GUILayoutOption[] options) => GUI.Group(1);
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) => GUI.Group(1);
        public static void EndVertical() => GUI.Group(-1);
        public static void FlexibleSpace() { }
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();
        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption();
    }
}
