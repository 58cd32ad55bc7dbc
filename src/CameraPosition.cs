/*
 * Marks a camera anchor. CycleIndex sets where it falls in the camera cycle.
 */
using UnityEngine;

public class CameraPosition : BetterMonoBehaviour {
    public int CycleIndex = 0;
}
