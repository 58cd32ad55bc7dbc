/*
 * Adds callbacks to stopping: after the base stop, OnComplete runs if the stop was flagged
 * completed, and OnFail runs otherwise.
 */
using System;

public class BetterCoroutineAdvanced : BetterCoroutine
{
    public Action OnComplete { get; set; }
    public Action OnFail { get; set; }

    public override void Stop(bool completed = false)
    {
        // Base cleanup runs first, so the callbacks run after IE is cleared and the coroutine has
        // left the running set.
        base.Stop(completed);
        if (completed)
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
        else
        {
            if (OnFail != null)
            {
                OnFail();
            }
        }
    }
}
