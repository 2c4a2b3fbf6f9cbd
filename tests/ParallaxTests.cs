/*
 * Tests the parallax controller with one camera, a spawn layer at x=0 with movement factor 0.5,
 * and a fixed parallax object at x=3. All of these are children of the controller and are built in
 * the scene callback. The camera goes into the private _relativeCamera field through
 * TopdownGame.Set. The release distance is 10, and the only spawn prefab is a Star with interval
 * radius 1.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Misc.Parallax;
using UnityEngine;
using Xunit;

public class ParallaxTests : EngineTest
{
    Camera _cam;
    ParallaxController _c;
    ParallaxSpawnLayer _layer;
    Transform _fixed;

    void Boot() => TopdownGame.Start(() =>
    {
        _cam = new GameObject("Cam").AddComponent<Camera>();
        _c = new GameObject("Parallax").AddComponent<ParallaxController>();
        TopdownGame.Set(_c, "_relativeCamera", _cam);
        _c.ReleaseDist = 10;
        _c.SpawnPrefabs = new List<ParallaxObject> { Host.Prefab(() =>
        {
            var o = new GameObject("Star").AddComponent<ParallaxObject>();
            o.IntervalRadius = 1;
            return o;
        }) };
        _fixed = Child<ParallaxObject>(3).transform;
        _layer = Child<ParallaxSpawnLayer>(0);
        _layer.ParallaxArgs.MovementFactor = 0.5f;
    });

    /// <summary>
    /// Creates a new child of the controller at the given world x, on the axis, with component T
    /// added.
    /// </summary>
    T Child<T>(float x) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(_c.transform);
        go.transform.position = new Vector3(x, 0, 0);
        return go.AddComponent<T>();
    }

    ParallaxObject[] Stars() => _layer.GetComponentsInChildren<ParallaxObject>();

    float Dist(Component o) => (o.transform.position - _cam.transform.position).magnitude;

    [Fact]
    public void LayerObjectsMoveByTheLayerFactorAndAreReplacedAroundTheCameraWhenLeftBehind()
    {
        Boot();
        Host.Step(5);
        var stars = Stars();
        Assert.NotEmpty(stars);
        Assert.All(stars, s => Assert.True(Dist(s) <= 10));
        var before = stars.Select(s => s.transform.position.x).ToArray();
        // When the camera moves 2 to the right, the fixed object follows it fully (3 to 5), while
        // the layer's stars move by factor 0.5 (+1).
        _cam.transform.position = new Vector3(2, 0, 0);
        Host.Step();
        Assert.Equal(5, _fixed.position.x, 3);
        for (var i = 0; i < stars.Length; i++)
            Assert.Equal(before[i] + 1, stars[i].transform.position.x, 3);
        // A jump to x=102 carries the fixed object to 105, and the layer refills with stars within
        // 10 of the camera.
        _cam.transform.position = new Vector3(102, 0, 0);
        Host.Step(2);
        Assert.Equal(105, _fixed.position.x, 3);
        Assert.NotEmpty(Stars());
        Assert.All(Stars(), s => Assert.True(Dist(s) <= 10));
    }

    [Fact]
    public void ObjectsAreReleasedOnlyPastReleaseDistPlusTheirRadius()
    {
        Boot();
        // With SpawnAttempts at 0, only the two objects placed by hand are checked.
        _layer.SpawnAttempts = 0;
        var prefab = _c.SpawnPrefabs[0];
        // With a release distance of 10 and a radius of 1, the object at 10.9 stays active and the
        // one at 11.1 is released.
        var inside = prefab.Spawn(new Vector3(0, 10.9f, 0));
        var outside = prefab.Spawn(new Vector3(0, -11.1f, 0));
        foreach (var o in new[] { inside, outside })
            _c.AddParallaxObject(o, new ParallaxArgs { MovementFactor = 0, IntervalRadius = 1 });
        Host.Step();
        Assert.True(inside.gameObject.activeSelf);
        Assert.False(outside.gameObject.activeSelf);
    }

    [Fact]
    public void SetCameraSwitchesToTheNewCameraWithoutAJump()
    {
        Boot();
        Host.Step();
        var cam = new GameObject("Cam2").AddComponent<Camera>();
        cam.transform.position = new Vector3(2, 1, 0);
        // The switch frame causes no jump. Moving the old camera afterwards no longer moves
        // anything.
        _c.SetCamera(cam);
        _cam.transform.position = Vector3.up;
        Host.Step();
        Assert.Equal(new Vector3(3, 0, 0), _fixed.position);
        // Moving the new camera one unit to the right moves the fixed object from 3 to 4.
        cam.transform.position += Vector3.right;
        Host.Step();
        Assert.Equal(new Vector3(4, 0, 0), _fixed.position);
    }
}
