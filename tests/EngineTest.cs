using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's singletons, time and input are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, with its own PlayerPrefs file.
/// </summary>
public abstract class EngineTest : IDisposable
{
    readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected EngineTest()
    {
        Host.Unload();
        Host.PlayerPrefsPath = _prefs;
        Host.AbsoluteUrl = string.Empty;
        Host.IsPlaying = true;
    }

    public void Dispose()
    {
        Host.Unload();
        File.Delete(_prefs);
    }

    /// <summary>Sets a serialized field, as a saved scene does.</summary>
    protected static void Wire(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
