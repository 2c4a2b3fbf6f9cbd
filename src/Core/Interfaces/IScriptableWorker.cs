namespace Assets.Source.Core.Interfaces
{
    /// <summary>
    /// A worker asset driven by ScriptableWorkersController.
    /// </summary>
    public interface IScriptableWorker
    {
        void Init();
        void Update();
        void FixedUpdate();
        void ClearContent();
    }
}
