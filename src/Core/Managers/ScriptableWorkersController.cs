using System.Collections.Generic;
using System.Linq;
using Assets.Source.Core.Interfaces;
using UnityEngine;

namespace Assets.Source.Core.Managers
{
    /// <summary>
    /// Holds the started worker assets and drives their updates.
    /// </summary>
    public static class ScriptableWorkersController
    {
        private static readonly List<IScriptableWorker> _workers = new List<IScriptableWorker>();

        /// <summary>
        /// Each worker's content is emptied before any Init, so a second start begins clean.
        /// </summary>
        public static void Init(IEnumerable<ScriptableObject> workers)
        {
            _workers.Clear();
            _workers.AddRange(workers.OfType<IScriptableWorker>());
            _workers.ForEach(worker => worker.ClearContent());
            _workers.ForEach(worker => worker.Init());
        }

        public static T Get<T>() where T : ScriptableObject => _workers.OfType<T>().FirstOrDefault();

        public static void Update() => _workers.ForEach(worker => worker.Update());

        public static void FixedUpdate() => _workers.ForEach(worker => worker.FixedUpdate());
    }
}
