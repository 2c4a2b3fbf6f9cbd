using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.General
{
    /// <summary>
    /// Placed in a scene: when the scene starts it hands its common prefabs and scenes to preload
    /// to WorkerScenes.
    /// </summary>
    public class SceneEntry : MonoBehaviour
    {
        public List<GameObject> CommonPrefabs = new List<GameObject>();
        public List<GameSceneType> ScenesToPreload = new List<GameSceneType>();

        private void Start()
        {
            Get.Scenes.UseSceneEntry(this);
        }
    }
}
