/*
 * Plain holder of the enter, update and exit callbacks that StateMachine invokes; each may be
 * null.
 */
using System;

public class State
{
    public Action StateEnter;
    public Action StateExit;
    public Action StateUpdate;

    public State(Action enter = null, Action update = null, Action exit = null)
    {
        StateEnter = enter;
        StateUpdate = update;
        StateExit = exit;
    }
}
