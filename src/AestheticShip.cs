/*
 * Gives a ship a random forward drift and roll each time ResetMotion is called. Touching the
 * player fails the round, the same way AestheticCube does.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AestheticShip : BetterMonoBehaviour {
    private const float VELOCITY_RAND = 10;
    private const float TORQUE_RAND = .1f;

    private Rigidbody _rigid;

    protected override void Awake() {
        _rigid = gameObject.GetComponent<Rigidbody>();
        _rigid.useGravity = false;
        base.Awake();
    }

    public void ResetMotion() {
        // Random.value lies in 0 to 1, so the ship moves along its own facing at a speed from 0 to
        // 10.
        _rigid.velocity = ThisT.forward * Random.value * VELOCITY_RAND;
        // Spin is set only around the forward axis, so the ship rolls in place and never tumbles.
        _rigid.angularVelocity = ThisT.forward * RandomUtility.RandomMinusToPositive(TORQUE_RAND);
    }

    private void OnTriggerEnter(Collider col) {
        if (!GameManager.ColliderIsPlayer(col)) {
            return;
        }

        GameManager.I.PlayCollisionSound();
        GameManager.I.FailRound(FailType.TooCloseToVessel, "You got too close to another vessel!");
    }
}
