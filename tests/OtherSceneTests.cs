/*
 * Four test classes over parts of the scene outside the highscore flow. InventoryTests drive the
 * built inventory scene, its equipment slots and attachment points, and item lookup in the
 * database. SearcherTests build a holder tagged ObjectHolder containing a unit, a hull with a
 * rigidbody, and a turret, with a rock piece 10 units ahead, and check the Searcher lookups
 * against them. ComponentTests each build and check one component on its own. GameSceneCallTests
 * call into the built game scene directly, saving and loading its levels and sending menu button
 * messages.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests : EngineTest
{
    static Transform Point(InvBaseItem.Slot slot)
    {
        // Each slot's point is named after the enum value followed by " Point".
        return Scene.Named(slot + " Point")[0].transform;
    }

    [Fact]
    public void EquipsShowsAndSwapsItems()
    {
        InventoryScene.Build();
        Do("wait 0.1");
        // No EquipItems component is left in the scene once it has started.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EquipItems>());
        // Index 1 skips the point itself, which GetComponentsInChildren returns first.
        Assert.Equal("Sword Model(Clone)", Point(InvBaseItem.Slot.Weapon).GetComponentsInChildren<Transform>()[1].name);
        Assert.Contains("WeaponSlot\n  Sword\n", Do("show"));

        // The sword goes from the hand into storage, past the head slot that refuses it, and its model goes with it.
        Do("click WeaponSlot", "click HeadSlot", "click Storage2", "wait 0.1");
        // The head slot's label stays empty because the sword was not accepted there.
        Assert.Equal(string.Empty, Scene.Named("HeadSlot")[0].GetComponent<UIEquipmentSlot>().label.text);
        Assert.Empty(Scene.Named("Sword Model(Clone)"));
        Assert.Equal("Sword", Scene.Named("Storage2")[0].GetComponent<UIStorageSlot>().label.text);
        Assert.Equal(string.Empty, Scene.Named("WeaponSlot")[0].GetComponent<UIEquipmentSlot>().label.text);

        // The draw is random; the chance that twenty clicks all draw the chainmail, already worn, is nil.
        for (int i = 0; i < 20; i++)
            Do("click ButtonEquipRandom");
        var equipment = UnityEngine.Object.FindObjectOfType<InvEquipment>();
        // At least one slot other than Body ends up holding an item.
        Assert.Contains(Enum.GetValues<InvBaseItem.Slot>(), slot => equipment.GetItem(slot) != null && slot != InvBaseItem.Slot.Body);
    }

    [Fact]
    public void AttachmentPointsKeepOrDropTheirModel()
    {
        var point = new GameObject("Point").AddComponent<InvAttachmentPoint>();
        GameObject model = Host.Prefab("Model");
        GameObject child = point.Attach(model);
        // Attaching the same prefab again returns the child that is already there rather than a
        // second copy.
        Assert.Same(child, point.Attach(model));
        Assert.Same(point.transform, child.transform.parent);
        point.Attach(null);
        Host.Frame();
        // Attaching null removes the model, and it is gone after the next frame because Unity
        // destroys objects at the end of the frame.
        Assert.Empty(Scene.Named("Model(Clone)"));
    }

    [Fact]
    public void UnknownItemIdsAreSkipped()
    {
        new GameObject("Database").AddComponent<InvDatabase>();
        var character = new GameObject("Character");
        character.AddComponent<EquipItems>().itemIDs = new[] { 99 };
        Host.Frame();
        // The unknown ID is logged and skipped without throwing.
        Assert.Contains("Can't resolve the item ID of 99", Log.ToString());
        // The InvEquipment component is present on the character, but its weapon slot is empty.
        Assert.Null(character.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon));
    }
}

public class SearcherTests : EngineTest
{
    readonly GameObject _unit, _hull, _turret;
    readonly SphereCollider _hullCollider, _rock;

    public SearcherTests()
    {
        _unit = new GameObject("Unit");
        _hull = new GameObject("Hull");
        _turret = new GameObject("Turret");
        // The unit's parent is tagged ObjectHolder, which marks where a unit's hierarchy ends.
        var holder = new GameObject("Holder") { tag = "ObjectHolder" };
        _unit.transform.parent = holder.transform;
        _hull.transform.parent = _unit.transform;
        _turret.transform.parent = _hull.transform;
        _hullCollider = _hull.AddComponent<SphereCollider>();
        _hull.AddComponent<Rigidbody>();
        // Sphere colliders default to radius 0.5, so the turret's sphere reaches from z = -2.5 to
        // -1.5 and falls inside a radius of 2 around the origin.
        _turret.AddComponent<SphereCollider>().center = new Vector3(0, 0, -2);
        _rock = new GameObject("Rock").AddComponent<SphereCollider>();
        _rock.transform.position = new Vector3(0, 0, 10);
        _rock.gameObject.AddComponent<MapFactoryPiece>();
    }

    [Fact]
    public void FindsWithinSpheresAndUnits()
    {
        // The hull and the turret are inside; the rock at z = 10 is not.
        Assert.Equal(2, Searcher.FindAllTInsideSphere<SphereCollider>(Vector3.zero, 2, 0).Length);
        // A radius of 20 takes in every collider, but only the rock carries MapFactoryPiece, and
        // it is returned as its Collider.
        Assert.Same(_rock, Assert.Single(Searcher.FindAllTInsideSphereAsU<MapFactoryPiece, Collider>(Vector3.zero, 20, 0)));
        Assert.Same(_rock.GetComponent<MapFactoryPiece>(), Assert.Single(Searcher.FindExplosionVictims<MapFactoryPiece>(new Vector3(0, 0, 5), 10, 0)));
        // A victim behind another collider is sheltered from the blast.
        var sheltered = new GameObject("Sheltered");
        sheltered.AddComponent<SphereCollider>();
        sheltered.AddComponent<MapFactoryPiece>();
        sheltered.transform.position = new Vector3(0, 0, 20);
        // The sheltered piece is 15 units from the blast, inside the radius of 20, but the rock at
        // z = 10 is in the way.
        Assert.Same(_rock.GetComponent<MapFactoryPiece>(), Assert.Single(Searcher.FindExplosionVictims<MapFactoryPiece>(new Vector3(0, 0, 5), 20, 0)));

        // The root is the unit, the object just below the tagged holder.
        Assert.Same(_unit.transform, Searcher.GetRootOfGameObject(_turret.transform));
        // Called from the turret, the search still returns the hull's collider.
        Assert.Same(_hullCollider, Searcher.FindOnUnit<SphereCollider>(_turret.transform));
        Assert.Equal(2, Searcher.FindAllOnUnit<SphereCollider>(_turret.transform).Length);
        // The given text becomes the exception message when nothing is found.
        Assert.Equal("no camera", Assert.Throws<Exception>(() => Searcher.FindOnUnit<Camera>(_turret.transform, "no camera")).Message);
        // FindUp returns the nearest ancestor that has the component, here the hull.
        Assert.Same(_hull.transform, Searcher.FindUp<Rigidbody>(_turret.transform));
        // With no camera on the way up, the search stops at the tagged holder and returns it.
        Assert.Equal("Holder", Searcher.FindUp<Camera>(_turret.transform).name);
    }

    [Fact]
    public void FirstAndClosestOfAType()
    {
        Collider[] all = { _hullCollider, _rock };
        // The result is the Rigidbody on the first collider's object that has one.
        Assert.True(Searcher.GetFirstItemOfType(all, out Rigidbody body));
        Assert.Same(_hull, body.gameObject);
        // From z = 8, the rock at z = 10 is closer than the hull at the origin.
        Assert.True(Searcher.GetClosestItemOfType(all, new Vector3(0, 0, 8), out SphereCollider closest));
        Assert.Same(_rock, closest);
        Assert.False(Searcher.GetFirstItemOfType(all, out Camera camera));
        Assert.Null(camera);
        // An empty array gives false.
        Assert.False(Searcher.GetClosestItemOfType(new Collider[0], Vector3.zero, out closest));
    }

    [Fact]
    public void FindsInterfaces()
    {
        // FindInterface returns null when nothing implements the interface, while
        // FindInterfaceNoNull throws.
        Assert.Null(Searcher.FindInterface<IResettable>());
        Assert.Throws<InvalidOperationException>(() => Searcher.FindInterfaceNoNull<IResettable>());
        var checker = _rock.gameObject.AddComponent<ParkingChecker>();
        // ParkingChecker implements IResettable.
        Assert.Same(checker, Searcher.FindInterfaceNoNull<IResettable>());
        Assert.Same(checker, Assert.Single(Searcher.FindInterfaces<IResettable>()));
    }
}

public class ComponentTests : EngineTest
{
    static Camera CameraAt(string name, Vector3 position)
    {
        // The MainCamera tag lets the code under test find the camera.
        var go = new GameObject(name) { tag = "MainCamera" };
        go.transform.position = position;
        return go.AddComponent<Camera>();
    }

    [Fact]
    public void RayMouseReportsANewTarget()
    {
        Camera cam = CameraAt("Camera", Vector3.zero);
        var rock = new GameObject("Rock");
        rock.transform.position = new Vector3(0, 0, 10);
        rock.AddComponent<SphereCollider>().radius = 1;
        var mouse = new GameObject("Mouse").AddComponent<RayMouse>();
        int reports = 0;
        mouse.OnNewTarget += (target, hit) => reports++;

        // A mouse at (480, 300) casts straight ahead onto the rock.
        Host.MousePosition = new Vector3(480, 300, 0);
        mouse.CastRay(cam);
        mouse.CastRay(cam);
        Assert.Same(rock, mouse.Current);
        // The hit point is the near surface of the rock: its centre at z = 10 minus radius 1.
        Assert.Equal(new Vector3(0, 0, 9), mouse.CurrentPoint);
        // Hitting the same target twice reports it only once.
        Assert.Equal(1, reports);
        Host.MousePosition = Vector3.zero;
        mouse.CastRay(cam);
        Assert.Null(mouse.Current);
        // Moving off the rock clears Current, and that change also counts as a report.
        Assert.Equal(2, reports);
    }

    [Fact]
    public void ViewportFitsItsCameraToTheMarkers()
    {
        CameraAt("Source", Vector3.zero);
        var viewport = new GameObject("Viewport").AddComponent<UIViewport>();
        var camera = viewport.GetComponent<Camera>();
        // A quarter of the screen's width and height in from each side, 10 ahead.
        float x = 10 * (float)Math.Tan(Math.PI / 6) * 1.6f / 2, y = 10 * (float)Math.Tan(Math.PI / 6) / 2;
        viewport.topLeft = new GameObject("Top Left").transform;
        viewport.topLeft.position = new Vector3(-x, y, 10);
        viewport.bottomRight = new GameObject("Bottom Right").transform;
        viewport.bottomRight.position = new Vector3(x, -y, 10);
        viewport.fullSize = 4;
        Host.Frame();
        // The markers therefore span viewport coordinates 0.25 to 0.75 on each axis.
        Assert.Equal(0.25f, camera.rect.x, 3);
        Assert.Equal(0.25f, camera.rect.y, 3);
        Assert.Equal(0.5f, camera.rect.width, 3);
        Assert.Equal(0.5f, camera.rect.height, 3);
        // The asserted orthographic size is half of fullSize 4.
        Assert.Equal(2f, camera.orthographicSize, 3);
    }

    [Fact]
    public void ButtonTracksPressAndRelease()
    {
        var button = new GameObject("Button").AddComponent<CALMENIXButton>();
        bool? state = null;
        button.StateChange += pressed => state = pressed;
        // An OnPress message sets IsPressed and raises StateChange with the same value.
        button.gameObject.SendMessage("OnPress", true);
        Assert.True(button.IsPressed);
        Assert.True(state);
        button.gameObject.SendMessage("OnPress", false);
        Assert.False(button.IsPressed);
        Assert.False(state);
    }

    [Fact]
    public void TouchWrapperTracksItsPhase()
    {
        // A wrapper made with no arguments is inactive.
        Assert.False(new VCTouchWrapper().Active);
        var mouse = new VCTouchWrapper(new Vector2(3, 4));
        Assert.True(mouse.Active && mouse.visited);
        // A wrapper made from a position is active, marked visited, and uses finger 0.
        Assert.Equal(0, mouse.fingerId);

        var wrapper = new VCTouchWrapper(new Touch { fingerId = 2, position = new Vector2(5, 6), phase = TouchPhase.Moved });
        Assert.True(wrapper.Active);
        Assert.Equal(2, wrapper.fingerId);
        Assert.Equal(6f, wrapper.position.y);
        wrapper.Set(new Touch { phase = TouchPhase.Ended });
        // Setting an Ended touch makes the wrapper inactive.
        Assert.False(wrapper.Active);
        wrapper.Reset();
        Assert.Equal(-1, wrapper.fingerId);
        // Reset sets the finger ID to -1 and clears visited.
        Assert.False(wrapper.visited);
    }

    [Fact]
    public void StartForceStopsItsBody()
    {
        var go = new GameObject("Crate");
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = Vector3.forward * 5;
        go.AddComponent<StartForce>();
        Host.Frame();
        // After one frame the body has no velocity, and it has not moved from the origin.
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(Vector3.zero, go.transform.position);
    }
}

/// <summary>Calls that other code makes into the game scene.</summary>
public class GameSceneCallTests : GameTest
{
    [Fact]
    public void TheGamesLevelsSaveAndLoad()
    {
        Build();
        MapFactoryData data = MapManager.I.MapFactoryDataI;
        // Loads level 13 so that its first AestheticCube can be moved.
        data.LoadLevel(13);
        AestheticCube crate = UnityEngine.Object.FindObjectsOfType<AestheticCube>()[0];
        crate.transform.position = new Vector3(1, 2, 3);
        data.CreateNewLevel();
        data.SaveLevel(data.Levels[19]);
        // The new level is saved at index 19 and named 20, so the game has 19 levels before it.
        Assert.Equal("20 (Unnamed)", data.Levels[19].Name);
        Assert.Equal(5, data.Levels[19].MapPieces.Count);

        data.LoadLevel(1);
        // Loading level 1 switches the crate off instead of destroying it.
        Assert.False(crate.gameObject.activeSelf);
        data.LoadLevel(20);
        // Level 20 keeps the crate where it was moved.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AestheticCube>(), c => c.transform.position == new Vector3(1, 2, 3));
    }

    [Fact]
    public void MenuButtonsSetTheirStates()
    {
        Build();
        ToLevels();
        PMenu menu = Scene.Panel<PMenu>("Menu");
        // Each button message sets its game state directly.
        menu.gameObject.SendMessage("ButtonHighscoreTable", null);
        Assert.Equal(GameStates.HighscoreTable, State);
        menu.gameObject.SendMessage("ButtonTutorial", null);
        Assert.Equal(GameStates.Tutorial, State);
        menu.gameObject.SendMessage("ButtonPlay", null);
        Assert.Equal(GameStates.Round, State);
        Do("wait 0.3");
        // 0.3 seconds after play starts, the menu's UIPanel is disabled.
        Assert.False(menu.GetComponent<UIPanel>().enabled);
    }
}
