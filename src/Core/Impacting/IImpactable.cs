namespace Assets.Source.Core.Impacting
{
    /// <summary>
    /// An owner of effects.
    /// </summary>
    public interface IImpactable
    {
    }
}
