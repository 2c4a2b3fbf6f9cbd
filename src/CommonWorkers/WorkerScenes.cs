/*
 * Tracks which game scenes are loaded, keyed by scene type, and keeps a separate "Common" scene
 * for shared objects. On init it records the scene that was active at startup and publishes an
 * EventSceneLoaded for it. UseSceneEntry spawns each common prefab once into the Common scene,
 * then preloads the listed scenes additively. ActivateScene loads the scene if needed, records it
 * as last active, publishes the event and closes open dialogues. It does not change Unity's active
 * scene. The scene lookup is static and shared by all instances, and VClearContent empties it.
 */
using Assets.Source.General;
using Assets.Source.Patterns.ScriptableObjects;
using Assets.Source.Settings;
using Assets.Source.UI;
using Assets.Source.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Source.CommonWorkers
{
    public class WorkerScenes : Worker
    {
        /// <summary>
        /// Static, so scenes recorded by any instance are visible to all until VClearContent runs.
        /// </summary>
        private static Dictionary<GameSceneType, Scene> _scenesLookup = new Dictionary<GameSceneType, Scene>();
        /// <summary>
        /// Maps each prefab asset to its spawned instance, so a prefab listed in several entries is
        /// instantiated only once per worker.
        /// </summary>
        private Dictionary<GameObject, GameObject> _spawnedCommonLookup = new Dictionary<GameObject, GameObject>();

        private static Scene _commonScene;
        public static Scene CommonScene
        {
            get
            {
                // A default Scene handle is not loaded, so the first access creates the scene, and
                // later accesses reuse it while it stays loaded.
                if (_commonScene.isLoaded)
                {
                    return _commonScene;
                }
                else
                {
                    return _commonScene = SceneManager.CreateScene("Common");
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type that was never recorded by HandleFirstScene or
        /// TryPreloadScene.
        /// </summary>
        public Scene this[GameSceneType type] => _scenesLookup[type];
        public GameSceneType LastActiveSceneType { get; private set; }

        protected override void VClearContent()
        {
            base.VClearContent();
            _scenesLookup.Clear();
        }

        protected override void VInit()
        {
            base.VInit();
            HandleFirstScene();
        }

        private void HandleFirstScene()
        {
            var buildIndex = SceneManager.GetActiveScene().buildIndex;
            LastActiveSceneType = Get.CoreSettings.GetSceneByIndex(buildIndex);
            _scenesLookup.Add(LastActiveSceneType, SceneManager.GetSceneByBuildIndex(buildIndex));
            EBus.Publish(new EventSceneLoaded()
            {
                Type = LastActiveSceneType
            });
        }

        public void UseSceneEntry(SceneEntry entry)
        {
            foreach (var commonPrefab in entry.CommonPrefabs)
            {
                if (!_spawnedCommonLookup.ContainsKey(commonPrefab))
                {
                    var go = Object.Instantiate(commonPrefab);
                    _spawnedCommonLookup.Add(commonPrefab, go);
                    MoveToCommon(go);
                }
            }

            foreach (var type in entry.ScenesToPreload)
            {
                TryPreloadScene(type);
            }
        }

        public void TryPreloadScene(GameSceneType type)
        {
            if (_scenesLookup.ContainsKey(type))
            {
                return;
            }

            var buildIndex = Get.CoreSettings.GetSceneByType(type);
            // Unity completes LoadScene on a later frame, so the handle stored next may refer to a
            // scene that is still loading.
            SceneManager.LoadScene(buildIndex, LoadSceneMode.Additive);
            _scenesLookup.Add(type, SceneManager.GetSceneByBuildIndex(buildIndex));
        }

        public void ActivateScene(GameSceneType type)
        {
            // Re-activating the current type does nothing, so no duplicate event is published and
            // dialogues stay open.
            if (LastActiveSceneType == type)
            {
                return;
            }

            TryPreloadScene(type);
            LastActiveSceneType = type;
            EBus.Publish(new EventSceneLoaded()
            {
                Type = type
            });

            UIUtils.CloseAllDialogues(false);
        }

        public void ReloadScene()
        {
            // Uses single mode, which unloads every loaded scene and loads only this one.
            SceneManager.LoadScene(_scenesLookup[LastActiveSceneType].buildIndex);
        }

        public static void MoveToCommon(GameObject go)
        {
            // MoveGameObjectToScene only accepts root objects, so the object is detached from any
            // parent first.
            go.transform.SetParent(null);
            SceneManager.MoveGameObjectToScene(go, CommonScene);
        }
    }
}
