/*
 * Forwards Unity's 2D trigger enter and exit callbacks to two assignable delegates, so other code
 * can react to trigger contacts; with no delegate assigned, nothing happens.
 */
using Assets.Source.Patterns.EventBus.Events;
using UnityEngine;

namespace Assets.Source.Misc
{
  public class CollisionDetector : MonoBehaviour
  {
    public System.Action<Collider2D> OnTEnter2D;
    public System.Action<Collider2D> OnTExit2D;

    private void OnTriggerEnter2D(Collider2D collision)
    {
      OnTEnter2D?.Invoke(collision);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
      OnTExit2D?.Invoke(collision);
    }
  }
}
