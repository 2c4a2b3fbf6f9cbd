/*
 * Wrappers for Unity's immediate-mode GUILayout. Each row or column method opens a layout group,
 * runs the caller's drawing action and closes the group, so nested layouts can be written as
 * nested lambdas. Image draws a texture inside a size cap and can apply a temporary tint.
 * TabToggle draws a toggle with a button look and reports when a tab has just been selected.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public static class Lay
{
    public static void Row(System.Action action)
    {
        UnityEngine.GUILayout.BeginHorizontal();
        action.Invoke();
        UnityEngine.GUILayout.EndHorizontal();
    }
    
    public static void Row(GUIStyle style, System.Action action)
    {
        UnityEngine.GUILayout.BeginHorizontal(style);
        action.Invoke();
        UnityEngine.GUILayout.EndHorizontal();
    }

    public static void Row(System.Action action, params UnityEngine.GUILayoutOption[] options)
    {
        UnityEngine.GUILayout.BeginHorizontal(options);
        action.Invoke();
        UnityEngine.GUILayout.EndHorizontal();
    }

    public static void RowFlexible(System.Action action)
    {
        UnityEngine.GUILayout.BeginHorizontal();
        // Flexible space on both sides of the action pushes its controls to the horizontal centre
        // of the row.
        UnityEngine.GUILayout.FlexibleSpace();
        action.Invoke();
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.EndHorizontal();
    }

    public static void Column(System.Action action)
    {
        UnityEngine.GUILayout.BeginVertical();
        action.Invoke();
        UnityEngine.GUILayout.EndVertical();
    }

    public static void Column(GUIStyle style, System.Action action)
    {
        UnityEngine.GUILayout.BeginVertical(style);
        action.Invoke();
        UnityEngine.GUILayout.EndVertical();
    }

    public static void Column(System.Action action, params UnityEngine.GUILayoutOption[] options)
    {
        UnityEngine.GUILayout.BeginVertical(options);
        action.Invoke();
        UnityEngine.GUILayout.EndVertical();
    }

    public static void Image(Sprite sprite, int maxWidth, int maxHeight, Color? color = null)
    {
        // A null sprite draws nothing, so no layout space is taken for it.
        if (sprite == null)
            return;
        
        Image(sprite.texture, maxWidth, maxHeight, color);
    }
    
    public static void Image(Texture texture, int maxWidth, int maxHeight, Color? color = null)
    {
        // Saves the global GUI tint and restores it after drawing, so a per-image color doesn't
        // carry over to later controls. With color null, the current tint is used unchanged.
        var defaultColor = GUI.color;
        if (color != null)
            GUI.color = color.Value;

        GUILayout.Label(texture, GUILayout.MaxWidth(maxWidth), GUILayout.MaxHeight(maxHeight));

        GUI.color = defaultColor;
    }

    public static bool TabToggle(bool active, GUIContent content, System.Action becomeActiveCallback = null, params GUILayoutOption[] options)
    {
        TryInitStyles();
        // Keeps the incoming state so the callback runs only on a false-to-true change. Clicking a
        // tab that is already active turns it off and runs nothing.
        var cache = active;
        active = GUILayout.Toggle(active, content, STYLE_PAGE_TAB, options);
        if (!cache && active && becomeActiveCallback != null)
            becomeActiveCallback.Invoke();

        return active;
    }
        
    public static bool TabToggle(bool active, string content, System.Action becomeActiveCallback = null, params GUILayoutOption[] options)
        => TabToggle(active, new GUIContent(content), becomeActiveCallback, options);

    /// <summary>
    /// One style shared by every tab toggle, copied from the skin's button style so tabs look like
    /// buttons but keep toggle state.
    /// </summary>
    private static GUIStyle STYLE_PAGE_TAB;

    private static void TryInitStyles()
    {
        // Built on the first TabToggle call and reused after that.
        if (STYLE_PAGE_TAB != null) return;
        STYLE_PAGE_TAB = new GUIStyle(GUI.skin.button);
    }
}
