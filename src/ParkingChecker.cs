/*
 * Decides each frame whether the object given to SetParkee is parked on this spot. It must be
 * inside this object's trigger, within 45 degrees of this object's forward or backward direction,
 * and slower than the speed threshold. Each condition has a public flag that changes only on a
 * transition, and its event is raised at that moment. Parked fires on every frame in which all
 * conditions hold. SetParkee must be called before the first Update.
 */
using System;
using UnityEngine;

//This class assumes that the "player" will stop near the player. It is NOT checked if the player is moving into the spot.
public class ParkingChecker : BetterMonoBehaviourSingleton<ParkingChecker>, IResettable
{
    private const float ANGLE_THRESHOLD = 45;
    private const float DIST_THRESHOLD = 22;
    private const float SPEED_THRESHOLD = 0.9f;

    [SerializeField]
    private float _angle;
    [SerializeField]
    private float _distance;
    [SerializeField]
    private float _speedMag;
    private  Rigidbody _parkeeR;
    private Transform _parkeeT;
    public bool TargetIsInRange;
    public bool TargetIsInAngleForward;
    public bool TargetIsInAngleBackwards;
    public bool TargetIsInSpeed;

    public event Action Parked;

    //bool in refers to (bool forward, bool backwards)
    public event Action<bool> TargetInRange;
    public event Action<bool, bool> TargetInAngle;
    public event Action<bool> TargetInSpeed;

    public void Update()
    {
        CheckParking();
    }

    public void CheckParking()
    {
        _angle = Vector3.Angle(ThisT.forward, _parkeeT.forward);
        // Angular speed is weighted by 100; e.g. 0.3 linear plus 0.005 angular gives 0.8, under
        // the 0.9 threshold.
        _speedMag = _parkeeR.velocity.magnitude + _parkeeR.angularVelocity.magnitude*100;

        if (TargetIsInAngleForward != (_angle < ANGLE_THRESHOLD))
        {
            TargetIsInAngleForward = !TargetIsInAngleForward;

            if (TargetInAngle != null)
            {
                TargetInAngle(TargetIsInAngleForward, TargetIsInAngleBackwards);
            }
        }

        // Backward means an angle above 135 degrees, i.e. the parkee faces the opposite way within
        // 45 degrees.
        if (TargetIsInAngleBackwards != (Mathf.Abs(_angle - 180) < ANGLE_THRESHOLD))
        {
            TargetIsInAngleBackwards = !TargetIsInAngleBackwards;
            if (TargetInAngle != null)
            {
                TargetInAngle(TargetIsInAngleForward, TargetIsInAngleBackwards);
            }
        }

        if (TargetIsInSpeed != (_speedMag < SPEED_THRESHOLD))
        {
            TargetIsInSpeed = !TargetIsInSpeed;
            if (TargetInSpeed != null)
            {
                TargetInSpeed(TargetIsInSpeed);
            }
        }


        // Nothing records that Parked has already fired, so it repeats each frame until a
        // condition fails.
        if (TargetIsInRange)
        {
            if ((TargetIsInAngleForward || TargetIsInAngleBackwards))
            {
                if (TargetIsInSpeed)
                {
                    if (Parked != null)
                    {
                        Parked();
                    }
                }
            }
        }
    }

    public void SetParkee(GameObject parkee)
    {
        SetParkee(parkee.transform);
    }

    public void SetParkee(Transform parkee)
    {
        _parkeeT = parkee;
        // The Rigidbody may be on the parkee itself or on any of its children.
        _parkeeR = _parkeeT.GetComponentInChildren<Rigidbody>();
    }

    private void OnTriggerEnter(Collider col)
    {
        // Range is tracked only through these trigger callbacks.
        if (GameManager.ColliderIsPlayer(col))
        {
            TargetIsInRange = true;
            if (TargetInRange != null)
            {
                TargetInRange(TargetIsInRange);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (GameManager.ColliderIsPlayer(col))
        {
            TargetIsInRange = false;
            if (TargetInRange != null)
            {
                TargetInRange(TargetIsInRange);
            }
        }
    }

    /// <summary>
    /// Clears the flags without raising events. The next CheckParking raises the angle and speed
    /// events again for any condition still met. Range stays false until another OnTriggerEnter.
    /// </summary>
    public void Reset()
    {
        TargetIsInAngleBackwards = false;
        TargetIsInAngleForward = false;
        TargetIsInSpeed = false;
        TargetIsInRange = false;
    }
}
