/*
 * Stores a Vector3's three components in a serializable class. Implicit conversions in both
 * directions let saved transforms assign directly to and from Vector3.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3Serializable
{
    public float X;
    public float Y;
    public float Z;

    public Vector3Serializable(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    /// <summary>
    /// The private parameterless constructor yields the zero vector.
    /// </summary>
    Vector3Serializable() : this(0f, 0f, 0f)
    {
        
    }
    
    /// <summary>
    /// Converting a null instance throws here.
    /// </summary>
    public static implicit operator Vector3(Vector3Serializable v3S)
    {
        return new Vector3(v3S.X, v3S.Y, v3S.Z);
    }

    public static implicit operator Vector3Serializable(Vector3 v3)
    {
        return new Vector3Serializable(v3.x, v3.y, v3.z);
    }
}
