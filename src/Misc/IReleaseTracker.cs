using UnityEngine;

namespace Assets.Source.Misc
{
  /// <summary>
  /// <p>Classes which should track one more object lifetime</p>
  /// <p>Helps check if one object released/deactivated/unloaded to explicitly unsubscribe from some another one. </p>
  /// <p>Example: ShowHideAnimation subscribes to GameObject</p>
  /// <p>Each show/hide leads additional subscribe and memory gets */in your life*/ leak. </p>
  /// <p>Proper way is just unsubscribe on destroy, show/hide invocations</p> 
  /// </summary>
  public interface IReleaseTracker
  {
    event System.Action OnRelease;
  }

  /// <summary>
  /// Raises OnRelease when Unity destroys the component. Subclasses override VOnDestroy, because
  /// OnDestroy is private here.
  /// </summary>
  public abstract class MonoDestroyTracker : MonoBehaviour, IReleaseTracker
  {
    private void OnDestroy()
    {
      // Listeners run before the subclass cleanup.
      OnRelease?.Invoke();
      VOnDestroy();
    }

    public event System.Action OnRelease;

    protected virtual void VOnDestroy()
    {
    }
  }
}
