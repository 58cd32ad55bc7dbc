using System;
using UnityEngine;

// Subclasses implementing singleton pattern need to implement new public static new property
public abstract class BetterMonoBehaviourSingleton<T> : BetterMonoBehaviour where T : MonoBehaviour
{
    public static T I { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // A second instance throws instead of replacing the first.
        if (I != null)
            throw new Exception("You either have two or more " + GetType() + " instances in your hierarchy, one in " + name +
                                " and one in " + I.name + ", OR " + GetType() + " is set up incorrectly.");
        
        // The cast yields null when T is not the subclass's own type, which is reported below.
        I = this as T;
        if (I == null)
            throw new Exception(this + " is derived from BetterMonoBehaviourSingleton<" + typeof(T) +
                                "> when it should be derived from BetterMonoBehaviourSingleton<" + GetType() + ">");
    }
}
