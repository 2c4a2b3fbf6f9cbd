// The host's part of the game, as Unity's assets, prefabs and topdown scene would hold it: data and wiring only.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Source;
using Assets.Source.CommonWorkers;
using Assets.Source.Content.UI;
using Assets.Source.Content.UI.Canvases;
using Assets.Source.Content.UI.Components;
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Content.Workers;
using Assets.Source.Core.Gameplay;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Core.Managers;
using Assets.Source.Misc;
using Assets.Source.Patterns.ObjectPool;
using Assets.Source.Settings;
using Assets.Source.UI;
using Assets.Source.UI.Layers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds everything the topdown game reads and hands it to Host. BuildAssets fills CoreSettings
/// with assets and prefabs. BuildScene lays out scene objects each time scene 0 is loaded. Start
/// ties the two together.
/// </summary>
public static class TopdownGame
{
    /// <summary>
    /// Passed to Host.SetScreen. The dialogue background, restart button and blocker sit at Width /
    /// 2, Height / 2 = (540, 960), the middle of this 1080×1920 screen.
    /// </summary>
    public const int Width = 1080, Height = 1920;
    /// <summary>
    /// The HUD's inventory button is placed here, 100 units in from the right and top edges, so an
    /// input line "click 980,1820" lands on it.
    /// </summary>
    public static readonly Vector2 InventoryButtonPos = new Vector2(980, 1820);

    /// <summary>
    /// Assigned only as BuildAssets' last step. Start treats null as "assets not yet built in this
    /// process".
    /// </summary>
    public static CoreSettings Core { get; private set; }

    /// <summary>
    /// Assets and prefabs are made once per process; scene 0 (the topdown scene, or the one a test builds) is
    /// registered anew for every start.
    /// </summary>
    public static void Start(System.Action buildScene = null)
    {
        // Every later Start reuses the settings and prefabs built the first time. Only screen size
        // and scene registration are repeated.
        if (Core == null) BuildAssets();
        Host.SetScreen(Width, Height);
        // A test's buildScene replaces the standard layout as scene 0's builder. With no argument,
        // BuildScene is registered.
        Host.RegisterScene(0, "Topdown", buildScene ?? BuildScene);
        // Registration comes first so that index 0 already has a builder when it is passed to
        // Host.Start.
        Host.Start(0);
    }

