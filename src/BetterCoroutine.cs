using System;
using System.Collections;
using UnityEngine;

public class BetterCoroutine
{
    public delegate bool Predicate();
    
    private static GameObject _go;
    
    public string Name { get; set; }
    public IEnumerator IE { get; set; }
    public BetterCoroutineMonoBehaviour BetterCoroutineMonoBehaviour { get; set; }

    public bool IsRunning
    {
        get
        {
            // Running means a host component exists. Pause destroys it but keeps IE so Resume can
            // continue.
            return BetterCoroutineMonoBehaviour != null;
        }
    }

    public IEnumerator CR_YieldCoroutine(BetterCoroutineMonoBehaviour betterCoroutineMonoBehaviour, IEnumerator f)
    {
        // Waits for f on the host. Reaching the next line means f finished, so Stop reports
        // completion.
        yield return betterCoroutineMonoBehaviour.StartCoroutine(f);

        this.Stop(true);
    }

    public void Pause()
    {
        if (IE == null || BetterCoroutineMonoBehaviour == null)
        {
            throw new Exception("BetterCoroutine never started but you are trying to pause! This message can occur if you've manually adjusted the run settings of the coroutine.");
        }
        // Destroying the host stops its coroutines, while IE stays set for Resume.
        DestroyBcmb();
    }

    public void Resume()
    {
        if (IE == null || IsRunning)
        {
            throw new Exception("BetterCoroutine either not created, or not paused! This message can occur if you've manually adjusted the run settings of the coroutine.");
        }
        BetterCoroutineManager.Continue(this);
    }

    public virtual void Stop(bool completed = false)
    {
        DestroyBcmb();
        IE = null;
        // After this, IE is null, so Pause and Resume both throw.
        BetterCoroutineManager.Running.Remove(this);
    }

    protected void DestroyBcmb()
    {
        if (IsRunning)
        {
            // Object.Destroy takes effect at the end of the frame, so IsRunning stays true until
            // then.
            UnityEngine.Object.Destroy(BetterCoroutineMonoBehaviour);
        }
    }

    /// <summary>
    /// This is a while loop, so the condition is checked before the action is first called
    /// </summary>
    /// <param name="action">Action that will be called every frame the condition is true</param>
    /// <param name="cond">The predicate - if it's false, we stop. If it's true, we go again.</param>
    public static IEnumerator CR_DoWhileCond<T>(Action action, Predicate cond) where T : YieldInstruction, new()
    {
        while (cond())
        {
            action();
            // A new T is made each pass. For example, WaitForEndOfFrame gives one pass per frame.
            yield return new T();
        }
    }
}
