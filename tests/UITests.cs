/*
 * Exercises the game's UI through xUnit tests on a hosted engine: dialogue and panel layers on a
 * canvas controller, the click blocker, element animations, an image fader, click-and-hold input,
 * aspect-driven layout helpers, a window caller, a Spine play-on-enable helper and the ship's
 * input gate. Helpers fill prefab fields by name, assemble a canvas with both layers, and add
 * components to inactive objects so their fields are set before they wake. Every test starts the
 * game through TopdownGame.Start (directly or via Ui or Fader), then drives time and input with
 * Host and checks states, sibling order, colors, positions and scales.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Content.Tweens;
using Assets.Source.Content.UI;
using Assets.Source.Content.UI.Canvases;
using Assets.Source.Content.UI.Components;
using Assets.Source.Content.UI.Dialogues;
using Assets.Source.Content.UI.Panels;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.UI;
using Assets.Source.UI.Layers;
using Assets.Source.Utils;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Assets.Source.UI.UIElementState;

public class UITests : EngineTest
{
	/// <summary>
	/// Empty dialogue subtype; it is registered as a prefab in some tests and left out of the layer
	/// test to exercise failed lookups.
	/// </summary>
	public class Pop : UIBaseDialogue { }
	static readonly Vector2 Empty = new Vector2(50, 50);
	/// <summary>
	/// Empty prefab list for canvases that need no panels.
	/// </summary>
	static readonly UIElementBase[] None = new UIElementBase[0];

	/// <summary>
	/// Builds an element prefab of type T with fields set by name. init makes it open when its
	/// layer starts, id is the explicit ID used for lookups, noAuto keeps blocker clicks from
	/// closing it, and subs lists elements that open and close with it. UIAnimations starts empty;
	/// AnimEl replaces it when animations are under test.
	/// </summary>
	static T El<T>(bool init = false, string id = "default", bool noAuto = false, params UIElementBase[] subs) where T : UIElementBase => Host.Prefab(() =>
	{
		var e = new GameObject(typeof(T).Name).AddComponent<T>();
		foreach (var (f, v) in new (string, object)[] { ("_openedInitially", init), ("_explicitID", id), ("_preventAutoClose", noAuto), ("UIAnimations", new UIAnimation[0]), ("SubElementPrefabs", subs) })
			TopdownGame.Set(e, f, v);
		return e;
	});

	/// <summary>
	/// States come back in argument order, so one Assert.Equal checks several elements.
	/// </summary>
	static UIElementState[] S(params IUIElement[] e) => e.Select(x => x.State).ToArray();

	/// <summary>
	/// Builds an EventSystem and a canvas whose controller gets a panel layer and a dialogue layer,
	/// each fed its prefab list. The blocker is a 1080x1920 image at alpha 0.6 inside the dialogue
	/// layer, with an ImageFader over it and a Button for clicks. The controller is read back from
	/// Get.MainUI after startup.
	/// </summary>
	static UICanvasController Ui(UIElementBase[] panels, params UIElementBase[] dialogues)
	{
		TopdownGame.Start(() =>
		{
			new GameObject().AddComponent<EventSystem>();
			var b = Img(null, 540, 960, 0.6f);
			var go = new GameObject("Canvas", typeof(Canvas));
			var c = go.AddComponent<UICanvasController>();
			go.AddComponent<UITopdownCanvas>().Controller = c;
			(c.PanelLayer = new GameObject().AddComponent<UIPanelLayer>()).Prefabs = panels.ToList();
			var d = c.DialogueLayer = new GameObject().AddComponent<UIDialogueLayer>();
			d.transform.SetParent(go.transform);
			d.Prefabs = dialogues.ToList();
			// With false the image keeps its local position (540, 960) instead of converting from
			// world space.
			b.transform.SetParent(d.transform, false);
			b.rectTransform.sizeDelta = new Vector2(1080, 1920);
			(d.Blocker = b.gameObject.AddComponent<ImageFader>()).Images = new List<Image> { b };
			d.BlockerBtn = b.gameObject.AddComponent<Button>();
		});
		return Get.MainUI;
	}

	/// <summary>
	/// Creates a 100x100 white image at local (x, y) with alpha a; a null parent leaves it at the
	/// scene root.
	/// </summary>
	static Image Img(Transform parent, float x = 0, float y = 0, float a = 1)
	{
		var i = new GameObject().AddComponent<Image>();
		i.transform.SetParent(parent, false);
		i.transform.localPosition = new Vector3(x, y);
		i.rectTransform.sizeDelta = new Vector2(100, 100);
		i.color = new Color(1, 1, 1, a);
		return i;
	}

	[Fact]
	public void CanvasOpensDialogueWithItsSubPanelAndClosesBoth()
	{
		// The sub panel is both a panel prefab and the dialogue's sub-element, so opening the
		// dialogue drives the instance the panel layer holds under "b".
		var sub = El<UIBasePanel>(id: "b");
		var ui = Ui(new[] { El<UIBasePanel>(true), sub }, El<UIBaseDialogue>(subs: sub));
		var hud = ui.PanelLayer.Get<UIBasePanel>();
		var b = ui.PanelLayer.Get<UIBasePanel>("b");
		var dlg = ui.OpenDialogue<UIBaseDialogue>();
		// hud was built with init true, so it is already Opened; the dialogue and its sub panel
		// start their transitions together.
		Assert.Equal(new[] { Opened, TransitionOpen, TransitionOpen }, S(hud, dlg, b));
		Host.Step(26);
		Assert.Equal(new[] { Opened, Opened }, S(dlg, b));
		ui.Close<UIBaseDialogue>();
		Assert.Equal(new[] { TransitionClose, TransitionClose }, S(dlg, b));
		Host.Step(26);
		Assert.Equal(new[] { Closed, Closed }, S(dlg, b));
		Assert.False(dlg.gameObject.activeSelf || b.gameObject.activeSelf);
		Assert.True(hud.gameObject.activeSelf);
		// A full cycle, then a reopen only 10 steps into a close: both must still reach Opened and
		// be active.
		ui.OpenDialogue<UIBaseDialogue>();
		Host.Step(26);
		ui.Close<UIBaseDialogue>();
		Host.Step(10);
		ui.OpenDialogue<UIBaseDialogue>();
		Host.Step(26);
		Assert.Equal(new[] { Opened, Opened }, S(dlg, b));
		Assert.True(dlg.gameObject.activeSelf && b.gameObject.activeSelf);
	}

	[Fact]
	public void LayersPickElementsByIdOpenOnceAndCloseAllButExceptions()
	{
		var sub = El<UIBasePanel>(id: "b");
		var ui = Ui(new[] { El<UIBasePanel>(), sub }, El<UIBaseDialogue>(subs: sub), El<UIBaseDialogue>(id: "x"));
		var a = ui.PanelLayer.Get<UIBasePanel>();
		// The third argument opens b instantly, so it is Opened with no steps, while the other
		// panel was not opened initially and stays Closed.
		var b = ui.OpenPanel<UIBasePanel>("b", null, true);
		Assert.Equal(new[] { Closed, Opened }, S(a, b));
		// TryClose returns the element it closed and starts a non-instant close.
		Assert.Same(b, ui.TryClose(typeof(UIBasePanel), "b"));
		Assert.Equal(TransitionClose, b.State);
		var x = ui.Open(typeof(UIBaseDialogue), "x");
		// ID and state are compared as strings so one assertion covers both.
		Assert.Equal(new[] { "x", TransitionOpen + "" }, new[] { x.ExplicitID, x.State + "" });
		// No Pop prefab exists here: TryClose returns null, so ?? falls through to Open, which
		// must also return null; the generic OpenDialogue throws KeyNotFoundException instead.
		Assert.Null(ui.TryClose(typeof(Pop)) ?? ui.Open(typeof(Pop)));
		Assert.Throws<KeyNotFoundException>(() => ui.OpenDialogue<Pop>());
		var dlg = ui.DialogueLayer.Get<UIBaseDialogue>();
		// Three opens spread over 26 steps must raise OnOpenStart once and leave the sub-element
		// list holding only b.
		var n = 0;
		dlg.OnOpenStart += () => n++;
		dlg.Open();
		Host.Step(10);
		dlg.Open();
		Host.Step(16);
		ui.Open(typeof(UIBaseDialogue));
		Assert.Equal(new[] { 1, 1 }, new[] { n, dlg.ConnectedElements.Count });
		Assert.Equal(Opened, dlg.State);
		// Instant close of every dialogue except x; b closes with its dialogue.
		ui.DialogueLayer.CloseAll(true, x);
		Assert.Equal(new[] { Closed, Closed, Opened }, S(dlg, b, x));
	}

	[Fact]
	public void BlockerClickClosesTopDialogueUnlessPrevented()
	{
		var ui = Ui(None, El<UIBaseDialogue>(), El<Pop>(noAuto: true));
		var layer = ui.DialogueLayer;
		var blocker = layer.Blocker.Images[0];
		var dlg = ui.OpenDialogue<UIBaseDialogue>();
		Assert.True(layer.BlockerActive && blocker.raycastTarget);
		var pop = ui.OpenDialogue<Pop>();
		// Sibling index sets draw and hit order; the blocker sits directly under the top dialogue,
		// here between dlg and pop.
		int I(Component c) => c.transform.GetSiblingIndex();
		Assert.True(I(dlg) < I(blocker) && I(blocker) < I(pop));
		// pop was built with noAuto, so a blocker click leaves it opening.
		Host.Click(Empty);
		Assert.Equal(TransitionOpen, pop.State);
		// Once pop closes it drops below dlg and the blocker serves dlg, which the next click
		// starts closing.
		ui.Close<Pop>();
		Assert.True(I(pop) < I(dlg));
		Host.Click(Empty);
		Assert.Equal(TransitionClose, dlg.State);
		// The blocker stays on while the last dialogue is closing and turns off, with raycasts,
		// one step later.
		Assert.True(layer.BlockerActive);
		Host.Step(1);
		Assert.False(layer.BlockerActive || blocker.raycastTarget);
		// Open, close and open within one step must still leave the blocker on once the step
		// resolves.
		ui.OpenDialogue<Pop>();
		ui.Close<Pop>();
		ui.OpenDialogue<Pop>();
		Host.Step(1);
		Assert.True(layer.BlockerActive && blocker.raycastTarget);
	}

	[Fact]
	public void BlockerFadesInToItsSceneAlphaAndOut()
	{
		var ui = Ui(None, El<Pop>());
		// The fade must return to the 0.6 alpha the image had in the scene, not to 1, and reach 0
		// on close.
		var a = ui.DialogueLayer.Blocker.Images[0];
		ui.OpenDialogue<Pop>();
		Host.Step(30);
		Assert.Equal(0.6f, a.color.a, 3);
		ui.Close<Pop>();
		Host.Step(30);
		Assert.Equal(0, a.color.a);
	}

	/// <summary>
	/// Dialogue with a body image at (100, 200), alpha 0.8. The popup scales it by curves offset
	/// from 1: in from 0.5 to 1 over 0.3, out to 0.5 over 0.1. With popupOnly the popup also fades
	/// the image after a 0.2 delay and nothing else is added; otherwise a fade and a move from y
	/// -500 to 2500 are added, timed by custom durations or by tween data.
	/// </summary>
	static UIBaseDialogue AnimEl(bool custom, bool popupOnly = false) => Host.Prefab(() =>
	{
		var e = El<UIBaseDialogue>();
		var body = Img(e.transform, 100, 200, 0.8f);
		var go = body.gameObject;
		var pop = go.AddComponent<UIAnimPopup>();
		var pd = pop.Data = ScriptableObject.CreateInstance<UITweenDataPopup>();
		(pd.DurationIn, pd.DurationOut, pop.ScaleTransform, pop.CanvasGroups) = (0.3f, 0.1f, body.transform, new CanvasGroup[0]);
		(pd.ScaleInCurve, pd.ScaleOutCurve) = (AxisCurveSet.EaseInOut(0, -0.5f, 1, 0), AxisCurveSet.EaseInOut(0, 0, 1, -0.5f));
		(pop.Images, pop.OpenDelay) = popupOnly ? (new[] { body }, 0.2f) : (new Image[0], 0);
		e.UIAnimations = new UIAnimation[] { pop };
		if (popupOnly) return e;
		var fade = go.AddComponent<UIAnimFade>();
		var move = go.AddComponent<UIAnimMove>();
		(fade.Images, fade.CanvasGroups, move.RectTransform) = (new[] { body }, new CanvasGroup[0], body.rectTransform);
		(move.From, move.To) = (new Vector2(100, -500), new Vector2(100, 2500));
		if (custom)
			(fade.CustomMode, move.CustomMode, fade.CustomDurationIn, fade.CustomDurationOut, move.CustomDurationIn, move.CustomDurationOut) = (true, true, 1, 2, 1.5f, 1);
		else
		{
			var fd = fade.Data = ScriptableObject.CreateInstance<UITweenDataFade>();
			var md = move.Data = ScriptableObject.CreateInstance<UITweenDataMove>();
			(fd.FadeInDuration, fd.FadeOutDuration, md.DurationIn, md.DurationOut) = (0.2f, 0.2f, 0.4f, 0.1f);
		}
		// Fade must stay first: Look reads index 0 as the fade.
		e.UIAnimations = new UIAnimation[] { fade, move, pop };
		return e;
	});

	/// <summary>
	/// Exact float equality, so only end states go through this check.
	/// </summary>
	static void Look(UIBaseDialogue d, float a, float y, float scale)
	{
		var body = ((UIAnimFade)d.UIAnimations[0]).Images[0];
		Assert.Equal(new[] { a, y, scale }, new[] { body.color.a, body.rectTransform.anchoredPosition.y, body.transform.localScale.x });
	}

	[Fact]
	public void AnimationsPlayOnOpenAndCloseAndTimeTheElement()
	{
		var d = Ui(None, AnimEl(false)).OpenDialogue<UIBaseDialogue>();
		// Durations take the longest animation: open 0.4 = max(fade 0.2, move 0.4, popup 0.3),
		// close 0.2 = max(fade 0.2, move 0.1, popup 0.1).
		Assert.Equal(new[] { 0.4f, 0.2f }, new[] { d.GetOpenDuration(), d.GetCloseDuration() });
		var body = ((UIAnimFade)d.UIAnimations[0]).Images[0];
		// Mid-open values depend on curve shape, so only ranges are asserted.
		Host.Step(5);
		Assert.InRange(body.color.a, 0.1f, 0.7f);
		Assert.InRange(body.rectTransform.anchoredPosition.y, -400, 100);
		Assert.InRange(body.transform.localScale.x, 0.6f, 0.95f);
		Host.Step(14);
		Assert.Equal(TransitionOpen, d.State);
		Host.Step(2);
		Assert.Equal(Opened, d.State);
		Look(d, 0.8f, 200, 1);
		d.Close();
		Host.Step(3);
		Assert.InRange(body.transform.localScale.x, 0.55f, 0.95f);
		Host.Step(9);
		Assert.Equal(Closed, d.State);
		// Closed look: faded out, at the move target y 2500, scaled to 0.5 by the out curve's -0.5
		// end.
		Look(d, 0, 2500, 0.5f);
	}

	[Fact]
	public void CustomAnimationsSetDurationsAndEndInstantly()
	{
		var d = Ui(None, AnimEl(true)).DialogueLayer.Get<UIBaseDialogue>();
		// The true argument skips the transition, applying the opened look at once.
		d.Open(null, true);
		Assert.Equal(Opened, d.State);
		// Custom durations replace data: open 1.5 = max(1, 1.5, popup 0.3), close 2 = max(2, 1,
		// popup 0.1).
		Assert.Equal(new[] { 1.5f, 2 }, new[] { d.GetOpenDuration(), d.GetCloseDuration() });
		Look(d, 0.8f, 200, 1);
		// An instant close also deactivates the object.
		d.Close(true);
		Assert.False(d.gameObject.activeSelf);
		Look(d, 0, 2500, 0.5f);
	}

	[Fact]
	public void PopupDelaysItsOpenAndSetsTheElementDurations()
	{
		var d = Ui(None, AnimEl(false, true)).OpenDialogue<UIBaseDialogue>();
		var img = ((UIAnimPopup)d.UIAnimations[0]).Images[0];
		// During the 0.2 delay the image stays at alpha 0 while the element is already in
		// TransitionOpen.
		Host.Step(8);
		Assert.Equal(0, img.color.a);
		Assert.Equal(TransitionOpen, d.State);
		Host.Step(20);
		Assert.Equal(0.8f, img.color.a, 3);
		Assert.Equal(Opened, d.State);
		// The delay adds to the popup's length: 0.2 + 0.3 = 0.5; close stays 0.1.
		Assert.Equal(new[] { 0.5f, 0.1f }, new[] { d.GetOpenDuration(), d.GetCloseDuration() });
	}

	/// <summary>
	/// Adding T to an inactive object defers Awake and OnEnable until reactivation, so set runs
	/// first and the component wakes with its fields filled.
	/// </summary>
	static T Wake<T>(GameObject go, Action<T> set) where T : Component
	{
		go.SetActive(false);
		var c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Fader over two root images at alphas 0.6 and 0.3, present when it wakes.
	/// </summary>
	static ImageFader Fader(out Image a, out Image b)
	{
		TopdownGame.Start(() => { });
		var (x, y) = (Img(null, 0, 0, 0.6f), Img(null, 0, 0, 0.3f));
		(a, b) = (x, y);
		return Wake<ImageFader>(new GameObject(), f => f.Images = new List<Image> { x, y });
	}

	[Fact]
	public void ImageFaderFadesToRecordedAlphasAndToZero()
	{
		var f = Fader(out var a, out var b);
		// Fading out immediately first still lets the later fade in reach 0.6 and 0.3.
		f.FadeImmediate(false);
		Assert.Equal(new[] { 0f, 0f }, new[] { a.color.a, b.color.a });
		f.Fade(true);
		Host.Step(10);
		Assert.InRange(a.color.a, 0.1f, 0.5f);
		Host.Step(16);
		Assert.Equal(new[] { 0.6f, 0.3f }, new[] { a.color.a, b.color.a });
		f.Fade(false);
		Host.Step(26);
		Assert.Equal(new[] { 0f, 0f }, new[] { a.color.a, b.color.a });
		f.FadeImmediate(true);
		Assert.Equal(new[] { 0.6f, 0.3f }, new[] { a.color.a, b.color.a });
	}

	[Fact]
	public void ClickHoldFiresOnceAfterTheHoldFromTheLastPressAndNotAfterATap()
	{
		TopdownGame.Start(() => new GameObject().AddComponent<EventSystem>());
		var n = 0;
		var p = new Vector2(300, 300);
		Wake<ClickHoldHandler>(Img(null, p.x, p.y).gameObject, h => { h.HoldTriggerDuration = 0.5f; (h.OnHold = new UnityEvent()).AddListener(() => n++); });
		Host.Click(p);
		Host.Step(50);
		Host.Click(p, false);
		Host.Step(20);
		// The asserted counts show one hold event between 20 and 26 steps after the last press at
		// p, and none afterwards.
		Host.Click(p, false);
		Host.Click(Empty);
		Host.Step(20);
		Assert.Equal(0, n);
		Host.Step(6);
		Assert.Equal(1, n);
		Host.Step(50);
		Assert.Equal(1, n);
	}

	[Fact]
	public void OffsetAndScalerFollowTheScreenAspect()
	{
		TopdownGame.Start(() => { });
		// Sets the screen before waking both components on a fresh RectTransform at (10, 20), so
		// they see that screen when enabled.
		RectTransform Make(int w, int h, bool active = true)
		{
			Host.SetScreen(w, h);
			var rt = new GameObject().AddComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(10, 20);
			Wake<OffsetForSmallAspect>(rt.gameObject, o => (o.RectTransform, o.Offset) = (rt, new Vector2(0, -100)));
			Wake<ResolutionAdaptScaler>(rt.gameObject, r => (r.ExtraSizeTo, r.Active) = (0.2f, active));
			return rt;
		}
		var tall = Make(1080, 2400);
		// At 1080x2400 the (0, -100) offset moves y from 20 to -80 and the scaler adds its full
		// 0.2.
		Assert.Equal(new Vector2(10, -80), tall.anchoredPosition);
		Assert.Equal(1.2f, tall.localScale.x, 4);
		var mid = Make(1080, 1920);
		Assert.Equal(new Vector2(10, 20), mid.anchoredPosition);
		// At 1080x1920 the position is untouched and the expected scale works out to about 1.130.
		Assert.Equal(1 + 0.2f * 0.1875f / 0.28818f, mid.localScale.y, 3);
		Assert.Equal(1, Make(1536, 2048).localScale.x, 4);
		Assert.Equal(1, Make(1080, 2400, false).localScale.x);
		var o = tall.GetComponent<OffsetForSmallAspect>();
		// Re-enabling on the same screen must not offset twice; after switching to 1920 it
		// restores (10, 20).
		void Re() { o.enabled = false; o.enabled = true; }
		Re();
		Assert.Equal(new Vector2(10, -80), tall.anchoredPosition);
		Host.SetScreen(1080, 1920);
		Re();
		Assert.Equal(new Vector2(10, 20), tall.anchoredPosition);
	}

	[Fact]
	public void WindowCallerAndUIUtilsOpenCloseDialoguesAndSetFrontMaterial()
	{
		var pop = El<Pop>(id: "p");
		var ui = Ui(None, El<Pop>(), pop);
		// The caller targets the prefab registered as "p" and reaches the instance the layer
		// returns for "p".
		var caller = new GameObject().AddComponent<WindowCaller>();
		caller.TargetWindowPrefab = pop;
		var p = ui.DialogueLayer.Get<Pop>("p");
		var d = ui.OpenDialogue<Pop>();
		caller.OpenTargetWindow();
		Assert.Equal(TransitionOpen, p.State);
		// Non-instant close of every dialogue except p.
		UIUtils.CloseAllDialogues(false, p);
		Assert.Equal(new[] { TransitionClose, TransitionOpen }, S(d, p));
		caller.CloseTargetWindow();
		Assert.Equal(TransitionClose, p.State);
		var imgs = new[] { Img(null), Img(null) };
		UIUtils.SetFrontMaterial(true, imgs);
		Assert.All(imgs, i => Assert.Same(Get.UISettings.UIFrontMateral, i.material));
		UIUtils.SetFrontMaterial(false, imgs);
		Assert.All(imgs, i => Assert.Null(i.material));
		// After the UI is destroyed and a step passes, the caller's open and close must not throw.
		Object.Destroy(ui.gameObject);
		Host.Step(1);
		caller.OpenTargetWindow();
		caller.CloseTargetWindow();
	}

	[Fact]
	public void CloseAllDialoguesInstantlyClosesAtOnce()
	{
		var d = Ui(None, El<UIBaseDialogue>()).OpenDialogue<UIBaseDialogue>();
		UIUtils.CloseAllDialogues(true);
		Assert.Equal(Closed, d.State);
	}

	[Fact]
	public void SkeletonGraphicStartsItsAnimationOnEveryEnable()
	{
		TopdownGame.Start(() => { });
		var g = new GameObject().AddComponent<SkeletonGraphic>();
		// Red shows whether the helper restores the renderer color after its first-frame handling.
		g.canvasRenderer.SetColor(Color.red);
		var play = Wake<SkeletonGraphicPlayOnEnable>(g.gameObject, p => (p.SkeletonGraphic, p.AnimationName, p.Loop) = (g, "Idle", true));
		var track = g.AnimationState.GetCurrent(0);
		Assert.True(track.Loop && track.Animation.Name == "Idle");
		// On wake the looping "Idle" track is set and alpha is zeroed, then red returns after one
		// step.
		Assert.Equal(0, g.canvasRenderer.GetColor().a);
		Host.Step(1);
		Assert.Equal(Color.red, g.canvasRenderer.GetColor());
		play.enabled = false;
		(play.AnimationName, play.FixFirstFrame) = ("Spin", false);
		play.enabled = true;
		Assert.Equal("Spin", g.AnimationState.GetCurrent(0).Animation.Name);
		Assert.Equal(Color.red, g.canvasRenderer.GetColor());
	}

	[Fact]
	public void ShipIgnoresInputUntilTheStartVideoHasClosed()
	{
		TopdownGame.Start();
		var ship = Object.FindObjectOfType<PlayerShipTopdown>();
		Host.SetAxis("Horizontal", 1);
		Host.SetMouse(new Vector2(540, 400), true);
		// For 90 steps input stays off: the ship stays at the origin and no shoot sound plays. By
		// 110 it is on, and 10 steps later the held input has moved the ship right and fired.
		Host.Step(90);
		Assert.False(GameManagerTopdown.Instance.InputEnabled);
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.DoesNotContain("audio: Shoot", Host.Played);
		Host.Step(20);
		Assert.True(GameManagerTopdown.Instance.InputEnabled);
		Host.Step(10);
		Assert.True(ship.transform.position.x > 0);
		Assert.Contains("audio: Shoot", Host.Played);
	}
}
