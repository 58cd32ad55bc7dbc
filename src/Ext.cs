/*
 * Instantiates copies of an object and strips "(Clone)" from their names, so that name lookups
 * match the prefab's name.
 */
using UnityEngine;

public static class Ext
{
    public static void RemoveCloneExtension(Object instantiatedObject)
    {
        // Example: "Rock(Clone)" becomes "Rock". Every occurrence of the text is removed, not only
        // a trailing one.
        instantiatedObject.name = instantiatedObject.name.Replace("(Clone)", string.Empty);
    }
    
    public static T Instantiate<T>(T prefab) where T : Object
    {
        T instantiated = (T)GameObject.Instantiate(prefab);
        RemoveCloneExtension(instantiated);
        return instantiated;
    }
}
