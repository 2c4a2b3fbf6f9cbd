/*
 * Central settings asset that references every other settings asset, a core prefab and the common
 * worker assets, plus a table that maps scene indices to scene types.
 */
using System;
using System.Linq;
using Assets.Source.Misc;
using UnityEngine;

namespace Assets.Source.Settings
{
    [Serializable]
    public class SceneShell
    {
        public int SceneIndex;
        public GameSceneType SceneType;
    }
    
    public class CoreSettings : ResourceScriptableObject<CoreSettings>
    {
        public ScriptableObject[] CommonScriptableWorkers;
        
        public GameObject MainCore;
        public SceneShell[] SceneShells;

        #region Assets

        public AnimationSettings AnimationSettings;
        public ArtSettings ArtSettings;
        public DebugSettings DebugSettings;
        public IconSettings IconSettings;
        public MechanicSettings MechanicSettings;
        public PrefabSettings PrefabSettings;
        public UISettings UISettings;

        #endregion

        public int GetSceneByType(GameSceneType type)
        {
            // First throws InvalidOperationException when no shell has the type, so every type
            // requested here must appear in SceneShells.
            return SceneShells.First(shell => shell.SceneType == type).SceneIndex;
        }

        public GameSceneType GetSceneByIndex(int index)
        {
            // Unlike the lookup by type, an unknown index gives GameSceneType.Undefined instead of
            // throwing.
            return SceneShells.FirstOrDefault(s => s.SceneIndex == index)?.SceneType ?? GameSceneType.Undefined;
        }
    }
}
