/*
 * A pooled visual effect. Awake records the initial local scale and rotation. OnSpawnFromPool
 * restores them and can schedule a return to the pool. OnReturnToPool reactivates every special
 * part, so the next spawn starts with all of them visible. In the editor, OnValidate refills
 * ParticleSystems from the children, and SetPlaying and Replay act on that list.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Misc.VFX;
using Assets.Source.Patterns.ObjectPool;
using Spine.Unity;
using UnityEngine;

public class VFXEffect : MonoBehaviour, IVFX
{
    public List<GameObject> SpecialParts;
    public List<ParticleSystem> ParticleSystems;
    public Animator[] Animators;
    public Renderer[] Renderers;
    public ParticleSystem[] SpecialPS;
    public SkeletonAnimation[] SkeletonAnimations;

    public bool AutoReleaseAfterDelay = true;
    public float ReleaseDelay = 2f;

    private Vector3 _initialScale;
    private Quaternion _initialRotation;

    private void Awake()
    {
        _initialScale = transform.localScale;
        _initialRotation = transform.localRotation;
    }

    /// <summary>
    /// Overwrites any manual edits to ParticleSystems with the active child systems each time the
    /// component is validated in the editor.
    /// </summary>
    private void OnValidate() =>
        ParticleSystems = GetComponentsInChildren<ParticleSystem>().ToList();

    /// <summary>
    /// Starts from the recorded scale and rotation, and goes back to the pool after ReleaseDelay
    /// when AutoReleaseAfterDelay is set.
    /// </summary>
    public void OnSpawnFromPool()
    {
        transform.localScale = _initialScale;
        transform.localRotation = _initialRotation;
        if (AutoReleaseAfterDelay)
            ReleaseAfterDelay();
    }

    /// <summary>
    /// Returns this effect to the pool through the Release extension once ReleaseDelay seconds have
    /// passed on the After timer.
    /// </summary>
    public void ReleaseAfterDelay() => this.After(ReleaseDelay, () => this.Release());

    public void OnReturnToPool()
    {
        foreach (var specialPart in SpecialParts) 
            specialPart.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// The index must be inside SpecialParts. Deactivated parts come back on when the effect
    /// returns to the pool.
    /// </summary>
    public void SetSpecialPartActive(int index, bool active) => SpecialParts[index].SetActive(active);
    
    public void SetPlaying(bool active) => ParticleSystems.ForEach(p => p.SetPlaying(active));

    public void Replay() => ParticleSystems.ForEach(p =>
    {
        p.SetPlaying(false);
        p.SetPlaying(true);
    });

    #region IVFX

    /// <summary>
    /// The explicit member can't be reached through this, so the call goes to the Release extension
    /// method.
    /// </summary>
    void IVFX.Release() => this.Release();

    GameObject IPoolObject.gameObject => gameObject;
    Transform IPoolObject.transform => transform;

    #endregion
}
