/*
 * Pooled line-renderer visual effect. When the pool spawns it, it can schedule its own release
 * after ReleaseDelay seconds. Each frame it can scroll the texture offset of every collected line
 * renderer's material. The renderer array is refilled from child components whenever the inspector
 * validates the component.
 */
using Assets.Source.Misc.VFX;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Misc
{
  public class LineRendererEffect : MonoBehaviour, IPoolObject, IVFX
  {
    public LineRenderer[] LineRenderers;

    public bool AutoReleaseAfterDelay = true;
    public float ReleaseDelay = 2;

    public bool OffsetTexture;
    public Vector2 TextureOffsetSpeed;

    void OnValidate()
    {
      LineRenderers = GetComponentsInChildren<LineRenderer>();
    }

    public void OnSpawnFromPool()
    {
      if (AutoReleaseAfterDelay)
        this.After(ReleaseDelay, () => this.Release());
    }

    public void OnReturnToPool()
    {
    }

    void Update()
    {
      if (OffsetTexture)
      {
        foreach (var lineRenderer in LineRenderers)
        {
          // The offset moves by speed times frame time, so a speed of (0.5, 0) shifts it half a
          // texture unit per second.
          lineRenderer.material.mainTextureOffset += TextureOffsetSpeed * Time.deltaTime;
        }
      }
    }

    GameObject IPoolObject.gameObject => gameObject;
    Transform IPoolObject.transform => transform;
    void IVFX.Release() => this.Release();
  }
}
