/*
 * LINQ-style extensions for random picks, a Fisher–Yates shuffled copy and index lookups. The
 * random methods copy the sequence into a list and draw with UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

//This class holds usefull LINQ query extensions.
public static class LinqUtility
{
    public static T Rand<T>(this IEnumerable<T> collection)
    {
        var uCollection = collection.ToList();
        // Random.Range with int bounds excludes the maximum, so the index lies in 0..Count-1. An
        // empty collection still throws, because index 0 does not exist.
        return uCollection[Random.Range(0, uCollection.Count)];
    }

    public static T RandOrDefault<T>(this IEnumerable<T> collection) where T : class
    {
        var uCollection = collection.ToList();
        // Returns null instead of throwing when the collection is empty.
        return uCollection.Any() ? uCollection[Random.Range(0, uCollection.Count)] : null;
    }

    public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
    {
        if (items == null)
        {
            throw new ArgumentNullException("items");
        }

        if (predicate == null)
        {
            throw new ArgumentNullException("predicate");
        }

        // Counts positions as items are enumerated, returning the first match's zero-based
        // position, or -1 when nothing matches.
        int retVal = 0;
        foreach (var item in items)
        {
            if (predicate(item)) return retVal;
            retVal++;
        }
        return -1;
    }

    /// <summary>
    /// A shuffled copy, drawn with UnityEngine.Random.
    /// </summary>
    public static IEnumerable<T> Randomized<T>(this IEnumerable<T> collection)
    {
        var shuffled = collection.ToList();
        for (int i = shuffled.Count - 1; i > 0; i--)
        {
            // j is drawn from 0..i inclusive, so an element may stay in place.
            int j = Random.Range(0, i + 1);
            T temp = shuffled[i];
            shuffled[i] = shuffled[j];
            shuffled[j] = temp;
        }
        return shuffled;
    }

    public static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
        return items.FindIndex(i => EqualityComparer<T>.Default.Equals(item, i));
    }
}
