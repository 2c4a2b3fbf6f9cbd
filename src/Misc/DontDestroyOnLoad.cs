/*
 * Keeps this component's GameObject alive across scene loads, marking it in Awake.
 */
using UnityEngine;

namespace Assets.Source.Misc
{
  public class DontDestroyOnLoad : MonoBehaviour
  {
    void Awake()
    {
      UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }
  }
}
