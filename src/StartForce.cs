/*
 * Sets the attached rigidbody's velocity to zero at start.
 */
using UnityEngine;

public class StartForce : MonoBehaviour
{
    private void Start()
    {
        rigidbody.velocity = Vector3.forward * 0f;
    }
}
