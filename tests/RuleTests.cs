/*
 * Checks the game rules through a live Play: gesture recognition, platform schemes, enemy turning,
 * timed neighbour changes, platform contact and text outline offsets. Each test builds its own
 * Play in a using block, so its Dispose also checks that no errors were logged. Loading a scene
 * with Load replaces the objects the static lookups find, so the helpers re-query by path on every
 * access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PDollarGestureRecognizer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests
{
    static GestureController Gestures => Get<GestureController>("GameManagement/Controllers/GestureController");

    [Fact]
    public void Gesture_CleanUpKeepsFarPointsAndDropsTheLast()
    {
        // The method is private, so it is reached by reflection on a bare instance that has no
        // scene behind it.
        MethodInfo cleanUp = typeof(GestureController).GetMethod("CleanUpNearPoints", BindingFlags.NonPublic | BindingFlags.Instance);
        // Traced with these inputs: x=0 is kept, x=3 is dropped as too near it, x=10 is kept, and
        // x=20 is dropped as the last point. The result is {0, 10}.
        var points = new List<Point> { new Point(0, 0, -1), new Point(3, 0, -1), new Point(10, 0, -1), new Point(20, 0, -1) };
        var kept = (List<Point>)cleanUp.Invoke(new GestureController(), new object[] { points });
        Assert.Equal(new[] { 0f, 10f }, kept.Select(p => p.X));
    }

    [Fact]
    public void Gesture_VAndOMatchTheirTemplatesTapsAndLinesNeither()
    {
        using var play = new Play();
        // A tap with no movement is expected to yield the "NULL" message and a score of 0.
        play.Load("Level1").Cast("GameAssets/Wood", "touch GameManagement/Canvas/GestureReactArea 800 400\nlift");
        Assert.Equal(("NULL", 0f), (Gestures.message, Gestures.score));
        // A null name means only the score is checked. A score above 0.7 is what counts as
        // clearing.
        foreach (var (gesture, name, clears) in new[] { (O, "O", true), (Line, null, false), (V, "V", true) })
        {
            play.Cast("GameAssets/Wood", gesture);
            if (name != null) Assert.Equal(name, Gestures.message);
            Assert.Equal(clears, Gestures.score > 0.7f);
        }
    }

    /// <summary>
    /// Takes one sample after each 0.1 seconds of play, roughly ten per second, with the count
    /// truncated to an int.
    /// </summary>
    static List<Vector3> Track(Play play, string path, float seconds) =>
        Enumerable.Range(0, (int)(seconds / 0.1f)).Select(_ => { play.Run("wait 0.1"); return Pos(path); }).ToList();

    static MovingPlatformController Platform => Get<MovingPlatformController>("GameAssets/MovingPlatform");

    /// <summary>
    /// Allows a distance of less than 0.1 units.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Magnitude(expected - actual) < 0.1f, $"{expected} != {actual}");

    [Fact]
    public void MovingPlatform_SchemesToggleStepAndCycle()
    {
        using var play = new Play();
        // In Level1 the first trigger brings the platform to (20, -0.15), and a second trigger
        // leaves it there.
        play.Load("Level1").Do(Platform.Triggered).Run("wait 2");
        Near(new Vector3(20, -0.15f), Pos("GameAssets/MovingPlatform"));
        play.Do(Platform.Triggered).Run("wait 1");
        Near(new Vector3(20, -0.15f), Pos("GameAssets/MovingPlatform"));

        // In Level2 the platform stops at (24, -0.15), then each trigger sends it to the other of
        // the two points.
        play.Load("Level2").Do(Platform.Triggered).Run("wait 8");
        Near(new Vector3(24, -0.15f), Pos("GameAssets/MovingPlatform"));
        Assert.False(Platform.isMoving);
        play.Do(Platform.Triggered).Run("wait 5");
        Near(new Vector3(21, 1.85f), Pos("GameAssets/MovingPlatform"));
        play.Do(Platform.Triggered).Run("wait 5");
        Near(new Vector3(24, -0.15f), Pos("GameAssets/MovingPlatform"));

        // In Level3 one trigger starts a cycle. The track must pass (21, 1.85) and end heading
        // right below y=0, on its way from the last point back to the first.
        play.Load("Level3").Do(Platform.Triggered);
        List<Vector3> path = Track(play, "GameAssets/MovingPlatform", 15);
        Assert.Contains(path, p => Vector3.Magnitude(p - new Vector3(21, 1.85f)) < 0.1f);
        Assert.True(path[^1].x > path[^2].x && path[^1].y < 0, "round the path: from the last point on to the first");
    }

    [Fact]
    public void Enemy_IgnoresEnemiesBehindTurnsAtOnesAheadAndAtWater()
    {
        using var play = new Play();
        play.Load("Level1");
        GameObject enemy = Go("GameAssets/Enemy");
        // The clone sits 0.82 units behind in the same parent. The front enemy keeps going right,
        // ignoring it, while the clone turns left at the enemy ahead.
        GameObject behind = Object.Instantiate(enemy, enemy.transform.position - new Vector3(0.82f, 0), Quaternion.identity, enemy.transform.parent);
        float front = enemy.transform.position.x, rear = behind.transform.position.x;
        play.Run("wait 0.3");
        Assert.True(enemy.transform.position.x > front);
        Assert.True(behind.transform.position.x < rear);

        // From x=6 the enemy must pace between 5.3–5.6 and 6–6.1 without its height changing,
        // turning back at the water edge.
        Put("GameAssets/Enemy", 6, 0.41f);
        List<Vector3> path = Track(play, "GameAssets/Enemy", 4);
        Assert.InRange(path.Min(p => p.x), 5.3f, 5.6f);
        Assert.InRange(path.Max(p => p.x), 6f, 6.1f);
        Assert.All(path, p => Assert.Equal(0.41f, p.y, 2));
    }

    [Fact]
    public void Neighbours_IceMeltsAndWaterFreezes0_3SecondsAfterTheTouchedOne()
    {
        using var play = new Play();
        play.Load("Level1");
        // ice[0] is the one expected to change first.
        GameObject[] ice = Engine.AllObjects().Where(o => o.name == "Ice").ToArray();
        play.Cast("GameAssets/Water", O);
        play.Run("touch GameAssets/Ice\nlift\n" + V);
        var melted = new float[2];
        var frozen = new float[2];
        // Each frame is 0.02 seconds, so 0.3 seconds is 15 frames. The range 14–16 allows one
        // frame of slack either way.
        for (int frame = 0; frame < 100; frame++)
        {
            play.Run("wait 0.02");
            for (int i = 0; i < 2; i++)
            {
                // Melting is detected by the child Collider going inactive.
                if (melted[i] == 0 && !ice[i].transform.Find("Collider").gameObject.activeSelf) melted[i] = frame;
            }
        }
        Assert.InRange(melted[1] - melted[0], 14, 16);
        // Reloading Level1 resets the scene for the freezing half.
        play.Load("Level1").Cast("GameAssets/Water", V).Run("touch GameAssets/Water\nlift\n" + O);
        for (int frame = 0; frame < 100; frame++)
        {
            play.Run("wait 0.02");
            for (int i = 0; i < 2; i++)
            {
                // Freezing is detected by an Ice object appearing at x = 3.5 + i.
                if (frozen[i] == 0 && Engine.AllObjects().Any(o => o.name == "Ice" && o.transform.position.x == 3.5f + i)) frozen[i] = frame;
            }
        }
        Assert.InRange(frozen[1] - frozen[0], 14, 16);
    }

    [Fact]
    public void PlayerOnMovingPlatform_OnlyWhenStandingAboveItsTop()
    {
        using var play = new Play();
        play.Load("Level1");
        var player = Get<PlayerController>("GameAssets/Wizard");
        // Standing at y=0.47 is above the platform top and counts as contact. At (19.2, 0.3) the
        // player is below the top and touches neither kind of platform.
        Put("GameAssets/Wizard", 18, 0.47f);
        Assert.True(player.CheckIfTouchesMovingPlatform(Vector2.down));
        Put("GameAssets/Wizard", 19.2f, 0.3f);
        Assert.False(player.CheckIfTouchesMovingPlatform(Vector2.down));
        Assert.False(player.CheckIfTouchesPlatform(Vector2.down));
    }

    static List<Vector3> Shadows(ModifiedShadow effect)
    {
        // A single white vertex at the origin, so each offset can be read directly as a copy's
        // position.
        var verts = new List<UIVertex> { new UIVertex { position = new Vector3(), color = Color.white } };
        effect.ModifyVertices(verts);
        // The original vertex must come last, drawn over its copies with its position and colour
        // unchanged.
        Assert.Equal(new Vector3(), verts.Last().position);
        Assert.Equal(Color.white, verts.Last().color);
        Assert.All(verts.Take(verts.Count - 1), v => Assert.Equal(effect.effectColor, v.color));
        return verts.Take(verts.Count - 1).Select(v => v.position).ToList();
    }

    [Fact]
    public void Outlines_CopiesSitAtTheirOffsetsUnderTheOriginal()
    {
        // No boot wait, because only components are tested. The Play still sets up the output that
        // Dispose checks.
        using var play = new Play(boot: false);
        var go = new GameObject("Text");
        List<Vector3> eight = Shadows(go.AddComponent<Outline8>());
        // Outline8 places one copy at each of the eight unit offsets, in this order.
        Assert.Equal(new[] { (-1, 1), (-1, 0), (-1, -1), (0, 1), (0, -1), (1, 1), (1, 0), (1, -1) }.Select(p => new Vector3(p.Item1, p.Item2)), eight);
        List<Vector3> rings = Shadows(go.AddComponent<CircleOutline>());
        // CircleOutline places ten copies: four on a ring of radius 0.5, starting at 45°
        // down-right, then six on a ring of radius 1, starting at (1, 0).
        Assert.Equal(10, rings.Count);
        Assert.All(rings.Take(4), p => Assert.Equal(0.5f, Vector3.Magnitude(p), 3));
        Near(new Vector3(0.5f, -0.5f) * 0.7071f, rings[0]);
        Assert.All(rings.Skip(4), p => Assert.Equal(1f, Vector3.Magnitude(p), 3));
        Assert.Equal(new Vector3(1, 0), rings[4]);
    }
}
