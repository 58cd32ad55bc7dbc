using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The event and the implicit conversion are checked together, since both read the same stored
/// value.
/// </summary>
public class EventPropertyTests
{
    [Fact]
    public void RaisesChangesAndZeroOrBelow()
    {
        var property = new EventProperty<int>();
        var changed = new List<int>();
        var zero = new List<int>();
        property.ValueChanged += changed.Add;
        property.ValueZeroOrNull += zero.Add;

        property.Value = 5;
        property.Value = 0;
        property.Value = -2;

        Assert.Equal(new[] { 5, 0, -2 }, changed);
        // ValueZeroOrNull fires for 0 and for negatives, but not for 5, and always alongside
        // ValueChanged.
        Assert.Equal(new[] { 0, -2 }, zero);
        int value = property;
        Assert.Equal(-2, value);
    }

    [Fact]
    public void RefusesReferenceTypes()
    {
        // Assert.Throws matches the exact type, so throwing a subclass of Exception here would
        // fail the test.
        Assert.Throws<Exception>(() => new EventProperty<string>());
    }
}

public class HelperTests : EngineTest
{
    [Fact]
    public void EnumCycleWrapsAndRefusesNonEnums()
    {
        // Cycle returns an int and wraps from the last member back to the first. A plain int is
        // refused.
        Assert.Equal((int)DriveMode.Sync, EnumUtility.Cycle(DriveMode.Manual));
        Assert.Equal((int)DriveMode.Manual, EnumUtility.Cycle(DriveMode.Sync));
        Assert.Throws<Exception>(() => EnumUtility.Cycle(3));
    }

    [Fact]
    public void LayersAsBitmasks()
    {
        // Layer 9 becomes the mask 1 << 9 = 512.
        Assert.Equal(512, 9.AsBitwise());
        Assert.True(9.AsBitwise().IsLayer(GameManager.LM_PLAYER_CONVEX | GameManager.LM_PLAYER_MESH));
        Assert.False(8.AsBitwise().IsLayer(GameManager.LM_PLAYER_CONVEX | GameManager.LM_PLAYER_MESH));
    }

    [Fact]
    public void LinqHelpers()
    {
        var items = Enumerable.Range(0, 20).ToArray();
        int[] shuffled = items.Randomized().ToArray();
        // Randomized keeps every element and leaves the source array in its original order.
        Assert.Equal(items, shuffled.OrderBy(i => i));
        Assert.Equal(Enumerable.Range(0, 20), items);
        Assert.Contains(items.Rand(), items);
        Assert.Null(new string[0].RandOrDefault());
        Assert.Equal(3, items.IndexOf(3));
        Assert.Equal(-1, items.FindIndex(i => i > 100));
        // A null predicate throws ArgumentNullException rather than returning -1.
        Assert.Throws<ArgumentNullException>(() => items.FindIndex(null));
    }

    [Fact]
    public void RandomVectorsStayWithinDelta()
    {
        for (int i = 0; i < 100; i++)
        {
            Vector3 v = RandomUtility.RandVector3(5);
            Assert.InRange(v.x, -5f, 5f);
            Assert.InRange(v.y, -5f, 5f);
            Assert.InRange(v.z, -5f, 5f);
            Assert.InRange(RandomUtility.RandomMinusToPositive(), -1f, 1f);
        }
    }

    [Fact]
    public void ColourHexAndRays()
    {
        // Hex gives six uppercase hex digits inside square brackets.
        Assert.Equal("[00FFFF]", Color.cyan.Hex());
        Assert.Equal("[FF0000]", Color.red.Hex());

        var t = new GameObject("Ship").transform;
        t.position = new Vector3(1, 2, 3);
        t.eulerAngles = new Vector3(0, 90, 0);
        Ray forwards = t.RayForwards(), down = t.RayDown();
        Assert.Equal(t.position, forwards.origin);
        // Unity's Vector3 == compares approximately, which absorbs the rounding left by the 90°
        // yaw. An exact Assert.Equal could fail here.
        Assert.True(forwards.direction == Vector3.right);
        Assert.True(down.direction == -Vector3.up);
        Assert.True(t.RayUp().direction == Vector3.up);
    }

    [Fact]
    public void RotateTowardsTurnsAboutYOnly()
    {
        var t = new GameObject("Turret").transform;
        // The target's height is ignored, so (1, 1, 0) gives a pure 90° yaw with x and z left at
        // zero.
        ExtensionMethods.RotateTowards(t, new Vector3(1, 1, 0), 1, 1);
        Vector3 euler = t.eulerAngles;
        Assert.Equal(0f, euler.x, 3);
        Assert.Equal(0f, euler.z, 3);
        Assert.Equal(90f, euler.y, 3);

        // A target at the turret's own position leaves its heading unchanged.
        ExtensionMethods.RotateTowards(t, Vector3.zero, 1, 1);
        Assert.Equal(90f, t.eulerAngles.y, 3);
    }

    [Fact]
    public void InstantiateWithoutCloneSuffix()
    {
        GameObject prefab = Host.Prefab("Crate");
        prefab.AddComponent<MapFactoryPiece>();

        GameObject crate = Ext.Instantiate(prefab);

        Assert.Equal("Crate", crate.name);
        Assert.NotSame(prefab, crate);
        // Only the copy is found in the scene, not the prefab.
        Assert.Same(crate, Assert.Single(UnityEngine.Object.FindObjectsOfType<MapFactoryPiece>()).gameObject);
    }

    [Fact]
    public void UpperCaseNames()
    {
        // The space, colon and hyphen each become an underscore, so ": " turns into two
        // underscores.
        Assert.Equal("MY_GAME__X_2", Analytics.ToUpper("My Game: X-2"));
        // Null input throws NullReferenceException, not ArgumentNullException.
        Assert.Throws<NullReferenceException>(() => Analytics.ToUpper(null));
    }

    [Fact]
    public void PanelBackStackAndFades()
    {
        PanelTween a = Panel("A"), b = Panel("B"), c = Panel("C");
        // LastWindows is static, so it is cleared here to keep another test's back stack out of
        // this one.
        NGUIUtility.LastWindows.Clear();
        NGUIUtility.ShowOnlyThese(a);
        Host.Run(0.2f);
        Assert.True(a.IsVisible);
        Assert.False(b.IsVisible);

        // Both panels go on the back stack as one entry. GoBack shows both, hides the current
        // panel and empties the stack.
        NGUIUtility.PanelsToGoBackToLater(b, c);
        Assert.True(NGUIUtility.CanGoBack);
        NGUIUtility.GoBack();
        Host.Run(0.2f);
        Assert.False(a.IsVisible);
        Assert.True(b.IsVisible && c.IsVisible);
        Assert.False(NGUIUtility.CanGoBack);

        NGUIUtility.FadeManyOut(b, c);
        Host.Run(0.2f);
        Assert.False(b.IsVisible || c.IsVisible);
        // Fading out also disables the UIPanel, not just its visibility.
        Assert.False(b.GetComponent<UIPanel>().enabled);
    }

    static PanelTween Panel(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<UIPanel>();
        return go.AddComponent<PanelTween>();
    }
}
