/*
 * Covers assorted components run under the test host: the topdown and sidescroller cameras,
 * CoreSettings scene lookups and resource assets, RandomUtil and Shuffle, the Instantiator,
 * scriptable-object runtime state, UI sub-items, trigger forwarding, DontDestroyOnLoad, object
 * randomizing, line texture scrolling, Spine restarts and conditional logging. Most tests call
 * Boot so that the game manager exists, then drive frames with Host.Step and compare positions
 * within Near's tolerance. Off creates objects inactive, so components added to them see their
 * first enable only when the test activates the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source;
using Assets.Source.CommonWorkers;
using Assets.Source.Core.Gameplay.Sidescroller;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Misc;
using Assets.Source.Patterns.ScriptableObjects;
using Assets.Source.Settings;
using Assets.Source.UI;
using Assets.Source.Utils;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MiscTests : EngineTest
{
    /// <summary>
    /// Asset lookup for this type goes by its type name, as the registration under "Res" below
    /// shows.
    /// </summary>
    public class Res : ResourceScriptableObject<Res> { }
    /// <summary>
    /// Records every origin it applies and its own destruction, so the test can see when and in
    /// what order HandleNewOrigin and VOnDestroy run.
    /// </summary>
    public class Item : UISubItem<string>
    {
        public List<string> Seen = new List<string>();
        protected override void HandleNewOrigin() => Seen.Add(Origin);
        protected override void VOnDestroy() => Seen.Add("destroyed");
    }

    static void Boot() => TopdownGame.Start(() => { });
    static void Near(Vector3 e, Vector3 a, float tol = 1e-3f) => Assert.True((e - a).magnitude < tol, $"{e} vs {a}");
    static GameObject Off(string name) { var g = new GameObject(name); g.SetActive(false); return g; }

    [Fact]
    public void TopdownCameraFollowsInsideBoundsShakesBackAndWidensWhileInputHeld()
    {
        TopdownGame.Start();
        var cam = UnityEngine.Object.FindObjectOfType<CameraTopdown>();
        // With the ship's controller disabled, the test alone decides where the target goes.
        cam.Target.GetComponent<PlayerShipTopdown>().enabled = false;
        cam.Target.position = new Vector3(100, 5, 0);
        // A target at x=100 leaves the camera at rest at (30,5,-10), keeping its -10 z, with
        // orthographic size 8.
        Host.Step(250);
        Near(new Vector3(30, 5, -10), cam.transform.position);
        Assert.Equal(8, cam.Camera.orthographicSize, 3);

        // Default shake args move the camera away within ten steps, and it settles back at the
        // rest position within thirty more.
        cam.ShakePos(new CamShakeArgs());
        Host.Step(10);
        Assert.True((cam.transform.position - new Vector3(30, 5, -10)).magnitude > 0.01f);
        Host.Step(30);
        Near(new Vector3(30, 5, -10), cam.transform.position);

        // Holding both axes widens the view toward size 10. It is within 9.5..10 after 100 steps
        // and has converged after 400 more.
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 1);
        Host.Step(100);
        Assert.InRange(cam.Camera.orthographicSize, 9.5f, 10f);
        Host.Step(400);
        Assert.InRange(cam.Camera.orthographicSize, 9.99f, 10.0001f);
    }

    [Fact]
    public void SidescrollerCameraFollowsInXYKeepsItsZAndShakesBack()
    {
        Boot();
        var go = new GameObject("Cam");
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<CameraSidescroller>();
        cam.Camera = go.AddComponent<Camera>();
        cam.Target = new GameObject("T").transform;
        // The camera follows only x and y, so the target's z of 7 is ignored and the camera rests
        // at (4,2,-10).
        cam.Target.position = new Vector3(4, 2, 7);
        Host.Step(250);
        var rest = new Vector3(4, 2, -10);
        Near(rest, go.transform.position);
        cam.ShakePos(new CamShakeArgs());
        Host.Step(10);
        Assert.True((go.transform.position - rest).magnitude > 0.01f);
        Host.Step(30);
        Near(rest, go.transform.position);
    }

    [Fact]
    public void CoreSettingsMapsScenesBothWaysAndResourceAssetLoadsByTypeNameOnceRegistered()
    {
        var core = ScriptableObject.CreateInstance<CoreSettings>();
        core.SceneShells = new[] { new SceneShell { SceneIndex = 0, SceneType = GameSceneType.Topdown }, new SceneShell { SceneIndex = 3, SceneType = GameSceneType.Sidescroller } };
        // Shells map in both directions. An index with no shell, such as 7, gives Undefined, while
        // asking for the index of a type with no shell throws.
        Assert.Equal(3, core.GetSceneByType(GameSceneType.Sidescroller));
        Assert.Equal(GameSceneType.Topdown, core.GetSceneByIndex(0));
        Assert.Equal(GameSceneType.Undefined, core.GetSceneByIndex(7));
        Assert.Throws<InvalidOperationException>(() => core.GetSceneByType(GameSceneType.Undefined));

        // Asset stays null until something is registered under the type name.
        Assert.Null(Res.Asset);
        var res = ScriptableObject.CreateInstance<Res>();
        Host.RegisterAsset("Res", res);
        Assert.Same(res, Res.Asset);
    }

    [Fact]
    public void NonRepeatingRandomsAreDistinctAndInRangeAndIllegalRangesAreRefused()
    {
        for (var i = 0; i < 50; i++)
        {
            // The upper bound is exclusive: min 10 and max 16 draw from 10..15, and all five
            // values must differ.
            var r = RandomUtil.GenerateNonRepeatingRandoms(5, 10, 16);
            Assert.Equal(5, r.Distinct().Count());
            Assert.All(r, x => Assert.InRange(x, 10, 15));
        }
        // The range -3..2 holds exactly six values, so asking for six returns all of them.
        Assert.Equal(Enumerable.Range(-3, 6), RandomUtil.GenerateNonRepeatingRandoms(6, -3, 3).OrderBy(x => x));
        Assert.Equal(4, RandomUtil.GenerateNonRepeatingRandoms(4).Distinct().Count(x => x >= 0));
        // An empty range, a negative count, and a count larger than the range (6 from 0..4) each
        // throw ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => RandomUtil.GenerateNonRepeatingRandoms(1, 5, 5));
        Assert.Throws<ArgumentOutOfRangeException>(() => RandomUtil.GenerateNonRepeatingRandoms(-1, 0, 5));
        Assert.Throws<ArgumentOutOfRangeException>(() => RandomUtil.GenerateNonRepeatingRandoms(6, 0, 5));
    }

    [Fact]
    public void RollsFollowChancesAndWeightsWithZeroedAndEmptyCases()
    {
        int n = 4000, hits = 0, first = 0;
        for (var i = 0; i < n; i++)
        {
            // Over 4000 rolls, a 0.25 chance should hit about 1000 times. RollChances(1,3) picks
            // index 0 with weight 1 of 4, also about 1000. Both are accepted within 800..1200.
            if (RandomUtil.RollChance(0.25f)) hits++;
            if (RandomUtil.RollChances(1, 3) == 0) first++;
            Assert.True(RandomUtil.RollChance(1));
            // The predicate excludes index 1, so only index 0 is left to choose.
            Assert.Equal(0, RandomUtil.RollChances(i2 => i2 == 1, 1, 3));
        }
        Assert.InRange(hits, 800, 1200);
        Assert.InRange(first, 800, 1200);
        // All-zero weights return index 0, and no weights at all return -1.
        Assert.Equal(0, RandomUtil.RollChances(0, 0));
        Assert.Equal(-1, RandomUtil.RollChances());
    }

    [Fact]
    public void ShuffleReordersTheSameItemsAndCurrentTimeIsUnixSeconds()
    {
        var items = Enumerable.Range(0, 20).ToList();
        // Shuffle reorders in place. Five successive orders of 20 items are expected not to be all
        // the same, and sorting gives back 0..19.
        var orders = Enumerable.Range(0, 5).Select(_ => { items.Shuffle(); return string.Join(",", items); }).ToList();
        Assert.Equal(Enumerable.Range(0, 20), items.OrderBy(x => x));
        Assert.True(orders.Distinct().Count() > 1);
        // The reference second is read after GetCurrentTime, so the difference is 0, or -1 if a
        // second boundary passes in between.
        Assert.InRange(DateTimeUtil.GetCurrentTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 0);
    }

    [Fact]
    public void InstantiatorNamesPlacesParentsClonesAndRaisesOnInstantiate()
    {
        Boot();
        var prefab = Host.Prefab(() => new GameObject("Rock").AddComponent<BoxCollider2D>());
        var parent = new GameObject("P").transform;
        parent.position = new Vector3(10, 0, 0);
        var seen = new List<UnityEngine.Object>();
        Action<UnityEngine.Object, Transform> h = (o, t) => seen.Add(o);
        Instantiator.OnInstantiate += h;
        // The world position (1,2,0) under a parent at (10,0,0) gives the local position (-9,2,0).
        var clone = Instantiator.Instantiate(prefab, new Vector3(1, 2, 0), Quaternion.Euler(0, 0, 90), parent);
        var named = Instantiator.InstantiateGO("Named");
        Instantiator.OnInstantiate -= h;
        Assert.Equal("Rock", clone.name);
        Assert.NotSame(prefab, clone);
        Assert.Same(parent, clone.transform.parent);
        Near(new Vector3(1, 2, 0), clone.transform.position);
        Near(new Vector3(-9, 2, 0), clone.transform.localPosition);
        Assert.Equal(90, clone.transform.eulerAngles.z, 2);
        // OnInstantiate fires for both Instantiate and InstantiateGO in call order, and the clone
        // keeps the prefab's plain name.
        Assert.Equal(new UnityEngine.Object[] { clone, named }, seen);
    }

    [Fact]
    public void DeserialisingAssetsResetsFloatRuntimeValueAndEmptiesRuntimeSet()
    {
        var f = ScriptableObject.CreateInstance<FloatVariable>();
        f.InitialValue = 3;
        f.RuntimeValue = 9;
        // Instantiating a ScriptableObject makes a deserialised copy, and that copy's RuntimeValue
        // goes back to InitialValue, 3 rather than 9.
        Assert.Equal(3, UnityEngine.Object.Instantiate(f).RuntimeValue);

        var set = ScriptableObject.CreateInstance<WorkerTransformAttachment>();
        var a = new AttachedObject();
        // The second Add of the same item leaves a single entry, so removing a leaves one item.
        // The instantiated copy starts empty.
        set.Add(a);
        set.Add(a);
        set.Add(new AttachedObject());
        set.Remove(a);
        Assert.Single(set.Items);
        Assert.Empty(UnityEngine.Object.Instantiate(set).Items);
    }

    [Fact]
    public void SubItemAppliesOriginOnWakeAndSetAndReleasesOnDestroy()
    {
        Boot();
        var prefab = Host.Prefab(() => new GameObject("I").AddComponent<Item>());
        Assert.Empty(UnityEngine.Object.Instantiate(prefab).Seen);
        // The first clone had no origin and recorded nothing. With Origin "a", the clone applies
        // "a" on wake and then "b" from SetOrigin.
        prefab.Origin = "a";
        var item = UnityEngine.Object.Instantiate(prefab);
        item.SetOrigin("b");
        var released = new List<string>();
        item.OnRelease += () => released.Add(string.Join(",", item.Seen));
        UnityEngine.Object.Destroy(item.gameObject);
        Host.Step();
        // The snapshot holds "a,b" without "destroyed", so OnRelease runs before VOnDestroy.
        Assert.Equal(new[] { "a,b" }, released);
        Assert.Equal(new[] { "a", "b", "destroyed" }, item.Seen);
    }

    [Fact]
    public void CollisionDetectorForwardsTriggerEnterAndExit()
    {
        Boot();
        var det = new GameObject("D").AddComponent<CollisionDetector>();
        // The trigger overlaps the other collider at the origin on the first step. Moving the
        // other collider to x=5 ends the overlap on the next step.
        det.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        var other = new GameObject("O").AddComponent<CircleCollider2D>();
        var log = new List<string>();
        det.OnTEnter2D = c => log.Add("in " + c.name);
        det.OnTExit2D = c => log.Add("out " + c.name);
        Host.Step();
        other.transform.position = new Vector3(5, 0, 0);
        Host.Step();
        Assert.Equal(new[] { "in O", "out O" }, log);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsItsObjectAcrossASingleLoad()
    {
        Boot();
        var kept = new GameObject("K");
        kept.AddComponent<DontDestroyOnLoad>();
        var lost = new GameObject("L");
        // Loading scene 0 destroys the ordinary object, while the DontDestroyOnLoad component
        // keeps its own.
        SceneManager.LoadScene(0);
        Host.Step();
        // Unity's overloaded == reports destroyed objects as null.
        Assert.True(kept != null);
        Assert.True(lost == null);
    }

    [Fact]
    public void ObjectRandomizerScalesFromRecordedScaleAndTurnsInWholeDegrees()
    {
        Boot();
        var go = Off("R");
        go.transform.localScale = Vector3.one * 2;
        var r = go.AddComponent<ObjectRandomizer>();
        r.Root = go.transform;
        r.RandomScale = new Vector2(1.5f, 2);
        r.RandomizeRotation = true;
        for (var i = 0; i < 30; i++)
        {
            go.SetActive(true);
            var s = go.transform.localScale;
            var z = go.transform.localEulerAngles.z;
            // Each activation scales from the recorded scale of 2 by a factor in 1.5..2, which
            // gives 3..4 uniformly on all axes. The scale does not compound over the 30 cycles.
            Assert.InRange(s.x, 3f, 4f);
            Assert.Equal(s.x, s.z);
            // The z rotation must be a whole number of degrees.
            Assert.Equal(Math.Round(z), z, 2);
            go.SetActive(false);
        }
    }

    [Fact]
    public void LineRendererEffectScrollsItsOwnMaterialCopy()
    {
        Boot();
        var go = new GameObject("Line");
        var shared = new Material(Shader.Find("Line"));
        var line = go.AddComponent<LineRenderer>();
        line.sharedMaterial = shared;
        var fx = go.AddComponent<LineRendererEffect>();
        fx.LineRenderers = new[] { line };
        fx.OffsetTexture = true;
        fx.TextureOffsetSpeed = new Vector2(1, 0.5f);
        Host.Step(10);
        Near(new Vector3(0.2f, 0.1f), line.material.mainTextureOffset);
        // The effect scrolls the renderer's own material instance. Ten steps at speed (1,0.5)
        // reach (0.2,0.1), and the shared material stays at zero.
        Assert.Equal(Vector2.zero, shared.mainTextureOffset);
        // With OffsetTexture off, the offset freezes where it was.
        fx.OffsetTexture = false;
        Host.Step(10);
        Near(new Vector3(0.2f, 0.1f), line.material.mainTextureOffset);
    }

    [Fact]
    public void SkeletonPlayerRestartsItsAnimationOnEveryEnable()
    {
        Boot();
        var go = Off("S");
        var p = go.AddComponent<SkeletonAnimationPlayerOnEnable>();
        p.SkeletonAnimation = go.AddComponent<SkeletonAnimation>();
        // Enabling plays AnimationName on track 0 with the Loop flag.
        p.AnimationName = "Idle";
        p.Loop = true;
        go.SetActive(true);
        var state = p.SkeletonAnimation.state;
        Assert.True(state.GetCurrent(0).Loop);
        // Re-enabling after the test switches to Hit sets Idle playing again.
        state.SetAnimation(0, "Hit", false);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal("Idle", state.GetCurrent(0).Animation.Name);
    }

    [Fact]
    public void LogMsgPrintsOnlyWithDebugLogsOn()
    {
        Boot();
        var got = new List<string>();
        Application.LogCallback h = (m, s, t) => got.Add(m);
        Application.logMessageReceived += h;
        // Msg is dropped while DebugSettings.DebugLogs is off, so only "loud" reaches the log.
        Log.Msg("quiet");
        TopdownGame.Core.DebugSettings.DebugLogs = true;
        Log.Msg("loud");
        Application.logMessageReceived -= h;
        Assert.Equal(new[] { "loud" }, got);
    }
}
