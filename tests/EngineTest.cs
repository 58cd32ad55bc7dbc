using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's singletons, time and input are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, with its own PlayerPrefs file; the log is kept.
/// </summary>
public abstract class EngineTest : IDisposable
{
    readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    readonly TextWriter _out = Console.Out, _error = Console.Error;
    protected readonly StringWriter Log = new StringWriter(), Errors = new StringWriter();

    protected EngineTest()
    {
        Host.Unload();
        Host.PlayerPrefsPath = _prefs;
        Host.AbsoluteUrl = string.Empty;
        Host.IsPlaying = true;
        Console.SetOut(Log);
        Console.SetError(Errors);
    }

    public virtual void Dispose()
    {
        Host.Unload();
        Console.SetOut(_out);
        Console.SetError(_error);
        File.Delete(_prefs);
    }
}
