/*
 * Exercises helper utilities under the test host: the Run scheduler and its coroutine places, the
 * global EBus and a standalone EventBus, effect stacks and the effect container, tween sets, and
 * the Lay immediate-mode GUI helpers. Tests that need the game manager first boot an empty topdown
 * scene. They then advance time with Host.Step and compare the recorded order of callbacks. The
 * constructor hooks Unity's log stream so that error-level messages collect in _errors, and
 * Dispose unhooks it before the base cleanup. Tests use that list to count exceptions thrown by
 * bus handlers or to assert that nothing failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Assets.Source.Core.Effecting;
using Assets.Source.Core.Impacting;
using Assets.Source.Core.Managers;
using Assets.Source.Misc;
using Assets.Source.Patterns.EventBus;
using Assets.Source.Patterns.EventBus.Events;
using Assets.Source.Patterns.EventBus.Extensions;
using Assets.Source.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : EngineTest
{
    /// <summary>
    /// These minimal subclasses give the generic APIs concrete types. SubEv derives from Ev so a
    /// test can check that subscribers to the base type do not receive the derived one.
    /// </summary>
    class Ev : EventBase { }
    class SubEv : Ev { }
    class Tracker : MonoDestroyTracker { }
    class Burn : Effect { }
    class Poison : Effect { }
    class Owner : IImpactable { }

    /// <summary>
    /// Each GUI pass draws a column holding a row of two images, the second with a null sprite,
    /// followed by a tab toggle. Calls counts the toggle's callback so the test can see when it
    /// fires.
    /// </summary>
    class LayGui : MonoBehaviour
    {
        public bool Tab;
        public int Calls;
        public Sprite Icon;
        void OnGUI() => Lay.Column(() =>
        {
            Lay.Row(() => { Lay.Image(Icon, 8, 8, Color.red); Lay.Image((Sprite)null, 8, 8); });
            Tab = Lay.TabToggle(Tab, "Tab", () => Calls++);
        });
    }

    /// <summary>
    /// An empty scene builder still creates the game manager that Run and EBus rely on.
    /// </summary>
    static void Empty() => TopdownGame.Start(() => { });

    /// <summary>
    /// Holds only LogType.Error messages, which is where exceptions from bus handlers are expected
    /// to surface instead of escaping Publish.
    /// </summary>
    readonly List<string> _errors = new List<string>();
    public HelperTests() => Application.logMessageReceived += Log;
    void Log(string m, string s, LogType t) { if (t == LogType.Error) _errors.Add(m); }
    /// <summary>
    /// Removing the handler from the static event first stops it from keeping this test instance
    /// reachable after the test ends.
    /// </summary>
    public override void Dispose() { Application.logMessageReceived -= Log; base.Dispose(); }
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-4f, $"{a} != {b}");

    /// <summary>
    /// Yields two frames before calling done, so it finishes well within the six steps the
    /// scheduler test advances.
    /// </summary>
    static IEnumerator Frames(Action done) { yield return null; yield return null; done(); }

    [Fact]
    public void RunAfterNextFixedUpdateAndCoroutineRunOnTheGameManagerAndStopByPlace()
    {
        Empty();
        var ran = new List<string>();
        Run.After(0.1f, () => ran.Add("after"), CoroutinePlace.Default);
        Run.NextFixedUpdate(() => ran.Add("fixed"));
        Run.Coroutine(Frames(() => ran.Add("routine")), CoroutinePlace.UI);
        Run.After(0.1f, () => ran.Add("gameplay"), CoroutinePlace.Gameplay);
        Run.NextFixedUpdate(() => ran.Add("gameplay fixed"), CoroutinePlace.Gameplay);
        // StopCoroutine takes the handle that After returned, so only this UI-place callback is
        // cancelled.
        Run.StopCoroutine(Run.After(0.1f, () => ran.Add("stopped"), CoroutinePlace.UI));
        // Cancels both Gameplay entries, the delayed one and the fixed-update one, while Default
        // and UI work keeps going.
        Run.StopAllCoroutinesByPlace(CoroutinePlace.Gameplay);
        Host.Step(6);
        // The fixed-update callback comes first, the two-frame routine next, and the 0.1 second
        // delay last. The stopped entry and both gameplay entries never appear.
        Assert.Equal(new[] { "fixed", "routine", "after" }, ran);

        // Deactivating the manager's GameObject halts the pending callback, and After then returns
        // null without starting anything, so the count stays at three.
        Run.After(0.1f, () => ran.Add("on disabled"), CoroutinePlace.Default);
        GameManager.Instance.gameObject.SetActive(false);
        Assert.Null(Run.After(0, () => ran.Add("late"), CoroutinePlace.Default));
        Host.Step(6);
        Assert.Equal(3, ran.Count);
    }

    [Fact]
    public void RunWithoutGameManagerStartsNothing()
    {
        // The callback scheduled before the manager is destroyed is dropped. Afterwards every Run
        // entry point returns null, and StopCoroutine accepts null without error.
        Empty();
        Run.After(0, () => { }, CoroutinePlace.Default);
        UnityEngine.Object.Destroy(GameManager.Instance.gameObject);
        Host.Step();
        Assert.Null(Run.Coroutine(Frames(() => { }), CoroutinePlace.Default));
        Assert.Null(Run.NextFixedUpdate(() => { }));
        Run.StopCoroutine(null);
    }

    [Fact]
    public void EBusDeliversExactTypesUntilUnsubscribedOrReleasedAndSurvivesAThrowingHandler()
    {
        var got = new List<string>();
        // Before the game starts there is no bus, so Subscribe returns null and this handler never
        // runs.
        Assert.Null(EBus.Subscribe<Ev>(e => got.Add("before play")));
        Empty();
        // This handler throws on each Ev delivery. The first and last publishes both reach it,
        // which is why exactly two "boom" errors are logged.
        EBus.Subscribe<Ev>(e => throw new InvalidOperationException("boom"));
        var token = EBus.Subscribe<Ev>(e => got.Add("token"));
        var tracker = new GameObject().AddComponent<Tracker>();
        // This subscription is bound to the tracker and is released once its GameObject is
        // destroyed and a frame has passed.
        EBus.Subscribe<Ev>(e => got.Add("tracked"), tracker);
        EBus.Publish(new Ev());
        // Delivery matches the exact type, so SubEv reaches none of the Ev subscribers.
        EBus.Publish(new SubEv());
        EBus.Unsubscribe(token);
        UnityEngine.Object.Destroy(tracker.gameObject);
        // The step lets the Destroy take effect, so the tracked handler is gone before the final
        // publish.
        Host.Step();
        EBus.Publish(new Ev());
        // Only the first Ev publish reaches token and tracked. The last publish finds token
        // unsubscribed and the tracker destroyed.
        Assert.Equal(new[] { "token", "tracked" }, got);
        Assert.Equal(2, _errors.FindAll(e => e.Contains("boom")).Count);
    }

    [Fact]
    public void EventBusExtensionPublishesTheDerivedTypeToTheHandlersSubscribedWhenThePassStarts()
    {
        var bus = new EventBus();
        var got = new List<string>();
        SubscriptionToken first = null;
        // The first handler unsubscribes itself during the first pass, yet the second still runs
        // in that pass. The second publish then reaches only the second handler, which gives
        // first, second, second.
        first = bus.Subscribe<SubEv>(e => { got.Add("first"); bus.Unsubscribe(first); });
        bus.Subscribe<SubEv>(e => got.Add("second"));
        // The extension method publishes through the given bus using the event's runtime type,
        // SubEv.
        new SubEv().Publish(bus);
        new SubEv().Publish(bus);
        Assert.Equal(new[] { "first", "second", "second" }, got);
    }

    [Fact]
    public void EventBusPublishAsyncDeliversOnAnotherThreadAndCallsBack()
    {
        var bus = new EventBus();
        var handlerThread = 0;
        var called = new ManualResetEventSlim();
        bus.Subscribe<Ev>(e => handlerThread = Thread.CurrentThread.ManagedThreadId);
        // The handler runs off the calling thread, then the callback sets the event. The
        // five-second wait bounds the test if the callback never comes.
        bus.PublishAsync(new Ev(), r => called.Set());
        Assert.True(called.Wait(5000));
        Assert.NotEqual(0, handlerThread);
        Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, handlerThread);
    }

    [Fact]
    public void EffectStacksFireOncePerUnitAndExpireAtZero()
    {
        var e = new Burn();
        var log = new List<string>();
        e.OnStackAdd += () => log.Add("+" + e.Stacks);
        e.OnStackSubtract += () => log.Add("-");
        e.OnExpire += () => log.Add("expired " + e.Stacks);
        // Each unit raises its event once, so Stack(2) logs two adds and Subtract(1) plus
        // Subtract(3) log four removals. OnExpire fires once, and each entry records the Stacks
        // value its handler saw.
        e.Stack(2);
        e.Subtract(1);
        e.Subtract(3);
        Assert.Equal(new[] { "+1", "+1", "-", "-", "-", "-", "expired -1" }, log);
    }

    [Fact]
    public void EffectContainerSubtractsTheFirstOfATypeAndDropsExpiredEffects()
    {
        var owner = new Owner();
        var c = new EffectContainer(owner);
        var added = new List<Effect>();
        Effect subtracted = null;
        c.OnAddEffect += added.Add;
        c.OnSubtractEffect += e => subtracted = e;
        Effect b1 = new Burn(), b2 = new Burn(), p = new Poison();
        // The assertions imply that each Add gives an effect one stack: b1 expires after one
        // Subtract, while b2, stacked once more, drops from 2 to 1.
        c.Add(b1);
        c.Add(b2);
        c.Add(p);
        b2.Stack(1);
        Assert.Equal(new[] { b1, b2, p }, added);
        Assert.Same(owner, p.Owner);
        Assert.Same(b1, c.Get<Burn>());
        // Subtract hits the first Burn in insertion order, reports it through OnSubtractEffect,
        // and drops it once it expires.
        c.Subtract<Burn>();
        Assert.Same(b1, subtracted);
        Assert.Equal(1, c.CountOf<Burn>());
        c.Subtract<Burn>();
        Assert.Same(b2, c.Get<Burn>());
        Assert.Equal(1, b2.Stacks);
        // Clear removes effects without touching their stacks, so the later Subtract<Poison> finds
        // nothing and p keeps one stack.
        c.Clear();
        c.Subtract<Poison>();
        Assert.False(c.Has<Poison>() || c.Has<Burn>());
        Assert.Equal(1, p.Stacks);
    }

    [Fact]
    public void LootFlightReachesTargetAndPumpScaleReturnsToStart()
    {
        Empty();
        var loot = new GameObject().transform;
        loot.position = new Vector3(5, 5, 0);
        var done = false;
        // The loot tween flies to TargetPos and then fires onComplete. The pump tween scales the
        // button up and back to one.
        Get.CommonPrefabs.TopdownPrefabs.Planet.TwLootFly.Apply(loot, new TweenSet.Args { TargetPos = new Vector3(1, -2, 0) }).onComplete = () => done = true;
        var button = new GameObject().transform;
        Get.Animations.TwPump.Apply(button);
        // After eight steps the pump is mid-way and above 1.1. Forty-three more steps let both
        // tweens finish.
        Host.Step(8);
        Assert.InRange(button.localScale.x, 1.1f, 1.3f);
        Host.Step(43);
        Assert.True(done);
        Near(new Vector3(1, -2, 0), loot.position);
        Near(Vector3.one, button.localScale);
    }

    [Fact]
    public void TweenSetAppliesStartAlphaAtOnceAndMovesRelativelyWithinCustomDuration()
    {
        Empty();
        var set = ScriptableObject.CreateInstance<TweenSet>();
        set.TargetFadeEnabled = set.SetStartAlpha = true;
        var image = new GameObject().AddComponent<Image>();
        var group = image.gameObject.AddComponent<CanvasGroup>();
        var t = image.transform;
        t.position = new Vector3(1, 1, 1);
        // Relative movement adds TargetPos to the start position, giving (1,1,1)+(2,0,1)=(3,1,2)
        // within the 0.2 custom duration.
        set.Apply(t, new TweenSet.Args { Graphic = image, CanvasGroup = group, TargetPos = new Vector3(2, 0, 1), IsRelativeMovement = true, CustomDuration = 0.2f });
        // SetStartAlpha puts both the Graphic and the CanvasGroup at alpha 0 during Apply itself,
        // and the target fade ends at 1.
        Assert.Equal(new[] { 0f, 0f }, new[] { image.color.a, group.alpha });
        Host.Step(11);
        Near(new Vector3(3, 1, 2), t.position);
        Assert.Equal(new[] { 1f, 1f }, new[] { image.color.a, group.alpha });
    }

    [Fact]
    public void TweenSetBlendedWorldMoveReachesTheTargetAndStopsWithItsSequence()
    {
        Empty();
        var set = ScriptableObject.CreateInstance<TweenSet>();
        // A blended custom move goes to TargetPos as an absolute world position, from (0,0,4) to
        // (1,2,1).
        set.BlendCustomMove = true;
        var t = new GameObject().transform;
        t.position = new Vector3(0, 0, 4);
        set.Apply(t, new TweenSet.Args { TargetPos = new Vector3(1, 2, 1), CustomDuration = 0.2f });
        Host.Step(11);
        Near(new Vector3(1, 2, 1), t.position);
        // Killing the returned sequence straight away means the move back to the origin never
        // happens.
        set.Apply(t, new TweenSet.Args { TargetPos = new Vector3(0, 0, 0), CustomDuration = 0.2f }).Kill();
        Host.Step(11);
        Near(new Vector3(1, 2, 1), t.position);
    }

    [Fact]
    public void LayDrawsRowsColumnsImagesAndTabToggleCallsBackOnlyWhenTurningOn()
    {
        Empty();
        var gui = new GameObject().AddComponent<LayGui>();
        // The image label uses the texture's name, so this sprite shows up as "label: Icon".
        gui.Icon = Sprite.Create(new Texture2D(8, 8) { name = "Icon" }, new Rect(0, 0, 8, 8), Vector2.zero);
        // The first pass draws only the sprite label and the toggle in its off state; the
        // null-sprite image adds nothing to GUI.Drawn.
        Host.Step();
        Assert.Equal(new[] { "label: Icon", "toggle: Tab off" }, GUI.Drawn);
        // Click, no click, click: the toggle turns on, stays on, then turns off. The callback
        // fires only on turning on, so Calls ends at 1.
        foreach (var click in new[] { true, false, true })
        {
            if (click) Host.ClickGUI("Tab");
            Host.Step();
        }
        // GUI.color is back to white after the red-tinted image, and no errors were logged.
        Assert.False(gui.Tab);
        Assert.Equal(1, gui.Calls);
        Assert.Equal(Color.white, GUI.color);
        Assert.Empty(_errors);
    }
}
