using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class BetterCoroutineTests : EngineTest
{
    int _count;

    public BetterCoroutineTests()
    {
        new GameObject("Managers").AddComponent<BetterCoroutineManager>();
    }

    IEnumerator Count(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            _count++;
            yield return null;
        }
    }

    [Fact]
    public void BeginPauseResumeStop()
    {
        BetterCoroutine bc = null;
        BetterCoroutineManager.Begin(ref bc, Count(1000), null, "Count");
        Assert.Equal(1, _count);
        Host.Run(0.1f);
        Assert.Equal(6, _count);

        bc.Pause();
        Host.Frame();
        Assert.False(bc.IsRunning);
        int paused = _count;
        Host.Run(0.1f);
        Assert.Equal(paused, _count);

        bc.Resume();
        Host.Run(0.1f);
        Assert.Equal(paused + 6, _count);

        bc.Stop();
        Host.Frame();
        int stopped = _count;
        Host.Run(0.1f);
        Assert.Equal(stopped, _count);
        Assert.Throws<Exception>(() => bc.Pause());
        Assert.Throws<Exception>(() => bc.Resume());
    }

    [Fact]
    public void ResumeWhileRunningIsRefused()
    {
        BetterCoroutine bc = null;
        BetterCoroutineManager.Begin(ref bc, Count(1000), null);
        Assert.Throws<Exception>(() => bc.Resume());
        Assert.Throws<Exception>(() => new BetterCoroutine().Pause());
    }

    [Fact]
    public void AdvancedReportsCompletionOrFailure()
    {
        string result = null;
        BetterCoroutineAdvanced bca = null;
        BetterCoroutineManager.Begin(ref bca, Count(3), null, () => result = "complete", () => result = "fail");
        Host.Run(0.1f);
        Assert.Equal("complete", result);

        result = null;
        BetterCoroutineManager.Begin(ref bca, Count(1000), null, () => result = "complete", () => result = "fail");
        BetterCoroutineAdvanced first = bca;
        // Beginning again on the same reference stops the one still running, which fails.
        BetterCoroutineManager.Begin(ref bca, Count(1000), null, () => result = "second complete", () => result = "second fail");
        Assert.Equal("fail", result);
        Assert.NotSame(first, bca);
    }

    [Fact]
    public void DoWhileChecksTheConditionBeforeEachPass()
    {
        var go = new GameObject("Host").AddComponent<BetterCoroutineMonoBehaviour>();
        int passes = 0;
        go.StartCoroutine(BetterCoroutine.CR_DoWhileCond<WaitForEndOfFrame>(() => passes++, () => passes < 3));
        Host.Run(0.2f);
        Assert.Equal(3, passes);

        go.StartCoroutine(BetterCoroutine.CR_DoWhileCond<WaitForEndOfFrame>(() => passes++, () => false));
        Host.Frame();
        Assert.Equal(3, passes);
    }
}
