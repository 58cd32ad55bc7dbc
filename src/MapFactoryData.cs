using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapFactoryData : ScriptableObject
{
    [HideInInspector]
    public Level CurrentLevel;

    [HideInInspector]
    public List<Level> Levels = new List<Level>();

    public List<GameObject> MapPrefabs = new List<GameObject>();

    public int CurrentLevelNum
    {
        get
        {
            // The number is one-based. IndexOf returns -1 for a null or unlisted level, which maps
            // to 1 below.
            int currentLevelNum = Levels.IndexOf(CurrentLevel) + 1;
            return currentLevelNum == 0 ? 1 : currentLevelNum;
        }
    }
    
    public void LoadLevel(Level level)
    {
        CurrentLevel = level;
        Debug.Log("Loading Level: " + CurrentLevelNum + " - " + level.Name);
        CurrentLevel.Load(this);
    }

    /// <summary>
    /// Records every piece in the scene, by name, with its local position, rotation and scale.
    /// </summary>
    public void SaveLevel(Level level)
    {
        Debug.Log("Saving Level: " + level.Name);
        level.MapPieces = FindObjectsOfType<MapFactoryPiece>().Select(piece => new MapFactoryPieceCache
        {
            Name = piece.name,
            LocalPos = piece.transform.localPosition,
            LocalEuler = piece.transform.localEulerAngles,
            LocalScale = piece.transform.localScale
        }).ToList();
    }

    public void CreateNewLevel()
    {
        // The name uses the new count. For example, with 2 levels the new one is "3 (Unnamed)".
        var newLevel = new Level((Levels.Count + 1) + " (Unnamed)");
        Levels.Add(newLevel);
        
        Debug.Log("Creating Level: " + newLevel.Name);

        // Special case
        if (CurrentLevel == null)
        {
            // If nothing is current, the first level in the list becomes current.
            CurrentLevel = Levels.First();
        }
    }

    public void DeleteLevel()
    {
        Debug.Log("Deleting Level: " + CurrentLevel.Name);
        // Removes by index. Afterwards, current becomes the first remaining level, or null when
        // none remain.
        Levels.RemoveAt(CurrentLevelNum - 1);
        CurrentLevel = Levels.FirstOrDefault();
    }
    
    public void LoadLevel(int levelNum)
    {
        // We load the level from [0, x] on the inside, but from [1, x] on the outside
        levelNum--;
        // The outside number is one-based, so 1 loads Levels[0].
        if (levelNum < 0 || levelNum >= Levels.Count)
        {
            throw new ArgumentOutOfRangeException("You are attempting to load a level that does not exist! Level: " + (levelNum + 1));
        }

        LoadLevel(Levels[levelNum]);
    }

    public void ReloadLevel()
    {
        // Runs Load again, which repositions the pieces and pools any extras.
        LoadLevel(CurrentLevel);
    }

    /// <summary>
    /// a and b are zero-based indices, and out-of-range values throw from the list indexer.
    /// </summary>
    public void SwapLevels(int a, int b)
    {
        // We want to change the CurrentLevel to the level we swapped if the CurrentLevel lookin at is part of the swap
        if (CurrentLevelNum == a + 1)
        {
            CurrentLevel = Levels[a];
        }
        else if (CurrentLevelNum == b + 1)
        {
            CurrentLevel = Levels[b];
        }

        // We have to do the swap ourselves
        Level temp = Levels[a];
        Levels[a] = Levels[b];
        Levels[b] = temp;
    }
}
