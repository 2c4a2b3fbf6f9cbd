using Assets.Source.Patterns;
using UnityEngine;

namespace Assets.Source.Core.Managers
{
    /// <summary>
    /// The program's start and the host of Run's coroutines. Created from CoreSettings.MainCore
    /// before the first scene loads; starts and drives the common workers.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Boot()
        {
            Instantiate(Get.CoreSettings.MainCore);
        }

        protected override void Init()
        {
            base.Init();
            ScriptableWorkersController.Init(Get.CoreSettings.CommonScriptableWorkers);
        }

        private void Update()
        {
            ScriptableWorkersController.Update();
        }

        private void FixedUpdate()
        {
            ScriptableWorkersController.FixedUpdate();
        }
    }
}
