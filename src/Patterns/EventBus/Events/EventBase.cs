namespace Assets.Source.Patterns.EventBus.Events
{
  /// <summary>
  ///   Used on global and bus events. Derive from this class and
  ///   subscribe to the existing type.
  /// </summary>
  public abstract class EventBase
  {
    protected EventBase()
    {
    }
  }

  /// <summary>
  ///   Event that happens before or/and after something.
  /// </summary>
  public class EventPrePost : EventBase
  {
    /// <summary>
    /// True when raised before the action, false when raised after it.
    /// </summary>
    public bool PreFactum;
  }
}
