/*
 * Component marking a spot with a VehicleType and whether it is Taken.
 */
using UnityEngine;

public class ParkingSpot : MonoBehaviour
{
    public VehicleType ParkingSpotType;

    public bool Taken;
}
