using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

// ReSharper disable once CheckNamespace
public class UnityFakeEditorUtils  
{
    // ---
    // --- Selection
    // ---

    public static GameObject[] SelectionObjects { get; }

    // ---
    // --- Drawing text
    // ---

    public static void DrawTextSimple(Vector3 pos, string s, Color c) 
        => UnityFakeEditorUtils.DrawTextSimple(pos, s, c, FontStyle.Normal, 10);
    
    public static void DrawTextSimple(Vector3 pos, string s, Color c, FontStyle fontStyle, int fontSize)
    {}  
    
    public static void DrawText(GUISkin guiSkin, string text, Vector3 position, Color? color = null,
        int fontSize = 0, float yOffset = 0)
    {}

    // --- 
    // --- Prefabs utils
    // --- 
    
    public static GameObject GetPrefab(GameObject clone) => null;
    
    public static GameObject ConnectToPrefab(GameObject target, GameObject prefab) => null;
}
