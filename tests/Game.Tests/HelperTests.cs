/*
 * Checks small shared helpers: a coroutine that runs one action, waits in scaled time and runs
 * another; list and array filters, mapping and shuffling from MyLINQ; Vector3Double arithmetic;
 * recursive activation; and the conversion of old single-spline enemy entries to the newer model.
 * Tests that create scene objects reset the game first.
 */
using System.Collections.Generic;
using Assets.Scripts.Base;
using MyLINQ;
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void DoPauseDoRunsTheFirstActionAtOnceAndTheSecondAfterTheScaledWait()
    {
        Game.Reset();
        int step = 0;
        // The first action runs during the InvokeCoroutine call itself, before any frame.
        CoroutineHelper.Helper.InvokeCoroutine(CoroutineHelper.DoPauseDo(() => step = 1, () => step = 2, 1f));
        Assert.Equal(1, step);

        Time.timeScale = 0.5f;
        // At time scale 0.5 the 1 s wait takes 2 real seconds, so 1.9 s is not enough and 2.1 s
        // is.
        EngineHost.RunFor(1.9f);
        Assert.Equal(1, step);
        EngineHost.RunFor(0.2f);
        Assert.Equal(2, step);
    }

    [Fact]
    public void ListHelpersFilterMapAndShuffleWithoutLosingItems()
    {
        var list = new List<int> { 1, 2, 3, 4, 5, 6 };
        // Where yields the filtered items and leaves the source list at six.
        Assert.Equal(new List<int> { 2, 4, 6 }, list.Where(i => i % 2 == 0));
        Assert.Equal(6, list.Count);
        Assert.Equal(0, list.FirstOrDefault(i => i > 6));
        Assert.Equal(new[] { 5, 6 }, ArrayLinq.Where(new[] { 1, 5, 6 }, i => i > 4));
        // Both items map to 0 and the result holds one item.
        Assert.Single(new HashSet<int> { 1, 2 }.Select(i => i / 10));

        list.Shuffle();
        list.Sort();
        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6 }, list);
    }

    [Fact]
    public void DoublePositionsAndActivationHelpers()
    {
        // (1.5, 2, 0) + (0.5, 1, 3) = (2, 3, 3), doubled to (4, 6, 6), then converted to Vector3.
        Vector3 position = (new Vector3Double(1.5, 2) + new Vector3Double(0.5, 1, 3)) * 2f;
        Assert.Equal(new Vector3(4, 6, 6), position);

        Game.Reset();
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var grandchild = new GameObject("Grandchild");
        child.transform.SetParent(root.transform);
        grandchild.transform.SetParent(child.transform);
        foreach (var go in new[] { root, child, grandchild })
            go.SetActive(false);
        // Activation reaches the root and its child but leaves the grandchild inactive.
        root.SetActiveRecursively(true);
        Assert.True(root.activeSelf && child.activeSelf);
        Assert.False(grandchild.activeSelf);
    }

    [Fact]
    public void OldEnemyDataBecomesOneNonRepeatingSplineOfTheSceneThatBearsItsName()
    {
        Game.Reset();
        var path = CurvySpline.Create();
        path.name = "Path1";
        var old = new JsonEnemyModel { GroupId = 3, Prefab = "Drone", Spline = "Path1", MovementParabolaCoeffs = new[] { 1f, 2f, 3f }, SpawnTime = -2 };

        // Spawn time -2 becomes 0, and the one old Spline name becomes a single spline entry.
        var cast = NewJsonEnemyModel.CastFromOld(old);
        Assert.Equal(new object[] { 3, "Drone", 0f, 1 }, new object[] { cast.GroupId, cast.Prefab, cast.SpawnTime, cast.Splines.Length });
        var spline = cast.Splines[0].ToEnemySpline();
        // The spline is looked up by name among the scene's splines.
        Assert.Same(path, spline.Spline);
        Assert.False(spline.Repeat);
        Assert.Equal(new[] { 1f, 2f, 3f }, spline.MovementParabolaCoeffs);

        old.MovementParabolaCoeffs = new[] { 1f, 2f };
        // Two coefficients instead of three are replaced by three zeros.
        Assert.Equal(new float[3], NewJsonEnemyModel.CastFromOld(old).Splines[0].MovementParabolaCoeffs);
    }
}
