/*
 * Tests how MapFactoryData saves levels as lists of pieces (name, local position, rotation and
 * scale) and loads them back into scene objects that carry MapFactoryPiece. The constructor places
 * a "Ship [S]" piece in the scene and registers a Rock prefab in MapPrefabs; TwoLevels then saves
 * two levels that differ in the ship's pose and in their rocks. Pieces() reads the active pieces'
 * names in sorted order, so the checks do not depend on search order. The tests cover 1-based
 * level numbers, swapping and deleting, the reuse or destruction of unused pieces depending on
 * Host.IsPlaying, load errors, and ExampleCode.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelDataTests : EngineTest
{
    readonly MapFactoryData _data = ScriptableObject.CreateInstance<MapFactoryData>();
    readonly Transform _ship;

    public LevelDataTests()
    {
        // The ship exists before any level is saved; a level whose pieces do not include it is
        // reported when it loads (see LoadRefusesWhatItCannotPlace).
        _ship = Piece("Ship [S]");
        GameObject rock = Host.Prefab("Rock");
        rock.AddComponent<MapFactoryPiece>();
        // The prefab must carry MapFactoryPiece and be in MapPrefabs before a saved "Rock" piece
        // can be recreated by name.
        _data.MapPrefabs.Add(rock);
    }

    static Transform Piece(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<MapFactoryPiece>();
        return go.transform;
    }

    static string[] Pieces()
    {
        return UnityEngine.Object.FindObjectsOfType<MapFactoryPiece>().Select(p => p.name).OrderBy(n => n).ToArray();
    }

    /// <summary>Level 1 holds the ship at the origin; level 2 the ship turned about and two rocks.</summary>
    void TwoLevels()
    {
        _data.CreateNewLevel();
        // Level 1 is saved with only the ship at the origin.
        _data.SaveLevel(_data.Levels[0]);
        Transform rock = Piece("Rock");
        // A second rock, not kept in a variable, sits at z = 9.
        Piece("Rock").position = new Vector3(0, 0, 9);
        _ship.position = new Vector3(1, 2, 3);
        _ship.eulerAngles = new Vector3(0, 90, 0);
        rock.localScale = Vector3.one * 4;
        _data.CreateNewLevel();
        // Level 2 saves the moved ship, which is turned 90 degrees, and both rocks, one of them at
        // scale 4.
        _data.SaveLevel(_data.Levels[1]);
    }

    [Fact]
    public void SavedLevelsLoadBack()
    {
        TwoLevels();
        _data.LoadLevel(1);
        Assert.Equal(Vector3.zero, _ship.position);
        // Loading level 1 leaves no active rocks, only the ship back at the origin.
        Assert.Equal(new[] { "Ship [S]" }, Pieces());

        _data.LoadLevel(2);
        Assert.Equal(new Vector3(1, 2, 3), _ship.position);
        // The angle is compared to 3 decimal places because rotations read back as floats.
        Assert.Equal(90f, _ship.eulerAngles.y, 3);
        Assert.Equal(new[] { "Rock", "Rock", "Ship [S]" }, Pieces());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<MapFactoryPiece>(), p => p.transform.localScale == Vector3.one * 4);
        // Level numbers are 1-based: LoadLevel(2) loads Levels[1] and reports 2.
        Assert.Equal(2, _data.CurrentLevelNum);

        _ship.position = Vector3.one;
        _data.ReloadLevel();
        // ReloadLevel loads the current level again, undoing the move to (1, 1, 1).
        Assert.Equal(new Vector3(1, 2, 3), _ship.position);
        Assert.Throws<ArgumentOutOfRangeException>(() => _data.LoadLevel(3));
        // Numbers outside 1 to Levels.Count throw.
        Assert.Throws<ArgumentOutOfRangeException>(() => _data.LoadLevel(0));
    }

    [Fact]
    public void LevelsAreNamedSwappedAndDeleted()
    {
        TwoLevels();
        Assert.Equal(new[] { "1 (Unnamed)", "2 (Unnamed)" }, _data.Levels.Select(l => l.Name));
        // After TwoLevels the current level is the first one, even though the second was saved
        // last.
        Assert.Same(_data.Levels[0], _data.CurrentLevel);
        Level first = _data.CurrentLevel;

        _data.SwapLevels(0, 1);
        Assert.Same(first, _data.Levels[1]);
        Assert.Same(first, _data.CurrentLevel);
        // The current level follows the swapped object, so its number becomes 2.
        Assert.Equal(2, _data.CurrentLevelNum);

        _data.DeleteLevel();
        Assert.Equal(new[] { "2 (Unnamed)" }, _data.Levels.Select(l => l.Name));
        Assert.Same(_data.Levels[0], _data.CurrentLevel);
        _data.DeleteLevel();
        // Deleting the only remaining level leaves no current level.
        Assert.Null(_data.CurrentLevel);
    }

    [Fact]
    public void UnusedPiecesArePooledInPlayAndDestroyedInEditMode()
    {
        TwoLevels();
        _data.LoadLevel(2);
        _data.LoadLevel(1);
        Assert.Equal(new[] { "Ship [S]" }, Pieces());
        _data.LoadLevel(2);
        // In play mode, unused rocks are switched off when level 1 loads and switched back on when
        // level 2 loads, so the same two appear again.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MapFactoryPiece>().Count(p => p.name == "Rock"));

        // A level that pooled a rock itself switches it back on when it uses it again.
        var oneRock = new Level("One rock") { MapPieces = _data.Levels[1].MapPieces.Where(p => p.Name == "Rock").Take(1).ToList() };
        oneRock.Load(_data);
        _data.LoadLevel(1);
        oneRock.Load(_data);
        Assert.Equal(new[] { "Rock", "Ship [S]" }, Pieces());

        Host.IsPlaying = false;
        _data.LoadLevel(1);
        // In edit mode, loading level 1 destroys the unused rocks instead of switching them off.
        Assert.Empty(Scene.Named("Rock"));
        new Level().Load(_data);
    }

    [Fact]
    public void LoadRefusesWhatItCannotPlace()
    {
        Assert.Throws<Exception>(() => new Level().Load(_data));
        var level = new Level("Odd") { MapPieces = new[] { new MapFactoryPieceCache { Name = "Comet", LocalPos = Vector3.zero, LocalEuler = Vector3.zero, LocalScale = Vector3.one } }.ToList() };
        // A piece name with no matching prefab in MapPrefabs throws an exception whose message
        // names the piece.
        Assert.Contains("Piece Comet not found!", Assert.Throws<Exception>(() => level.Load(_data)).Message);

        level.MapPieces.Clear();
        level.Load(_data);
        Assert.Contains("Level: Odd needs to use Ship [S]", Errors.ToString());
        // With no pieces listed, the load only logs that the ship is needed, and the one ship is
        // left as it was.
        Assert.Single(Scene.Named("Ship [S]"));
    }

    [Fact]
    public void ExampleCodeLoadsEachLevelInTurn()
    {
        TwoLevels();
        // Gives ExampleCode this data through its _mapFac field.
        Scene.Set(new GameObject("Example").AddComponent<ExampleCode>(), "_mapFac", _data);
        Host.Frame();
        Assert.Equal(Vector3.zero, _ship.position);
        Host.Run(1);
        // The first frame loads level 1, which puts the ship at the origin; after Host.Run(1)
        // level 2 has loaded and the ship has moved.
        Assert.Equal(new Vector3(1, 2, 3), _ship.position);
    }
}
