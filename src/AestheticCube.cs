/*
 * Scales itself to a random size on wake, then on each reset spins, pushes and re-orients itself
 * at random. If the player enters its trigger, the round fails.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AestheticCube : BetterMonoBehaviour, IResettable {

    private const float VELOCITY_RAND = 1;
    private const float TORQUE_RAND = 3;

    private Rigidbody _rigid;

    protected override void Awake() {
        // Gravity and angular drag are turned off, so the force and torque added in Reset keep it
        // drifting and spinning.
        _rigid = gameObject.GetComponent<Rigidbody>();
        _rigid.useGravity = false;
        _rigid.angularDrag = 0;
        base.Awake();

        // The integer overload of Random.Range excludes its maximum, so the uniform scale is a
        // whole number from 2 to 9.
        ThisT.localScale = new Vector3(1, 1, 1) * Random.Range(2, 10);
    }

    public void Reset() {
        _rigid.AddForce(RandomUtility.RandVector3(VELOCITY_RAND));
        _rigid.AddTorque(RandomUtility.RandVector3(TORQUE_RAND));
        ThisT.eulerAngles = RandomUtility.RandVector3(360);
    }

    private void OnTriggerEnter(Collider col) {
        if (!GameManager.ColliderIsPlayer(col)) {
            return;
        }

        GameManager.I.PlayCollisionSound();
        GameManager.I.FailRound(FailType.TooCloseToVessel, "You got too close to another vessel!");
    }
}
