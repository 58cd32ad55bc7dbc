/*
 * Runs BetterCoroutine objects on components of their own. Begin stops any coroutine still running
 * in the caller's reference and replaces it with a fresh wrapper. It then records the wrapper in
 * Running and adds a new BetterCoroutineMonoBehaviour to the manager's GameObject to drive it.
 * Running and ThisGo are only set in Awake, so Begin must not run before this singleton has
 * awoken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class BetterCoroutineManager : BetterMonoBehaviourSingleton<BetterCoroutineManager>
{
    public static BetterCoroutineManager I;

    public static List<BetterCoroutine> Running { get; set; }

    public static GameObject ThisGo { get; set; }

    protected override void Awake()
    {
        base.Awake();
        I = this;
        // Keeps the manager's GameObject, and the coroutine components added to it, across scene
        // loads.
        DontDestroyOnLoad(this);
        ThisGo = gameObject;
        Running = new List<BetterCoroutine>();
    }

    /// <summary>
    /// The ref parameter lets Begin swap the caller's field for the new wrapper, so the caller
    /// holds the instance that is now running.
    /// </summary>
    public static void Begin(ref BetterCoroutine betterCoroutine, IEnumerator f, MonoBehaviour source,
        string name = "??")
    {
        if (BcIsRunning(betterCoroutine))
        {
            betterCoroutine.Stop();
        }
        betterCoroutine = new BetterCoroutine {IE = f};
        StartBc(betterCoroutine);
    }

    public static void Begin(ref BetterCoroutineAdvanced bca, IEnumerator f, MonoBehaviour source, Action onComplete = null, Action onFail = null,
        string name = "??")
    {
        if (BcIsRunning(bca))
        {
            bca.Stop();
        }
       
        bca = new BetterCoroutineAdvanced {IE = f, OnComplete = onComplete, OnFail = onFail};
        StartBc(bca);
    }

    private static void StartBc(BetterCoroutine betterCoroutine)
    {
        Running.Add(betterCoroutine);
        CreateAndStartBCMB(betterCoroutine);
    }

    private static void CreateAndStartBCMB(BetterCoroutine betterCoroutine)
    {
        betterCoroutine.BetterCoroutineMonoBehaviour = ThisGo.AddComponent<BetterCoroutineMonoBehaviour>();
        betterCoroutine.BetterCoroutineMonoBehaviour.StartCoroutine(betterCoroutine.CR_YieldCoroutine(betterCoroutine.BetterCoroutineMonoBehaviour, betterCoroutine.IE));
    }

    //Continue is only allowed if the coroutine is not active
    public static void Continue(BetterCoroutine betterCoroutine)
    {
        // Starts the coroutine on a new component without adding it to Running again, unlike
        // StartBc.
        CreateAndStartBCMB(betterCoroutine);
    }


    public static bool BcIsRunning(BetterCoroutine betterCoroutine)
    {
        return betterCoroutine != null && betterCoroutine.IsRunning;
    }
}
