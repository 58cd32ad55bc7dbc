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

    /// <summary>Runs the lines as the example reads them, and returns what they printed.</summary>
    protected static string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines)
            Commands.Execute(line, output);
        return output.ToString();
    }

    public virtual void Dispose()
    {
        Host.Unload();
        Console.SetOut(_out);
        Console.SetError(_error);
        File.Delete(_prefs);
    }
}
