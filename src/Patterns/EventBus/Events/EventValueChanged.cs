namespace Assets.Source.Patterns.EventBus.Events
{
  /// <summary>
  /// A generic global event helper to subscribe to some changes
  /// </summary>
  public class EventValueChanged<T> : EventBase
  {
    public T Old;
    public T New;
  }
}
