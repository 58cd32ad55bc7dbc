/*
 * Stores the pressed state passed to OnPress and forwards each change to the StateChange
 * subscribers.
 */
using System;
using UnityEngine;

public class CALMENIXButton : MonoBehaviour
{
    public event Action<bool> StateChange;

    public bool IsPressed
    {
        get;
        private set;
    }

    private void OnPress(bool pressed)
    {
        IsPressed = pressed;

        if (StateChange != null)
        {
            StateChange.Invoke(pressed);
        }
    }
}
