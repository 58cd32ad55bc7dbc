/*
 * Holds one level's settings: the best fuel and time figures its score is measured against, which
 * control groups are enabled, its type and description, and an optional action run when its
 * countdown starts.
 */
using System;
using UnityEngine;


public class LevelMetaData
{
    public int       BestFuelUse;
    public int       BestTimeSeconds;
    public bool      ThumbScrollYEnabled;
    public bool      RotationEnabled;
    public LevelType Type;
    public string    Desc;
    public bool      ThumbPadXzEnabled;
    public bool      SyncEnabled;

    /// <summary>
    /// Null when the level has no start action; the caller invokes it with ?. so that case is
    /// skipped.
    /// </summary>
    public readonly Action LevelStartEvent;

    public LevelMetaData( LevelType type, string desc, int bestFuelUse,  int bestTimeSeconds, bool thumbPadXzEnabled = true, bool thumbScrollYEnabled = true,  bool rotationEnabled = true,  bool syncEnabled = true, Action levelStartEvent=null)
    {
        BestFuelUse         =  bestFuelUse;
        BestTimeSeconds     =  bestTimeSeconds;
        ThumbScrollYEnabled =  thumbScrollYEnabled;
        RotationEnabled     =  rotationEnabled;
        Type                = type;
        Desc = desc;
        ThumbPadXzEnabled = thumbPadXzEnabled;
        SyncEnabled = syncEnabled;
        LevelStartEvent = levelStartEvent;
    }
}
