/*
 * Serializable camera shake settings: duration, strength, vibrato count and randomness.
 */
namespace Assets.Source.Misc
{
  [System.Serializable]
  public class CamShakeArgs
  {
    public float Duration = 0.5f;
    public float Strength = 0.4f;
    public int Vibrato = 7;
    public float Randomness = 90;
  }
}
