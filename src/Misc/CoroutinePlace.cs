namespace Assets.Source.Misc
{
    /// <summary>
    /// Groups of Run's coroutines that can be stopped together.
    /// </summary>
    public enum CoroutinePlace
    {
        Default,
        Gameplay,
        UI
    }
}
