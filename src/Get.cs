/*
 * Static shortcuts to game-wide configuration and services. The settings properties all reach
 * through the CoreSettings asset supplied by ResourceScriptableObject, and each one reads it again
 * on every access instead of caching it. Scenes and Progress are shorthands for Worker<T>, which
 * forwards to ScriptableWorkersController. DebugLogsOn is the flag that Log.Msg checks.
 */
using Assets.Source.CommonWorkers;
using Assets.Source.Content.UI.Canvases;
using Assets.Source.Content.Workers;
using Assets.Source.Core.Managers;
using Assets.Source.Misc;
using Assets.Source.Patterns;
using Assets.Source.Settings;
using Assets.Source.UI;
using UnityEngine;

// ReSharper disable once CheckNamespace
public static class Get
{
    public static bool DebugLogsOn => DebugSettings.DebugLogs;

    /// <summary>
    /// The null-conditional makes this null when no UITopdownCanvas singleton instance exists,
    /// instead of throwing.
    /// </summary>
    public static UICanvasController MainUI =>
        Singleton<UITopdownCanvas>.Instance?.Controller;

    public static CoreSettings CoreSettings => ResourceScriptableObject<CoreSettings>.Asset;
    public static MechanicSettings MechanicSettings => CoreSettings.MechanicSettings;
    public static UISettings UISettings => CoreSettings.UISettings;
    public static DebugSettings DebugSettings => CoreSettings.DebugSettings;
    public static PrefabSettings CommonPrefabs => CoreSettings.PrefabSettings;
    public static ArtSettings Art => CoreSettings.ArtSettings;
    public static IconSettings Icons => CoreSettings.IconSettings;
    public static AnimationSettings Animations => CoreSettings.AnimationSettings;
    public static WorkerScenes Scenes => Worker<WorkerScenes>();
    public static WorkerPlayerProgress Progress => Worker<WorkerPlayerProgress>();
    public static T Worker<T>() where T : ScriptableObject => ScriptableWorkersController.Get<T>();
}
