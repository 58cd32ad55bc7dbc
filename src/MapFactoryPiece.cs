/*
 * Empty marker component, used when searching the scene for map pieces.
 */
using UnityEngine;

public class MapFactoryPiece : MonoBehaviour
{
    
}
