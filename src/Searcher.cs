/*
 * Static physics and hierarchy search helpers. They cover sphere overlaps filtered by component,
 * line-of-sight explosion checks, and climbing to a unit's root below an "ObjectHolder"-tagged
 * parent. They also find the first or nearest component among colliders and search the scene for
 * MonoBehaviours that implement an interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

//NB! We cannot make this class a MonoBehaviour, due to the fact that we, then are not able to call from a "tag class" (AOneTag etc) because of the AttributeUsage in NUnit Ignore class.  

public static class Searcher
{
    //Returns all T's inside sphere
    public static T[] FindAllTInsideSphere<T>(Vector3 explosionPoint, float radius, float maxDistance)
        where T : Component
    {
        // WhereCast keeps only colliders that are themselves a T. Other components that merely sit
        // beside a collider are not found.
        var allColliders = Physics.OverlapSphere(explosionPoint, radius).WhereCast<Collider, T>();

        return allColliders.ToArray();
    }

    //Returns all U's (U is taken from T) inside sphere
    public static U[] FindAllTInsideSphereAsU<T, U>(Vector3 explosionPoint, float radius, float maxDistance)
        where T : Component where U : Component
    {
        // The first filter keeps colliders whose GameObject has a T; the second keeps those that
        // are also a U.
        var allColliders =
            Physics.OverlapSphere(explosionPoint, radius).Where(c => c.GetComponent<T>() != null)
                .WhereCast<Collider, U>();

        return allColliders.ToArray();
    }

    public static T[] FindExplosionVictims<T>(Vector3 explosionPoint, float radius, float maxDistance)
        where T : MonoBehaviour
    {
        var allFound = FindAllTInsideSphereAsU<T, Collider>(explosionPoint, radius, maxDistance).ToList();

        var r = new Ray(explosionPoint, Vector3.zero);
        // A collider is kept only if a ray from the explosion point towards its bounds centre hits
        // it first. i advances only when a collider is kept, because RemoveAt shifts the next item
        // into slot i.
        for (int i = 0; i < allFound.Count;)
        {
                r.direction = allFound[i].bounds.center - explosionPoint;
            
            Debug.DrawRay(r.origin, r.direction, Color.red);
            RaycastHit rch;
            if (Physics.Raycast(r, out rch) && rch.collider == allFound[i])
            {
                i++;
            }
            else
            {
                allFound.RemoveAt(i);
            }
        }

        // Each remaining collider is returned as the T component found on its GameObject.
        return allFound.Select(c => c.GetComponent<T>()).ToArray();
    }

    //Casts an IEnumerable of T (U). This works with an IList as well :-)
    public static IEnumerable<TT> WhereCast<T, TT>(this IEnumerable<T> source) where T : Component where TT : Component
    {
        // An array source is used as it is; any other sequence is copied once.
        T[] defaultArray = source as T[] ?? source.ToArray();
        var newList = new List<TT>(defaultArray.Count());
        newList.AddRange(defaultArray.OfType<TT>());

        return newList;
    }


    public static Transform GetRootOfGameObject(Transform current)
    {
        // Climbs until the parent is missing or tagged "ObjectHolder", returning either the scene
        // root or the direct child of that holder.
        while (current.parent != null && current.parent.tag != "ObjectHolder")
        {
            current = current.parent;
        }
        return current;
    }

    public static T FindOnUnit<T>(Transform t) where T : Component
    {
        return GetRootOfGameObject(t).GetComponentInChildren<T>();
    }

    /// <summary>
    /// Like the other overload, but throws with the given message when no T exists under the root.
    /// </summary>
    public static T FindOnUnit<T>(Transform t, string exceptionMessage) where T : Component
    {
        T component = GetRootOfGameObject(t).GetComponentInChildren<T>();

        if (component == null)
        {
            throw new Exception(exceptionMessage);
        }
        return component;
    }

    public static bool GetFirstItemOfType<T>(Collider[] colliders, out T t) where T : Component
    {
        foreach (Collider col in colliders)
        {
            // The first match in array order wins, not the nearest.
            t = col.GetComponent<T>();
            if (t != null)
            {
                return true;
            }
        }
        t = null;
        return false;
    }

    public static bool GetClosestItemOfType<T>(Collider[] colliders, Vector3 midPoint, out T t) where T : Component
    {
        var closestDist = float.PositiveInfinity;
        t = null;
        foreach (Collider col in colliders)
        {
            var found = col.GetComponent<T>();
            if (found != null)
            {
                // Distance is measured to the collider's transform position, not its bounds. The
                // strict comparison keeps the earlier collider when two are equally close.
                var newDist = Vector3.Distance(midPoint, col.transform.position);
                if (newDist < closestDist)
                {
                    closestDist = newDist;
                    t = found;
                }
            }
        }
        return t != null;
    }

    public static T[] FindAllOnUnit<T>(Transform t) where T : Component
    {
        return GetRootOfGameObject(t).GetComponentsInChildren<T>();
    }

    /// <summary>
    /// Checks ancestors only, never the given transform. Returns the first ancestor with a T, or
    /// the topmost ancestor when none has one, or the transform itself when it has no parent.
    /// </summary>
    public static Transform FindUp<T>(Transform transform) where T : Component
    {
        Transform current = transform;
        while (current.parent != null)
        {
            current = current.parent;
            if (current.GetComponent<T>() != null) break;
        }
        return current;
    }

    public static IEnumerable<T> FindInterfaces<T>() where T : class
    {
        // FindObjectsOfType does not return inactive objects.
        return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<T>();
    }

    public static T FindInterface<T>() where T : class
    {
        return FindInterfaces<T>().FirstOrDefault();
    }

    public static T FindInterfaceNoNull<T>() where T : class
    {
        // First throws InvalidOperationException when no MonoBehaviour implements T.
        return FindInterfaces<T>().First();
    }
}
