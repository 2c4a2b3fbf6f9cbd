using UnityEngine;

// ReSharper disable once CheckNamespace
public static class Log
{
    public static void Msg(string s)
    {
        // Messages are dropped unless DebugLogs is on. The caller still builds the string.
        if (!Get.DebugLogsOn) return;
        Debug.Log(s);
    }
}
