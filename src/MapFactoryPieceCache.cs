/*
 * Serializable record of one map piece's name and local transform values.
 */
using UnityEngine;

[System.Serializable]
public class MapFactoryPieceCache
{
    public Vector3Serializable LocalPos;
    public Vector3Serializable LocalEuler;
    public Vector3Serializable LocalScale;

    public string Name;
}
