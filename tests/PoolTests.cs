/*
 * Tests the object pool: PoolManager with its Spawn and Release extensions, the lower-level
 * MonoPool, the ObjectPoolTest debug panel, pooled effects from asteroids, pickups and
 * EffectWithVfx, and PoolItemsGroup. Probe implements IPoolObject and writes its spawn and return
 * callbacks into a static log that Boot clears. Released checks that a returned object is inactive
 * and parented under the manager's Root.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Content.UI.Components;
using Assets.Source.Core.Effecting;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PoolTests : EngineTest
{
    /// <summary>
    /// The log is static and shared by every clone, so entries from all instances interleave in
    /// call order.
    /// </summary>
    public class Probe : MonoBehaviour, IPoolObject
    {
        public static List<string> Log = new List<string>();
        public void OnSpawnFromPool() => Log.Add("spawn");
        public void OnReturnToPool() => Log.Add("pool");
    }

    /// <summary>
    /// A concrete subclass, so the test can construct an EffectWithVfx for a target and a VFX
    /// object.
    /// </summary>
    class Fx : EffectWithVfx { public Fx(Transform t, VFXEffect v) : base(t, v) { } }

    static PoolManager Boot(System.Action scene = null)
    {
        Probe.Log.Clear();
        TopdownGame.Start(scene ?? (() => { }));
        return Singleton<PoolManager>.Instance;
    }

    static Probe NewPrefab() => Host.Prefab(() => new GameObject("P").AddComponent<Probe>());

    /// <summary>
    /// Collects every log message received after the call.
    /// </summary>
    static List<string> Logs()
    {
        var l = new List<string>();
        Application.logMessageReceived += (c, s, t) => l.Add(c);
        return l;
    }

    static void Released(Component c, PoolManager pm)
    {
        Assert.False(c.gameObject.activeSelf);
        Assert.Same(pm.Root, c.transform.parent);
    }

    [Fact]
    public void PoolManagerReusesReleasedClonesFifoAndRunsReleaseHandlersOnceBeforeThePool()
    {
        var pm = Boot();
        var p = NewPrefab();
        // Warm makes two clones under Root, and the two spawns reuse them, so Root still holds
        // two.
        pm.Warm(p, 2);
        var a = p.Spawn();
        var b = p.Spawn();
        Assert.Equal(2, pm.Root.GetComponentsInChildren<Probe>(true).Length);
        Assert.True(a.gameObject.activeSelf);
        Assert.Equal(new[] { "spawn", "spawn" }, Probe.Log);
        a.AddOnReleaseHandler(o => Probe.Log.Add("handler"));
        pm.OnAfterRelease += o => Probe.Log.Add("after");
        var tween = a.transform.DOMoveX(5, 1);
        Host.Step();
        Probe.Log.Clear();
        // Release runs the object's own handler, then OnReturnToPool, then OnAfterRelease. It also
        // kills the tween running on the transform.
        Assert.True(a.Release());
        Assert.Equal(new[] { "handler", "pool", "after" }, Probe.Log);
        Assert.False(tween.IsActive());
        Released(a, pm);
        // Released clones come back first in, first out: a, then b.
        b.Release();
        Assert.Same(a, p.Spawn());
        Assert.Same(b, p.Spawn());
        Probe.Log.Clear();
        var logs = Logs();
        // A second Release of the same clone returns false and logs "already in pool", with no
        // further pool callback.
        a.Release();
        Assert.False(a.Release());
        Assert.Equal(new[] { "pool" }, Probe.Log.Where(s => s != "after"));
        // A plain Instantiate is unknown to the manager. Release returns false and logs that no
        // pool was found, yet it still deactivates the object.
        var stranger = Object.Instantiate(p);
        Assert.False(pm.Release(stranger));
        Assert.False(stranger.gameObject.activeSelf);
        Assert.Equal(new[] { "Clone already in pool: P", "No pool found for clone: P(Clone)" }, logs);
    }

    [Fact]
    public void MonoPoolSpawnsTheLastPooledFirstWarmsWhenEmptyAndReleaseAllPoolsEverything()
    {
        Boot();
        var root = new GameObject("R").transform;
        var p = NewPrefab();
        // Released objects go under the given root.
        var pool = new MonoPool<Probe>(root);
        var a = pool.WarmPool(p);
        var b = pool.WarmPool(p);
        // SpawnFirst returns the most recently pooled object first, b and then a. Once the pool is
        // empty, it creates a new object, c.
        Assert.Same(b, pool.SpawnFirst(p));
        Assert.Same(a, pool.SpawnFirst(p));
        var c = pool.SpawnFirst(p);
        Assert.True(c.gameObject.activeSelf);
        // ReleaseAll puts a back under root even though the test detached it.
        a.transform.SetParent(null);
        pool.ReleaseAll();
        Assert.Empty(pool.SpawnedObjects);
        Assert.Equal(3, pool.PooledObjects.Count);
        Assert.All(pool.PooledObjects, o => Assert.False(o.gameObject.activeSelf));
        Assert.Same(root, a.transform.parent);
        Assert.Equal("spawn spawn spawn pool pool pool", string.Join(" ", Probe.Log));
    }

    [Fact]
    public void DebugPanelButtonsWarmSpawnAndReleaseThroughThePoolManager()
    {
        var pm = Boot();
        var panel = new GameObject("Panel").AddComponent<ObjectPoolTest>();
        panel.Prefab = NewPrefab().gameObject;
        // Warm creates one inactive clone under Root. Spawn then activates that same clone.
        Host.ClickGUI("Warm");
        Host.Step();
        var clone = pm.Root.GetComponentsInChildren<Probe>(true).Single();
        Assert.False(clone.gameObject.activeSelf);
        Host.ClickGUI("Spawn");
        Host.Step();
        Assert.Same(clone, pm.Root.GetComponentsInChildren<Probe>().Single());
        // The Release button returns every object in ToRelease.
        panel.ToRelease = new List<GameObject> { clone.gameObject };
        Host.ClickGUI("Release");
        Host.Step();
        Released(clone, pm);
        Assert.Equal("spawn pool", string.Join(" ", Probe.Log));
    }

    [Fact]
    public void AsteroidAndPickupEffectsSpawnWhereHitFaceTheShipAndReturnToTheirPools()
    {
        // Builds the full scene. The asteroid at 0.8 and the health pickup at -0.8 are hit on the
        // first step, and their effects appear at those points with the ship's 90 degree rotation.
        var pm = Boot(TopdownGame.BuildScene);
        var prefabs = TopdownGame.Core.PrefabSettings.TopdownPrefabs;
        var ship = GameObject.Find("PlayerShip").transform;
        ship.rotation = Quaternion.Euler(0, 0, 90);
        var rock = prefabs.Asteroids[0].Spawn(new Vector3(0.8f, 0, 0));
        prefabs.HealthRestorer.Spawn(new Vector3(-0.8f, 0, 0));
        Host.Step();
        var boom = GameObject.Find("Explosion").transform;
        var heal = GameObject.Find("HealEffect").transform;
        Assert.False(rock.gameObject.activeSelf);
        Assert.Equal(new Vector3(0.8f, 0, 0), boom.position);
        Assert.Equal(new Vector3(-0.8f, 0, 0), heal.position);
        Assert.Equal(90, boom.eulerAngles.z, 2);
        Assert.Equal(90, heal.eulerAngles.z, 2);
        // The heal effect follows the ship to its new position, while the explosion stays where it
        // was spawned.
        ship.position = new Vector3(0, 3, 0);
        Host.Step(95);
        Assert.Equal(ship.position, heal.position);
        Assert.Equal(new Vector3(0.8f, 0, 0), boom.position);
        // Both effects are back in the pool by step 101.
        Host.Step(6);
        Released(boom, pm);
        Released(heal, pm);
    }

    [Fact]
    public void EffectWithVfxAttachesItToTheTargetAndReleasesItAfterTheFirstStackLost()
    {
        var pm = Boot();
        var vfx = Host.Prefab(() =>
        {
            var v = Object.Instantiate(TopdownGame.Core.PrefabSettings.TopdownPrefabs.HealthRestorer.VFXDestruction);
            // Auto-release is off, so only the effect decides when the VFX returns to the pool.
            v.AutoReleaseAfterDelay = false;
            return v;
        }).Spawn();
        vfx.SetPlaying(true);
        var target = new GameObject("T").transform;
        var fx = new Fx(target, vfx);
        fx.Stack(1);
        target.position = Vector3.one;
        Host.Step(150);
        Assert.Equal(Vector3.one, vfx.transform.position);
        Assert.True(vfx.gameObject.activeSelf);
        // Losing the stack stops the particles at once, but the object stays active through 95
        // more steps.
        fx.Subtract(1);
        Assert.False(vfx.ParticleSystems[0].isPlaying);
        Host.Step(95);
        Assert.True(vfx.gameObject.activeSelf);
        Host.Step(6);
        Released(vfx, pm);
    }

    [Fact]
    public void PoolItemsGroupRefreshReleasesTheOldBatchAndParentsTheNewUnderItsRoot()
    {
        var pm = Boot();
        var p = NewPrefab();
        var root = new GameObject("R").transform;
        var n = 2;
        // The spawn delegate captures n, so later changes to n set the batch size for the next
        // Refresh.
        var group = new PoolItemsGroup<Probe>(root, () => Enumerable.Range(0, n).Select(i => p.Spawn()).ToList());
        group.Refresh();
        var first = root.GetComponentsInChildren<Probe>();
        Assert.Equal(2, first.Length);
        // The second Refresh releases the old batch before spawning. The log therefore reads
        // spawn, spawn, then pool, pool, then one spawn.
        n = 1;
        group.Refresh();
        var now = root.GetComponentsInChildren<Probe>(true).Single();
        Released(first.Single(f => f != now), pm);
        // The clone that was not reused must be back in the pool.
        Assert.Equal("spawn spawn pool pool spawn", string.Join(" ", Probe.Log));
    }
}