    /// <summary>
    /// Sets a serialised field, private ones included, as the inspector does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // NonPublic together with Instance reaches private serialised fields such as
        // _openedInitially. Public covers the rest.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // GetField with these flags does not return private fields declared on a base class, so
        // the loop climbs base types until one declares the name. A name that no type in the chain
        // declares runs past object, whose BaseType is null, and throws there.
        var type = target.GetType();
        while (type.GetField(field, flags) == null) type = type.BaseType;
        // The field is looked up on the type that declares it, then written on the target
        // instance.
        type.GetField(field, flags).SetValue(target, value);
    }

    /// <summary>
    /// Makes a fresh in-memory instance named as given. The name is what Status prints for the
    /// seated alien, e.g. "Zorb".
    /// </summary>
    private static T Asset<T>(string name) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    private static Sprite Sprite(string name)
    {
        // A blank 4×4 texture with a centred pivot gives each image and icon its own named sprite
        // without any art.
        var sprite = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // Passing false keeps local values, so x and y are relative to the parent. With a null
        // parent the object sits at the scene root, e.g. Go("Sun", null, 22, -22) ends up at world
        // (22, -22).
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// size becomes a square sizeDelta. raycast defaults to false so decorative images don't take
    /// clicks; only backgrounds, buttons and the blocker pass true.
    /// </summary>
    private static Image Img(string name, Transform parent, float x = 0, float y = 0, float size = 100, bool raycast = false)
    {
        var image = Add<Image>(Go(name, parent, x, y));
        image.rectTransform.sizeDelta = new Vector2(size, size);
        image.sprite = Sprite(name);
        image.raycastTarget = raycast;
        return image;
    }

    private static Animator Anim(GameObject go, AnimatorControllerParameterType type, params string[] names)
    {
        var animator = Add<Animator>(go);
        // Declares only the listed parameters, all of one type, e.g. "Activate" and "Deactivate"
        // triggers on the danger warning.
        animator.parameters = names.Select(n => new AnimatorControllerParameter { name = n, type = type }).ToArray();
        return animator;
    }

    /// <summary>
    /// size is the radius for a circle and the side length for a box. For example, size 60 gives
    /// the world bounds a 60×60 box.
    /// </summary>
    private static T Collider<T>(GameObject go, bool trigger, float size) where T : Collider2D
    {
        var col = Add<T>(go);
        col.isTrigger = trigger;
        if (col is CircleCollider2D circle) circle.radius = size;
        if (col is BoxCollider2D box) box.size = new Vector2(size, size);
        return col;
    }

    /// <summary>
    /// Adds a child "Col" with a trigger circle of the given radius plus the CollisionDetector.
    /// Radii in use are 0.6 for asteroids, 0.5 for health restorers and 5 for the sun.
    /// </summary>
    private static CollisionDetector Detector(Transform parent, float radius)
    {
        var go = Go("Col", parent);
        Collider<CircleCollider2D>(go, true, radius);
        return Add<CollisionDetector>(go);
    }

    /// <summary>
    /// Every collection is set to an empty list or array rather than left null. The only populated
    /// entry is one particle system on a "Particles" child.
    /// </summary>
    private static VFXEffect Vfx(string name) => Host.Prefab(() =>
    {
        var vfx = Add<VFXEffect>(Go(name));
        vfx.SpecialParts = new List<GameObject>();
        vfx.ParticleSystems = new List<ParticleSystem> { Add<ParticleSystem>(Go("Particles", vfx.transform)) };
        vfx.Animators = new Animator[0];
        vfx.Renderers = new Renderer[0];
        vfx.SpecialPS = new ParticleSystem[0];
        vfx.SkeletonAnimations = new Spine.Unity.SkeletonAnimation[0];
        return vfx;
    });

    /// <summary>
    /// Layout shared by aliens and planets: a sprite renderer, a "Perks" rect one unit up, and a
    /// "SeatProgress" child. That child has a Bool "Active" animator and a fill image, which
    /// AlienTopdown.Update drives. The three parts come back through out so the caller can wire
    /// them to its own fields.
    /// </summary>
    private static T Seatable<T>(GameObject go, out RectTransform perksRoot, out Animator animator, out Image progress) where T : Component
    {
        Add<SpriteRenderer>(go);
        perksRoot = Add<RectTransform>(Go("Perks", go.transform, 0, 1));
        animator = Anim(Go("SeatProgress", go.transform), AnimatorControllerParameterType.Bool, "Active");
        progress = Img("SeatProgressImage", animator.transform);
        return Add<T>(go);
    }

    private static AlienTopdown AlienPrefab(string name, UIAlienPerk perkPrefab) => Host.Prefab(() =>
    {
        var alien = Seatable<AlienTopdown>(Go(name), out var perks, out var animator, out var progress);
        alien.PerksRoot = perks;
        alien.PerkPrefab = perkPrefab;
        alien.SeatProgressAnimator = animator;
        alien.SeatProgressImage = progress;
        return alien;
    });

    private static PlanetTopdown PlanetPrefab(string name, UIAlienPerk perkPrefab, TweenSet lootFly) => Host.Prefab(() =>
    {
        var planet = Seatable<PlanetTopdown>(Go(name), out var perks, out var animator, out var progress);
        planet.PerksRoot = perks;
        planet.PerkPrefab = perkPrefab;
        planet.SeatProgressAnimator = animator;
        planet.SeatProgressImage = progress;
        // Besides the alien wiring, a planet gets the loot-fly tween and one child per non-None
        // AtmoType.
        planet.TwLootFly = lootFly;
        planet.AtmoAsteroids = Go("AtmoAsteroids", planet.transform);
        planet.AtmoGravity = Go("AtmoGravity", planet.transform);
        planet.AtmoRadiation = Go("AtmoRadiation", planet.transform);
        return planet;
    });

    private static void BuildAssets()
    {
        var core = Asset<CoreSettings>("CoreSettings");
        // The single shell maps index 0 to the Topdown scene type, matching the index Start
        // registers and starts.
        core.SceneShells = new[] { new SceneShell { SceneIndex = 0, SceneType = GameSceneType.Topdown } };
        // ScriptableWorkersController.Init later keeps only the entries that implement
        // IScriptableWorker. It clears their content, then calls Init on each, in this order.
        core.CommonScriptableWorkers = new ScriptableObject[]
        {
            Asset<WorkerScenes>("WorkerScenes"), Asset<WorkerPlayerProgress>("WorkerPlayerProgress"),
            Asset<WorkerTransformAttachment>("WorkerTransformAttachment")
        };
        core.DebugSettings = Asset<DebugSettings>("DebugSettings");
        core.ArtSettings = Asset<ArtSettings>("ArtSettings");
        core.IconSettings = Asset<IconSettings>("IconSettings");
        core.UISettings = Asset<UISettings>("UISettings");
        core.UISettings.ResolutionAdaptation = new ResolutionAdaptationSettings();
        // Built from the built-in "UI/Default" shader.
        core.UISettings.UIFrontMateral = new Material(Shader.Find("UI/Default")) { name = "UIFront" };

        core.AnimationSettings = Asset<AnimationSettings>("AnimationSettings");
        core.AnimationSettings.Topdown = new AnimationSettings.TopdownSettings
        {
            CamShakePlayerHit = new CamShakeArgs(), CamShakePlayerShoot = new CamShakeArgs()
        };
        var pump = Asset<TweenSet>("TwPump");
        pump.Duration = 0.3f;
        // Over the 0.3 s run, the X and Y scale curves rise from 0 to 0.2 at the halfway point
        // (0.15 s) and fall back to 0.
        pump.Scale.X = pump.Scale.Y = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.2f), new Keyframe(1, 0));
        core.AnimationSettings.TwPump = pump;
        // Given no settings beyond its name. It is passed into every planet prefab.
        var lootFly = Asset<TweenSet>("TwLootFly");

        // One perk-icon prefab serves both alien and planet perk rows. Its image ignores raycasts
        // so icons never block clicks.
        var perkIcon = Host.Prefab(() =>
        {
            var go = Go("PerkIcon");
            var perk = Add<UIAlienPerk>(go);
            perk.Icon = Add<Image>(go);
            perk.Icon.raycastTarget = false;
            return perk;
        });

        var mechanics = core.MechanicSettings = Asset<MechanicSettings>("MechanicSettings");
        mechanics.SurfacePerks = new List<PlanetPerk>();
        mechanics.AtmospherePerks = new List<PlanetPerk>();
        mechanics.Characters = new List<AlienCharacter>();
        var names = new[] { "Zorb", "Quix", "Mimo" };
        var surfaces = new[] { "Desert", "Ocean", "Jungle" };
        var atmospheres = new[] { AtmoType.Asteroids, AtmoType.Gravity, AtmoType.Radiation };
        // Entry i ties names[i] to surfaces[i] and atmospheres[i]. For i = 0, "Zorb" gets native
        // surface "Desert", whose planet prefab is "Planet Desert", and InventoryItemIndex 0; the
        // same pass adds the Asteroids atmosphere perk. Indexes 0..2 match the three ScenarioItems
        // the inventory dialogue creates.
        for (var i = 0; i < names.Length; i++)
        {
            var surface = Asset<PlanetPerk>(surfaces[i]);
            surface.Icon = Sprite(surfaces[i]);
            surface.Type = PlanetPerkType.Surface;
            surface.Prefab = PlanetPrefab("Planet " + surfaces[i], perkIcon, lootFly);
            mechanics.SurfacePerks.Add(surface);

            // Atmosphere perks take the enum's name, e.g. "Gravity", and get no Prefab; only
            // surface perks spawn planets.
            var atmosphere = Asset<PlanetPerk>(atmospheres[i].ToString());
            atmosphere.Icon = Sprite(atmospheres[i].ToString());
            atmosphere.Type = PlanetPerkType.Atmosphere;
            atmosphere.AtmoType = atmospheres[i];
            mechanics.AtmospherePerks.Add(atmosphere);

            var character = Asset<AlienCharacter>(names[i]);
            character.NativeSurface = surface;
            character.UICharacterSprite = Sprite(names[i]);
            character.ItemSprite = Sprite(names[i] + " item");
            character.InventoryItemIndex = i;
            mechanics.Characters.Add(character);
        }

        // The explosion effect is made once and shared by the asteroid prefab. The heal effect is
        // made inside the health restorer's builder.
        var explosion = Vfx("Explosion");
        var prefabs = core.PrefabSettings = Asset<PrefabSettings>("PrefabSettings");
        prefabs.VFX = new VFXPrefabs();
        // The default planet is the first surface's prefab, "Planet Desert". Alien and
        // ScenarioCharacter use the same builder under different names.
        prefabs.TopdownPrefabs = new TopdownPrefabs
        {
            Planet = mechanics.SurfacePerks[0].Prefab,
            Alien = AlienPrefab("Alien", perkIcon),
            ScenarioCharacter = AlienPrefab("ScenarioCharacter", perkIcon),
            Bullet = Host.Prefab(() =>
            {
                var go = Go("Bullet");
                Add<SpriteRenderer>(go);
                Collider<CircleCollider2D>(go, true, 0.1f);
                return Add<BulletTopdown>(go);
            }),
            Asteroids = new List<AsteroidTopdown>
            {
                Host.Prefab(() =>
                {
                    var go = Go("Asteroid");
                    Add<SpriteRenderer>(go);
                    var asteroid = Add<AsteroidTopdown>(go);
                    asteroid.VFXDestruction = explosion;
                    asteroid.Col = Detector(go.transform, 0.6f);
                    return asteroid;
                })
            },
            HealthRestorer = Host.Prefab(() =>
            {
                var go = Go("HealthRestorer");
                Add<SpriteRenderer>(go);
                var health = Add<HealthRestorerTopdown>(go);
                health.VFXDestruction = Vfx("HealEffect");
                health.Col = Detector(go.transform, 0.5f);
                return health;
            }),
            PlanetLootPickup = Host.Prefab(() =>
            {
                var go = Go("Loot");
                var loot = Add<PlanetLootPickup>(go);
                loot.Image = Add<Image>(go);
                loot.Image.raycastTarget = false;
                return loot;
            })
        };

        // GameManager.Boot instantiates this object before the first scene loads. Its GameManager
        // then starts the common workers, next to the pool root and audio sources.
        core.MainCore = Host.Prefab(() =>
        {
            var go = Go("MainCore");
            Add<GameManager>(go);
            Add<PoolManager>(go).Root = Go("[PoolRoot]", go.transform).transform;
            var audio = Add<AudioManager>(go);
            audio.EffectsSource = Add<AudioSource>(Go("Effects", go.transform));
            audio.EngineSource = Add<AudioSource>(Go("Engine", go.transform));
            audio.EngineSource.clip = AudioClipNamed("Engine");
            // The engine clip loops and plays on awake. AudioManager.UpdateShipEngineVolume then
            // sets its volume as 0..1 input times EngineMaxVolume.
            audio.EngineSource.loop = audio.EngineSource.playOnAwake = true;
            audio.AsteroidExplosion = AudioClipNamed("Explosion");
            audio.PlayerPickedUpHealth = AudioClipNamed("Heal");
            audio.PlayerPickedUpAlien = AudioClipNamed("Delivered");
            audio.ShipShoot = AudioClipNamed("Shoot");
            Add<DontDestroyOnLoad>(go);
            return go;
        });

        // Core is assigned only after registration. If anything above throws, Core stays null and
        // the next Start builds everything again.
        Host.RegisterAsset("CoreSettings", core);
        Core = core;
    }

    private static AudioClip AudioClipNamed(string name) => new AudioClip(name);

    /// <summary>
    /// The fields are private and serialised, so they go through Set. With the defaults (closed, id
    /// "default"), Status lists the element by type name only; any other id is added, e.g.
    /// "UIVideoDialogue:Start".
    /// </summary>
    private static T Element<T>(string name, bool openedInitially = false, string id = "default") where T : UIElementBase
    {
        var element = Add<T>(Go(name));
        Set(element, "_openedInitially", openedInitially);
        Set(element, "_explicitID", id);
        Set(element, "UIAnimations", new UIAnimation[0]);
        Set(element, "SubElementPrefabs", new UIElementBase[0]);
        return element;
    }

    private static Button Btn(string name, Transform parent, Vector2 pos, float size, UnityEngine.Object target, string method)
    {
        // The image passes raycast true so the button can be hit. A persistent listener then calls
        // the named method on the target, e.g. Restart on the defeat dialogue.
        var button = Add<Button>(Img(name, parent, pos.x, pos.y, size, true).gameObject);
        Host.AddPersistentListener(button.onClick, target, method);
        return button;
    }

    private static List<UIElementBase> Dialogues() => Host.Prefab(() =>
    {
        // The inventory must stay first in the returned list, because BuildScene passes
        // _dialogues[0] to Panels as the window the HUD button opens.
        var inventory = Element<UITopdownInventoryDialogue>("InventoryDialogue");
        Img("Background", inventory.transform, Width / 2, Height / 2, 800, true);
        Set(inventory, "fillIndicator", Img("FillIndicator", inventory.transform).gameObject);
        inventory.ScenarioItems = Enumerable.Range(0, 3).Select(i => Img("ScenarioItem" + i, inventory.transform)).ToList();
        inventory.AlienCharacterImage = Img("AlienCharacter", inventory.transform);
        inventory.ScenarioCharacterImage = Img("ScenarioCharacter", inventory.transform);
        inventory.ScenarioItemImage = Img("ScenarioItem", inventory.transform);
        // All inventory images start hidden. AlienTopdown.TakeSeat later sets
        // AlienCharacterImage's sprite and shows it.
        foreach (var image in inventory.ScenarioItems.Append(inventory.AlienCharacterImage).Append(inventory.ScenarioCharacterImage).Append(inventory.ScenarioItemImage))
            image.gameObject.SetActive(false);

        var defeat = Element<UIDefeatDialogue>("DefeatDialogue");
        Btn("Restart", defeat.transform, new Vector2(Width / 2, Height / 2), 300, defeat, nameof(UIDefeatDialogue.Restart));

        var list = new List<UIElementBase> { inventory, defeat };
        // Adds two video dialogues whose ids, "Start" and "Final", set both their object names and
        // their explicit IDs.
        foreach (var id in new[] { "Start", "Final" })
        {
            var video = Element<UIVideoDialogue>(id + "Video", id: id);
            video.VideoPlayer = Add<VideoPlayer>(video.gameObject);
            video.VideoPlayer.clip = new VideoClip(id + "Video", 2);
            list.Add(video);
        }
        return list;
    });

    private static List<UIElementBase> Panels(UIElementBase inventoryDialogue) => Host.Prefab(() =>
    {
        // The HUD and the lives panel start open. The alien panel starts closed until
        // AlienTopdown.TakeSeat opens it with the seated alien's info.
        var hud = Element<UIBasicHUDPanel>("HUD", true);
        var caller = Add<WindowCaller>(hud.gameObject);
        // The caller's target is the inventory dialogue prefab. The HUD button below invokes
        // OpenTargetWindow on it.
        caller.TargetWindowPrefab = inventoryDialogue;
        hud.InventoryButton = Btn("InventoryButton", hud.transform, InventoryButtonPos, 160, caller, nameof(WindowCaller.OpenTargetWindow)).GetComponent<RectTransform>();

        var lives = Element<UITopdownLivesPanel>("Lives", true);
        lives.Slider = Add<Slider>(Go("Slider", lives.transform));
        // The lives slider's range tops out at 6.
        lives.Slider.maxValue = 6;

        var alien = Element<UICharacterAlienPanel>("AlienPanel");
        alien.CharacterImage = Img("Character", alien.transform);
        alien.PerkIcons = new List<Image> { Img("Perk0", alien.transform), Img("Perk1", alien.transform) };
        return new List<UIElementBase> { hud, lives, alien };
    });

    /// <summary>
    /// Built on the first BuildScene and reused by later scene builds. Ship, camera, map and canvas
    /// objects are made anew every time.
    /// </summary>
    private static List<UIElementBase> _dialogues, _panels;

    /// <summary>
    /// What the topdown scene holds.
    /// </summary>
    public static void BuildScene()
    {
        _dialogues ??= Dialogues();
        // Panels come after dialogues because the HUD's window caller needs the inventory prefab.
        _panels ??= Panels(_dialogues[0]);

        var ship = Go("PlayerShip");
        Add<SpriteRenderer>(ship);
        Collider<CircleCollider2D>(ship, false, 0.5f);
        var player = Add<PlayerShipTopdown>(ship);
        player.MovementSpeed = 6;
        player.MovementAccelerationLerp = 4;
        player.RotationSpeed = 5;
        player.TurretAimingSpeed = 20;
        player.Turret = Go("Turret", ship.transform).transform;
        player.UICanvas = Add<Canvas>(Go("ShipCanvas", ship.transform));
        player.UIDangerWarning = Add<RectTransform>(Go("DangerWarning", player.UICanvas.transform));
        // Matches the two triggers the danger warning's animator is given.
        player.UiDangerWarningAnimator = Anim(player.UIDangerWarning.gameObject, AnimatorControllerParameterType.Trigger, "Activate", "Deactivate");
        var arrow = Add<UIDestinationArrow>(Go("DestinationArrow", player.UICanvas.transform));
        // The arrow is anchored to the ship. Status reads its Target to print the destination.
        arrow.CharacterRoot = ship.transform;
        arrow.ArrowRoot = Go("ArrowRoot", arrow.transform).transform;
        arrow.Animator = Anim(arrow.gameObject, AnimatorControllerParameterType.Bool, "Active");
        player.UIDestinationArrow = arrow;

        var cameraGo = Go("Main Camera");
        // The camera sits at z −10, in front of the z = 0 plane where Go places everything.
        // Orthographic size 8 shows 16 world units vertically.
        cameraGo.transform.position = new Vector3(0, 0, -10);
        var cameraTopdown = Add<CameraTopdown>(cameraGo);
        cameraTopdown.Camera = Add<Camera>(cameraGo);
        cameraTopdown.Camera.orthographicSize = 8;
        cameraTopdown.Target = ship.transform;

        // A solid 60×60 box at the origin, spanning −30 to 30 on both axes.
        Collider<BoxCollider2D>(Go("_WorldBounds"), false, 60);
        var manager = Add<GameManagerTopdown>(Go("GameManagerTopdown"));
        manager.PlayerInventory = Add<PlayerInventory>(manager.gameObject);

        var map = Add<WorldMapSpawner>(Go("WorldMap"));
        map.PlanetsRoot = Go("Planets", map.transform).transform;
        map.AliensRoot = Go("Aliens", map.transform).transform;
        // Four 4×4 planet areas and three 2×2 alien areas are made as children of their roots,
        // with positions relative to the WorldMap object.
        foreach (var p in new[] { new Vector2(-16, -12), new Vector2(16, 12), new Vector2(0, 20), new Vector2(-18, 14) })
            Collider<BoxCollider2D>(Go("PlanetArea", map.PlanetsRoot, p.x, p.y), false, 4);
        foreach (var p in new[] { new Vector2(6, 4), new Vector2(-8, 6), new Vector2(10, -9) })
            Collider<BoxCollider2D>(Go("AlienArea", map.AliensRoot, p.x, p.y), false, 2);
        // Asteroid spawners and the health spawner sit at the scene root with spawn radius 1.
        foreach (var p in new[] { new Vector2(4, -6), new Vector2(-5, -4), new Vector2(20, 0), new Vector2(-22, 0) })
            Add<AsteroidSpawner>(Go("AsteroidSpawner", null, p.x, p.y)).SpawnRadius = 1;
        Add<HealthRestorerSpawner>(Go("HealthSpawner", null, -10, -2)).SpawnRadius = 1;

        var sun = Add<Sun>(Go("Sun", null, 22, -22));
        sun.PlayerDetector = Detector(sun.transform, 5);

        Add<EventSystem>(Go("EventSystem"));
        // The blocker wakes before the canvas, which fades it out as its layers start.
        var blocker = Img("Blocker", null, Width / 2, Height / 2, 0, true);
        var canvasGo = Go("UITopdownCanvas");
        Add<Canvas>(canvasGo);
        var controller = Add<UICanvasController>(canvasGo);
        Add<UITopdownCanvas>(canvasGo).Controller = controller;
        controller.PanelLayer = Add<UIPanelLayer>(Go("Panels", canvasGo.transform));
        controller.PanelLayer.Prefabs = _panels;
        var dialogues = controller.DialogueLayer = Add<UIDialogueLayer>(Go("Dialogues", canvasGo.transform));
        dialogues.Prefabs = _dialogues;
        // The blocker moves into the dialogue layer but keeps its local values (false). It is then
        // sized to cover the 1080×1920 screen in black at 60% alpha.
        blocker.transform.SetParent(dialogues.transform, false);
        blocker.rectTransform.sizeDelta = new Vector2(Width, Height);
        blocker.color = new Color(0, 0, 0, 0.6f);
        // The same blocker object gets the fader, the button and the canvas the dialogue layer
        // needs.
        dialogues.Blocker = Add<ImageFader>(blocker.gameObject);
        dialogues.Blocker.Images = new List<Image> { blocker };
        dialogues.BlockerBtn = Add<Button>(blocker.gameObject);
        dialogues.BlockerCanvas = Add<Canvas>(blocker.gameObject);
    }
}
