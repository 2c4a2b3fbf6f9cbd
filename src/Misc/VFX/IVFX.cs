using Assets.Source.Patterns.ObjectPool;

namespace Assets.Source.Misc.VFX
{
    /// <summary>
    /// A pooled visual effect that can send itself back to its pool.
    /// </summary>
    public interface IVFX : IPoolObject
    {
        void Release();
    }
}
