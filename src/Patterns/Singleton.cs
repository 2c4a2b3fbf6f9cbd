using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Source.Patterns
{
    /// <summary>
    /// One live instance per type, found in the loaded scenes when none is held or the held one was
    /// destroyed.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance => _instance != null ? _instance : FindInstance();

        public static T FindInstance()
        {
            return _instance = FindObjectOfType<T>();
        }

        protected virtual void Awake()
        {
            _instance = this as T;
            SceneManager.sceneLoaded += HandleLoadedLevel;
            Init();
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= HandleLoadedLevel;
        }

        protected virtual void Init()
        {
        }

        protected virtual void HandleLoadedLevel(Scene scene, LoadSceneMode mode)
        {
        }
    }
}
