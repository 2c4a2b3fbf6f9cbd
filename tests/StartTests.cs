/*
 * Tests startup and scene flow: TopdownGame.Start registering the first scene, preloading,
 * activating and reloading through Get.Scenes, player progress saved with protobuf, the transform
 * attachment worker, and sounds from a ship shot and an asteroid explosion. When a test appends a
 * scene shell, _shells keeps the original array. Dispose restores it after the base cleanup so
 * later tests see the unchanged settings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Source;
using Assets.Source.CommonWorkers;
using Assets.Source.Content.Workers;
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Core.Data.SaveData;
using Assets.Source.General;
using Assets.Source.Misc;
using Assets.Source.Settings;
using Assets.Source.UI;
using Assets.Source.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : EngineTest
{
    SceneShell[] _shells;
    public override void Dispose() { base.Dispose(); if (_shells != null) TopdownGame.Core.SceneShells = _shells; }

    static void Empty() => TopdownGame.Start(() => { });
    static GameObject Go(string n = "g") => new GameObject(n);

    [Fact]
    public void StartRegistersTheFirstScenePublishesItAndStartsTheWorkersAndRun()
    {
        Empty();
        var got = new List<GameSceneType>();
        // The subscription made after the first start is still live after Host.Reset, so the
        // second start publishes exactly one Topdown scene event to it.
        var token = EBus.Subscribe<EventSceneLoaded>(e => got.Add(e.Type));
        Host.Reset();
        Empty();
        EBus.Unsubscribe(token);
        Assert.Equal(GameSceneType.Topdown, Assert.Single(got));
        Assert.Equal(GameSceneType.Topdown, Get.Scenes.LastActiveSceneType);
        Assert.Equal(SceneManager.GetActiveScene(), Get.Scenes[GameSceneType.Topdown]);
        // The common workers are exactly the scenes worker, the progress worker and the attachment
        // worker, in that order.
        Assert.Equal(TopdownGame.Core.CommonScriptableWorkers, new ScriptableObject[] { Get.Scenes, Get.Progress, Get.Worker<WorkerTransformAttachment>() });
        var ran = 0;
        Run.After(0.1f, () => ran++, CoroutinePlace.Default);
        Host.Step(6);
        Assert.Equal(1, ran);
    }

    [Fact]
    public void ScenesPreloadOnceActivateReloadAndSpawnCommonPrefabsOnce()
    {
        var builds = 0;
        // builds counts how many times the Sidescroller scene's builder runs.
        Host.RegisterScene(1, "Side", () => { builds++; Go("SideRoot"); });
        var common = Host.Prefab(() => Go("CommonThing"));
        TopdownGame.Start(() =>
        {
            TopdownGame.BuildScene();
            for (var i = 0; i < 2; i++)
            {
                var entry = Go("Entry").AddComponent<SceneEntry>();
                entry.CommonPrefabs.Add(common);
                entry.ScenesToPreload.Add(GameSceneType.Sidescroller);
            }
        });
        // Keeps the original shells for Dispose, then maps Sidescroller to build index 1.
        _shells = TopdownGame.Core.SceneShells;
        TopdownGame.Core.SceneShells = _shells.Append(new SceneShell { SceneIndex = 1, SceneType = GameSceneType.Sidescroller }).ToArray();
        var scenes = Get.Scenes;
        // Both SceneEntry objects ask to preload the same scene and spawn the same common prefab.
        // Even so, the scene is built once and a single clone exists, placed in the Common scene.
        scenes.TryPreloadScene(GameSceneType.Sidescroller);
        Host.Step();
        Assert.Equal(1, builds);
        Assert.True(scenes[GameSceneType.Sidescroller].isLoaded);
        var clones = Object.FindObjectsOfType<Transform>().Where(t => t.name == "CommonThing(Clone)").ToList();
        Assert.Single(clones);
        Assert.Equal("Common", clones[0].gameObject.scene.name);

        var got = new List<GameSceneType>();
        var token = EBus.Subscribe<EventSceneLoaded>(e => got.Add(e.Type));
        var video = Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Start");
        Assert.NotEqual(UIElementState.Closed, video.State);
        // Activating twice publishes only one event, and the start video dialogue begins closing.
        scenes.ActivateScene(GameSceneType.Sidescroller);
        scenes.ActivateScene(GameSceneType.Sidescroller);
        EBus.Unsubscribe(token);
        Assert.Equal(GameSceneType.Sidescroller, Assert.Single(got));
        Assert.Equal(GameSceneType.Sidescroller, scenes.LastActiveSceneType);
        Assert.Contains(video.State, new[] { UIElementState.TransitionClose, UIElementState.Closed });

        var ship = Object.FindObjectOfType<PlayerShipTopdown>();
        // Reloading rebuilds the active Sidescroller scene. The builder runs a second time, the
        // topdown ship is gone, and build index 1 stays active.
        scenes.ReloadScene();
        Host.Step();
        Assert.Equal(2, builds);
        Assert.True(ship == null);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ProgressStartsNewSavesWithProtobufLoadsOnNextStartAndResets()
    {
        var path = WorkerPlayerProgress.ProgressDataPath;
        // Sets an unsaved Hearts value and then restarts, so only data that was saved survives.
        void Restart(int unsaved) { Get.Progress.Data.Hearts = unsaved; Host.Reset(); Empty(); }
        File.Delete(path);
        Empty();
        Get.Progress.Data.Hearts = 5;
        Get.Progress.SaveProgress();
        Restart(7);
        Assert.Equal(5, Get.Progress.Data.Hearts);
        using (var f = File.OpenRead(path)) Assert.Equal(5, ProtoBuf.Serializer.Deserialize<ProgressData>(f).Hearts);
        // ResetProgress saves the zeroed data, so the next start reads 0 hearts.
        Get.Progress.ResetProgress();
        Restart(7);
        Assert.Equal(0, Get.Progress.Data.Hearts);
        // With no file, the start begins fresh with 0 hearts and does not write a file.
        File.Delete(path);
        Restart(7);
        Assert.Equal(0, Get.Progress.Data.Hearts);
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void AttachedTransformFollowsTargetWithOffsetAndRotation()
    {
        Empty();
        var w = Get.Worker<WorkerTransformAttachment>();
        var target = Go().transform;
        var f = Go().transform;
        // The offset is added unrotated. (2,3,0)+(0,1,0) gives (2,4,0) even though the target is
        // turned 90 degrees, and the rotation is copied.
        w.AttachTransform(new AttachedObject { ThisTransform = f, TargetTransform = target, Offset = Vector3.up, CopyRotation = true });
        target.position = new Vector3(2, 3, 0);
        target.rotation = Quaternion.Euler(0, 0, 90);
        Host.Step();
        Assert.Equal(new Vector3(2, 4, 0), f.position);
        Assert.Equal(90, f.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void AttachmentDropsWhenEitherSideIsGoneOrInactiveOrTargetReturnsToPool()
    {
        Empty();
        var w = Get.Worker<WorkerTransformAttachment>();
        // The third argument lets the worker drop a pair whose follower is inactive. Every pair
        // here uses true except "kept".
        Transform Pair(string name, Transform t, bool drop = true) { var f = Go(name).transform; w.AttachTransform(f, t, drop); return f; }
        var t = Go().transform;
        Pair("followerOff", t).gameObject.SetActive(false);
        Object.Destroy(Pair("followerGone", t).gameObject);
        var gone = Go();
        Pair("targetGone", gone.transform);
        Object.Destroy(gone);
        var off = Go();
        Pair("targetOff", off.transform);
        off.SetActive(false);
        var loot = Get.CommonPrefabs.TopdownPrefabs.PlanetLootPickup.Spawn();
        Pair("targetPooled", loot.transform);
        // Because this pair passes false, its inactive follower still tracks the target and ends
        // at (1,0,0).
        var keep = Pair("kept", t, false);
        keep.gameObject.SetActive(false);
        Pair("targetOffAtStart", off.transform);
        Host.Step();
        loot.Release();
        t.position = Vector3.right;
        Host.Step();
        // Every other pair is dropped: an inactive or destroyed follower, a destroyed or inactive
        // target (including one already inactive when attached), and a target released to the
        // pool.
        Assert.Equal(new[] { "kept" }, w.Items.Select(i => i.ThisTransform.name));
        Assert.Equal(Vector3.right, keep.position);
    }

    [Fact]
    public void ShipShotAndAsteroidExplosionPlayOnTheEffectsSource()
    {
        TopdownGame.Start();
        Host.Step(150);
        // Holding the mouse at (100,1800) for one step fires a shot. The asteroid spawned on the
        // ship then explodes.
        Host.SetMouse(new Vector2(100, 1800), true);
        Host.Step();
        Host.SetMouse(default, false);
        Host.Step(30);
        var ship = GameManagerTopdown.Instance.Player;
        Get.CommonPrefabs.TopdownPrefabs.Asteroids[0].Spawn(ship.transform.position);
        Host.Step();
        // With the engine sound and video entries filtered out, what remains is the shot followed
        // by the explosion.
        Assert.Equal(new[] { "audio: Shoot", "audio: Explosion" }, Host.Played.Where(p => p != "audio: Engine" && !p.StartsWith("video")));
    }
}
