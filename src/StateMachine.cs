/*
 * Keyed state machine whose states are registered once through the indexer. SetState runs the old
 * state's exit, raises StateChange, runs the new state's enter and caches its update, which
 * UpdateState then invokes. ActiveStateEnum starts at default(T), so a state must be registered
 * under that key before the first SetState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateMachine<T>
{
    public event Action<T, T> StateChange;


    private Action _update;
    private readonly Dictionary<T, State> _states;

    public StateMachine()
    {
        _states = new Dictionary<T, State>();
    }

    public State this[T newStateName]
    {
        set
        {
            // A key can be assigned only once; reassigning it throws, and there is no getter.
            if (!_states.ContainsKey(newStateName))
            {
                _states.Add(newStateName, value);
            }
            else
            {
                throw new Exception("You have already defined a state with name: " + newStateName + "!");
            }
        }
    }

    public bool Locked { get; set; }

    public T ActiveStateEnum { get; private set; }

    public State ActiveState
    {
        get { return _states[ActiveStateEnum]; }
    }

    //To be called.
    public void UpdateState()
    {
        if (_update != null)
        {
            _update();
        }
    }

    /*A state goes through several phases in the SetState algorithm
    Phase 1: Exiting (State.StateExit())
    Phase 2: Entering (State.StateEnter()), after StateChange is called
    Phase 3: Updating (State.StateUpdate())*/

    public bool SetState(T newOne)
    {
        // A locked machine ignores the request and returns false without calling any callbacks.
        if (Locked)
        {
            return false;
        }
        if (!_states.ContainsKey(newOne))
        {
            throw new Exception("You are trying to enter state: " + newOne + ", but it does not exist!");
        }
        if (ActiveState.StateExit != null)
        {
            ActiveState.StateExit();
        }
        var oldState = ActiveStateEnum;

        Debug.Log (ActiveStateEnum + " > > > " +  newOne);
        // Every successful transition plays a sound through the GameManager singleton, so that
        // singleton must already exist.
        GameManager.I.PlayDingSound();
        ActiveStateEnum = newOne;

        if (StateChange != null)
        {
            StateChange(oldState, ActiveStateEnum);
        }

        if (ActiveState.StateEnter != null)
        {
            ActiveState.StateEnter();
        }
        // The update action is read once here, so later changes to StateUpdate take effect only
        // after another SetState. Setting the current state again runs its exit and then its
        // enter.
        _update = ActiveState.StateUpdate;
        return true;
    }
}
