using System;
using System.Linq;
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : EngineTest
{
    /// <summary>
    /// Each property is re-read on every use, so after a restart it points at the new manager, ship
    /// or dialogue. To hold an old one, keep a local copy, as the defeat test does.
    /// </summary>
    static GameManagerTopdown M => GameManagerTopdown.Instance;
    static PlayerShipTopdown Ship => M.Player;
    static Transform Arrow => Ship.UIDestinationArrow.Target;
    static Vector3 ShipPos => Ship.transform.position;
    static UITopdownInventoryDialogue Inv => Get.MainUI.DialogueLayer.Get<UITopdownInventoryDialogue>();
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    /// <summary>
    /// Starts the game with the FastSeat debug switch on, which EngineTest.Dispose turns off again,
    /// and runs 130 frames before the test acts. Tests that call TopdownGame.Start themselves run
    /// without FastSeat.
    /// </summary>
    static void Boot()
    {
        TopdownGame.Start();
        TopdownGame.Core.DebugSettings.FastSeat = true;
        Host.Step(130);
    }

    static void At(Component c, int frames = 30) => At(c.transform.position, frames);
    /// <summary>
    /// Teleports the ship instead of flying it, so only what happens during the following frames
    /// counts. The Component overload waits 30 frames by default.
    /// </summary>
    static void At(Vector3 p, int frames)
    {
        Ship.transform.position = p;
        Host.Step(frames);
    }

    /// <summary>
    /// Steps one frame at a time until done holds, for at most max frames, then asserts it, so a
    /// timeout fails the test instead of hanging. If done already holds, no frame is stepped.
    /// </summary>
    static void Until(Func<bool> done, int max = 300)
    {
        for (var i = 0; i < max && !done(); i++) Host.Step();
        Assert.True(done());
    }

    /// <summary>
    /// Returns the planet whose OriginInfo equals the alien's AlienInfo. First throws if no planet
    /// matches, for instance once that planet has been delivered to and removed.
    /// </summary>
    static PlanetTopdown Home(AlienTopdown a) => M.WorldMap.Planets.First(p => p.OriginInfo == a.AlienInfo);
    /// <summary>
    /// Returns the perk sprites in the order GetComponentsInChildren finds them. The tests compare
    /// these arrays as sequences, so the order matters.
    /// </summary>
    static Sprite[] Icons(Transform root) => root.GetComponentsInChildren<UIAlienPerk>().Select(p => p.Icon.sprite).ToArray();
    /// <summary>
    /// An inclusive box test around the collider's transform position that uses only its size, so
    /// any collider offset or scale is ignored. A point exactly on an edge counts as inside.
    /// </summary>
    static bool In(BoxCollider2D area, Vector3 p) => Mathf.Abs(p.x - area.transform.position.x) <= area.size.x / 2 && Mathf.Abs(p.y - area.transform.position.y) <= area.size.y / 2;
    static AsteroidTopdown Rock(Vector3 p) => Get.CommonPrefabs.TopdownPrefabs.Asteroids[0].Spawn(p);

    /// <summary>
    /// Visits the alien and then its home planet for the default 30 frames each, finding the home
    /// before the first visit. The loop in the last-delivery test ends only if each call removes
    /// the alien from WorldMap.Aliens.
    /// </summary>
    static void Deliver(AlienTopdown a)
    {
        var home = Home(a);
        At(a);
        At(home);
    }

    [Fact]
    public void WorldPutsOneAlienPerAreaAndItsHomePlanetWithTheSamePerksInAShuffledPlanetArea()
    {
        var shuffled = false;
        for (var run = 0; run < 3; run++)
        {
            // The first run already starts from a reset engine; later runs reset here so that each
            // world is built anew.
            if (run > 0) Host.Reset();
            TopdownGame.Start();
            var map = M.WorldMap;
            var mech = Get.MechanicSettings;
            Assert.Equal(3, map.Aliens.Count);
            for (var i = 0; i < 3; i++)
            {
                var alien = map.Aliens[i];
                var info = alien.AlienInfo;
                Assert.True(In(map.AlienAreas[i], alien.transform.position));
                Assert.Same(mech.Characters[i], info.Character);
                // The key order is fixed: the character's native surface first, then the
                // atmosphere perk with the same index.
                Assert.Equal(new[] { info.Character.NativeSurface, mech.AtmospherePerks[i] }, info.PerksSetup.Keys);
                var planet = Home(alien);
                Assert.Same(planet, map.Planets[i]);
                Assert.StartsWith(info.Character.NativeSurface.Prefab.name, planet.name);
                Assert.True(In(map.PlanetAreas[i], planet.transform.position));
                // World perk icons appear in reverse key order, while the character panel in the
                // next test lists them in key order.
                Assert.Equal(info.PerksSetup.Keys.Select(k => k.Icon).Reverse(), Icons(alien.PerksRoot));
                Assert.Equal(Icons(alien.PerksRoot), Icons(planet.PerksRoot));
                var atmo = mech.AtmospherePerks[i].AtmoType.ToString();
                // Exactly one atmosphere layer may be active: the one named "Atmo" followed by the
                // perk's AtmoType.
                foreach (var layer in new[] { planet.AtmoAsteroids, planet.AtmoGravity, planet.AtmoRadiation })
                    Assert.Equal(layer.name == "Atmo" + atmo, layer.activeSelf);
            }
            // At least one of the three runs must list PlanetAreas in an order different from the
            // colliders under PlanetsRoot. SequenceEqual also reports a difference when the two
            // counts differ.
            shuffled |= !map.PlanetAreas.SequenceEqual(map.PlanetsRoot.GetComponentsInChildren<BoxCollider2D>());
            // Re-initialising alien 0 and planet 0 from alien 1's info must leave exactly alien
            // 1's icons, so the icons from the first setup must no longer be found.
            map.Aliens[0].InitPerks(map.Aliens[1].AlienInfo);
            map.Planets[0].InitFromPerks(map.Aliens[1].AlienInfo);
            Assert.Equal(Icons(map.Aliens[1].PerksRoot), Icons(map.Aliens[0].PerksRoot));
            Assert.Equal(Icons(map.Aliens[1].PerksRoot), Icons(map.Planets[0].PerksRoot));
        }
        Assert.True(shuffled);
    }

    [Fact]
    public void SeatingAnAlienAndDockingAtItsHomePlanetDeliversItsItem()
    {
        Boot();
        var map = M.WorldMap;
        var alien = map.Aliens[0];
        var info = alien.AlienInfo;
        var home = Home(alien);
        // With FastSeat on, 30 frames at the alien are enough to seat it.
        At(alien);
        Assert.Same(info, Ship.SeatAlienInfo);
        var panel = Get.MainUI.PanelLayer.Get<UICharacterAlienPanel>();
        Assert.NotEqual(UIElementState.Closed, panel.State);
        Assert.Same(info.Character.UICharacterSprite, panel.CharacterImage.sprite);
        Assert.Equal(info.PerksSetup.Keys.Select(k => k.Icon), panel.PerkIcons.Select(i => i.sprite));
        Assert.Same(home.transform, Arrow);
        var arrow = Ship.UIDestinationArrow;
        Assert.True(arrow.Animator.GetBool("Active"));
        // The arrow's right axis must point at the home planet, within 0.01 of the unit direction
        // from the ship.
        Assert.True((arrow.ArrowRoot.right - (home.transform.position - ShipPos).normalized).magnitude < 0.01f);

        // While an alien is seated, visiting another alien and its home changes nothing: the seat
        // keeps the first alien and no planet is removed.
        At(map.Aliens[1]);
        At(Home(map.Aliens[1]));
        Assert.Same(info, Ship.SeatAlienInfo);
        Assert.Equal(3, map.Planets.Count);

        var button = Get.MainUI.PanelLayer.Get<UIBasicHUDPanel>().InventoryButton;
        // The position is set directly rather than through At, so that Until can watch for the
        // frame in which the seat empties.
        Ship.transform.position = home.transform.position;
        Until(() => Ship.SeatAlienInfo == null);
        // Taken right after delivery: the button's position is treated as a screen point and
        // converted using the camera as it is at that moment.
        var target = CameraTopdown.Instance.Camera.ScreenToWorldPoint(button.position);
        var loot = All<PlanetLootPickup>().Single();
        Assert.Same(info.Character.ItemSprite, loot.Image.sprite);
        Assert.DoesNotContain(alien, map.Aliens);
        Assert.DoesNotContain(home, map.Planets);
        Assert.True(Inv.ScenarioItems[info.Character.InventoryItemIndex].gameObject.activeSelf);
        Assert.Equal(1, Inv.ScenarioItems.Count(i => i.gameObject.activeSelf));
        // After the delivery, the arrow moves on to the nearest remaining alien.
        Assert.Same(map.Aliens.OrderBy(a => (a.transform.position - ShipPos).magnitude).First().transform, Arrow);
        Host.Step(40);
        // Forty frames after delivery the inventory button must be scaled beyond 1.1; once the
        // loot has gone, it must be back to 1 within three decimals.
        Assert.True(button.localScale.x > 1.1f);
        Until(() => !loot.gameObject.activeSelf, 20);
        // The difference is cast to Vector2 so that any z gap between the camera's projection and
        // the world is ignored; the loot must end within 0.05 of the button.
        Assert.True(((Vector2)(loot.transform.position - target)).magnitude < 0.05f);
        Assert.Equal(1f, button.localScale.x, 3);
        Assert.Equal(UIElementState.Closed, panel.State);
        Assert.False(home.PerksRoot.gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheLastDeliveryTheScenarioCharacterPlaysTheFinalVideoThenOpensTheInventory()
    {
        Boot();
        while (M.WorldMap.Aliens.Count > 0) Deliver(M.WorldMap.Aliens[0]);
        var character = All<AlienTopdown>().Single();
        // The only alien left has no AlienInfo and must stand at the centre of one of the alien
        // areas, using the approximate Vector3 == for the match.
        Assert.Null(character.AlienInfo);
        Assert.Same(character.transform, Arrow);
        Assert.Contains(M.WorldMap.AlienAreas, a => a.bounds.center == character.transform.position);
        // Cleared so that the check below sees only what plays from the moment the ship arrives at
        // the character.
        Host.Played.Clear();
        At(character, 20);
        Assert.Same(character, Ship.SeatAlien);
        Assert.False(Ship.UIDestinationArrow.Animator.GetBool("Active"));
        Assert.True(Inv.ScenarioCharacterImage.gameObject.activeSelf && Inv.ScenarioItemImage.gameObject.activeSelf);
        Assert.Contains("video: FinalVideo", Host.Played);
        var video = Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Final");
        // The inventory stays closed while the final video plays and opens only afterwards, by
        // which time the video must be closed.
        Assert.Equal(UIElementState.Closed, Inv.State);
        Until(() => Inv.State != UIElementState.Closed);
        Assert.Equal(UIElementState.Closed, video.State);
    }

    /// <summary>
    /// Converts a world point to a screen point for the orthographic camera, assuming the camera is
    /// unrotated and centred on the screen; k is pixels per world unit. With a height of 1000
    /// pixels and an orthographic size of 5, k is 100, so a point 2.5 units right of the camera
    /// maps 250 pixels right of the screen centre.
    /// </summary>
    static Vector2 Screen(Vector3 w)
    {
        var cam = CameraTopdown.Instance.Camera;
        var k = TopdownGame.Height / 2f / cam.orthographicSize;
        return new Vector2(TopdownGame.Width / 2f + (w.x - cam.transform.position.x) * k, TopdownGame.Height / 2f + (w.y - cam.transform.position.y) * k);
    }

    static BulletTopdown[] Bullets => All<BulletTopdown>();

    [Fact]
    public void BulletsFlyAtTheMouseWithCooldownSpreadAndInertiaReturnToThePoolAndBreakAsteroids()
    {
        // Reseeds with the same value the EngineTest constructor uses, so the spread angles come
        // from a fixed sequence.
        UnityEngine.Random.InitState(7);
        Boot();
        var up = new Vector2(TopdownGame.Width / 2, TopdownGame.Height);
        // Holding the mouse button over the inventory button's screen spot must fire nothing.
        Host.SetMouse(TopdownGame.InventoryButtonPos, true);
        Host.Step(20);
        Assert.Empty(Bullets);
        Host.SetMouse(up, false);
        // Vertical input gives the ship a velocity that new bullets inherit as ExtraVelocity.
        Host.SetAxis("Vertical", 1);
        Host.Step(40);
        Host.SetMouse(up, true);
        Host.Played.Clear();
        Host.Step(50);
        Host.SetMouse(up, false);
        Host.SetAxis("Vertical", 0);
        var bullets = Bullets;
        // Five shots in 50 held frames pins the fire rate that the cooldown allows.
        Assert.Equal(5, Host.Played.Count(p => p == "audio: Shoot"));
        Assert.Equal(5, bullets.Length);
        // A bullet aimed straight up faces 90 degrees. The spread may turn it at most 16 degrees
        // either way, and the five bullets together must span more than 5 degrees.
        Assert.All(bullets, b => Assert.InRange(b.transform.eulerAngles.z, 74, 106));
        Assert.True(bullets.Max(b => b.transform.eulerAngles.z) - bullets.Min(b => b.transform.eulerAngles.z) > 5);
        // Assert.Equal uses Vector2.Equals, which compares components exactly rather than
        // approximately as == does, so the inherited velocity must be exactly (0, 1).
        Assert.All(bullets, b => Assert.Equal(Vector2.up, b.ExtraVelocity));
        var b0 = bullets[0].transform;
        var p0 = b0.position;
        Host.Step();
        // One step moves a bullet at speed 10 along its right axis, plus its inherited velocity,
        // for 0.02 s. A bullet facing straight up therefore moves (0, 0.22).
        Assert.True((b0.position - p0 - (b0.right * 10 + Vector3.up) * 0.02f).magnitude < 1e-4f);
        // By 151 frames after the burst, every bullet must be gone from the objects found.
        Host.Step(150);
        Assert.Empty(Bullets);
        Host.SetMouse(up, true);
        Host.Step();
        // The new shot must reuse one of the earlier bullet objects, and with the Vertical axis at
        // 0 it carries no inertia.
        Assert.Contains(Bullets.Single(), bullets);
        Assert.Equal(Vector2.zero, Bullets[0].ExtraVelocity);

        // At 2.5 units to the right, the rock must be shot without touching the ship, which keeps
        // its full 6 health.
        var rock = Rock(ShipPos + Vector3.right * 2.5f);
        Host.SetMouse(Screen(rock.transform.position), true);
        Host.Played.Clear();
        Until(() => !rock.gameObject.activeSelf, 100);
        Assert.Contains("audio: Explosion", Host.Played);
        Assert.Contains(All<VFXEffect>(), v => v.name.StartsWith("Explosion") && v.transform.position == rock.transform.position);
        Assert.Equal(6, Ship.CurrentHealth);
    }

    [Fact]
    public void AsteroidHitsCostOneHealthAndShakeTheCameraButNotWithinASecondNorDuringAVideo()
    {
        // Without Boot there is no FastSeat, and after 60 frames the first rock must cost no
        // health; this is the during-a-video case named in the test's title.
        TopdownGame.Start();
        Host.Step(60);
        Rock(ShipPos);
        Host.Step(2);
        Assert.Equal(6, Ship.CurrentHealth);
        Host.Step(70);
        // The shake is read from the position of the CamShakeDummy object, which must move away
        // from zero after a hit.
        var shake = GameObject.Find("CamShakeDummy").transform;
        Rock(ShipPos);
        Host.Step(2);
        Assert.Equal(5, Ship.CurrentHealth);
        Assert.NotEqual(Vector3.zero, shake.position);
        // The third rock comes roughly 42 frames, about 0.84 s, after the hit, inside the
        // one-second grace, so it costs nothing. The fourth comes roughly 59 frames after the hit,
        // about 1.2 s, so it costs one.
        Host.Step(40);
        Rock(ShipPos);
        Host.Step(2);
        Assert.Equal(5, Ship.CurrentHealth);
        Host.Step(15);
        Rock(ShipPos);
        Host.Step(2);
        Assert.Equal(4, Ship.CurrentHealth);
    }

    [Fact]
    public void HealthPickupHealsOneUpToMaxHealth()
    {
        Boot();
        // Health starts one below the maximum, so the first pickup fills it. The second pickup, at
        // full health, must still play the heal sound but leave health at MaxHealth.
        Ship.CurrentHealth = Ship.MaxHealth - 1;
        var heal = Get.CommonPrefabs.TopdownPrefabs.HealthRestorer;
        for (var i = 0; i < 2; i++)
        {
            Host.Played.Clear();
            heal.Spawn(ShipPos);
            Host.Step(2);
            Assert.Contains("audio: Heal", Host.Played);
            Assert.Equal(Ship.MaxHealth, Ship.CurrentHealth);
        }
    }

    [Fact]
    public void InsideTheSunZoneTheWarningShowsAndDamageTicksEachInterval()
    {
        Boot();
        var sun = All<Sun>().Single().transform.position;
        // Five units above the sun is inside its zone, and one frame is enough to raise the
        // warning.
        At(sun + Vector3.up * 5, 1);
        Assert.True(Ship.UIDangerWarning.gameObject.activeSelf);
        Assert.Equal("Activate", Ship.UiDangerWarningAnimator.LastTrigger);
        // Counting from arrival, health is still 6 at frame 46, 5 at frame 56 and 4 at frame 106.
        // So the first tick falls in frames 47 to 56 and the second within the next 50.
        Host.Step(45);
        Assert.Equal(6, Ship.CurrentHealth);
        Host.Step(10);
        Assert.Equal(5, Ship.CurrentHealth);
        Host.Step(50);
        Assert.Equal(4, Ship.CurrentHealth);
        // Eight units out is outside the zone, so its edge lies between 5 and 8 units, and no
        // damage comes in the 120 frames spent there.
        At(sun + Vector3.up * 8, 120);
        Assert.Equal("Deactivate", Ship.UiDangerWarningAnimator.LastTrigger);
        Assert.Equal(4, Ship.CurrentHealth);
    }

    /// <summary>
    /// True when any found T lies within 1.5 units of p.
    /// </summary>
    static bool Near<T>(Vector3 p) where T : Component => All<T>().Any(r => (r.transform.position - p).magnitude < 1.5f);

    [Fact]
    public void SpawnersStayClearOfPlanetsAndAliensAndRespawnAfterTheirDelayOnlyWhileTheShipIsFar()
    {
        TopdownGame.Start();
        var map = M.WorldMap;
        foreach (var area in map.PlanetAreas.Concat(map.AlienAreas))
        {
            var go = new GameObject("Spawners");
            go.transform.position = area.transform.position;
            // The chained assignment gives both new spawners a SpawnRadius of 1.
            go.AddComponent<AsteroidSpawner>().SpawnRadius = go.AddComponent<HealthRestorerSpawner>().SpawnRadius = 1;
        }
        Host.Step();
        foreach (var area in map.PlanetAreas.Concat(map.AlienAreas))
        {
            // Only PlanetAreas[3] may spawn anything, since the first test places the three
            // planets in PlanetAreas 0 to 2 and the aliens in the alien areas.
            Assert.Equal(area == map.PlanetAreas[3], Near<AsteroidTopdown>(area.transform.position));
            Assert.Equal(area == map.PlanetAreas[3], Near<HealthRestorerTopdown>(area.transform.position));
        }
        Host.Step(130);
        // Exactly one asteroid must lie near (20, 0) by now, and one point of damage from the ship
        // removes it.
        var spawner = new Vector3(20, 0);
        All<AsteroidTopdown>().Single(r => (r.transform.position - spawner).magnitude < 1.5f).TakeDamage(Ship, 1);
        // No respawn may come in the next 300 frames, the last 60 of them with the ship 10 units
        // away. Moving the ship to the origin, 20 units away, must bring one within a single
        // frame.
        Host.Step(240);
        Assert.False(Near<AsteroidTopdown>(spawner));
        At(new Vector3(10, 0), 60);
        Assert.False(Near<AsteroidTopdown>(spawner));
        At(Vector3.zero, 1);
        Assert.True(Near<AsteroidTopdown>(spawner));
    }

    [Fact]
    public void DefeatDialogueRestartReloadsAFreshWorldWithTheStartVideo()
    {
        Boot();
        // The old ship and alien are kept so the test can check below that the restart destroys
        // them, since the static helpers follow the new world.
        var ship = Ship;
        var alien = M.WorldMap.Aliens[0];
        var defeat = Get.MainUI.DialogueLayer.Get<UIDefeatDialogue>();
        // Six rocks, 60 frames apart so that each lands outside the one-second grace, take health
        // from 6 to 0. The defeat dialogue must stay closed until the last hit.
        for (var i = 6; i > 0; i--)
        {
            Assert.Equal(UIElementState.Closed, defeat.State);
            Rock(ShipPos);
            Host.Step(60);
        }
        Assert.Equal(0, Ship.CurrentHealth);
        Assert.Equal(UIElementState.Opened, defeat.State);
        Host.Played.Clear();
        // Clicks the screen point where the restart control is expected, then allows two frames
        // for the reload.
        Host.Click(new Vector2(540, 960));
        Host.Step(2);
        // Destroyed engine objects compare equal to null, so both old references must read as
        // null.
        Assert.True(ship == null && alien == null);
        Assert.Equal(6, Ship.CurrentHealth);
        Assert.Equal(3, M.WorldMap.Aliens.Count);
        Assert.Contains("video: StartVideo", Host.Played);
        Assert.NotEqual(UIElementState.Closed, Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Start").State);
        Assert.Equal(UIElementState.Closed, Get.MainUI.DialogueLayer.Get<UIDefeatDialogue>().State);
    }
}
