using System.Collections;

/// <summary>
/// Loaded by the splash screen, one after another, each run as a coroutine.
/// </summary>
public interface ILoadable
{
    IEnumerator Load();
}
