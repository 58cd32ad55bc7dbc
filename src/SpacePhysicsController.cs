/*
 * Each physics step, builds movement and rotation inputs, either from player keys or automatically
 * to match a target body's velocity and cancel spin; the automatic path runs in Sync mode or when
 * player input is off. The inputs go to every child RCSEmitter, drive the thruster sound and are
 * applied as relative force and torque. Disabling the component makes the body kinematic, and any
 * collision leads to a crash failure a second later.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class SpacePhysicsController : BetterMonoBehaviourSingleton<SpacePhysicsController> , IControllable , IResettable
{
    /// <summary>
    /// Input is scaled by the fixed step, so at a 0.02 s step a full input of 1 gives 1 unit of
    /// force or torque.
    /// </summary>
    private const float FORCE_POWER = 50f;
    private const float TORQUE_POWER = 50f;

    [HideInInspector]
    public Rigidbody ThisR;
    [SerializeField]
    public Transform TargetT;
    [SerializeField]
    public Rigidbody TargetR;
    private RCSEmitter[] _emitters;
    private DriveMode _driveMode;
    [SerializeField]
    private bool _registerPlayerInput = true;
    public Vector3 MovementInput;
    public Vector3 RotationInput;
    private Vector3 _accelerometerDeadZone;

    public bool Enabled {
        get { return enabled; }
        set { enabled = value; }
    }

    public bool RegisterPlayerInput {
        get { return _registerPlayerInput; }
        set { _registerPlayerInput = value; }
    }

    public Transform TransformComponent {
        get { return ThisT; }
    }

    /// <summary>
    /// Sum of the two input magnitudes, so holding W and D together gives about 1.41 with no
    /// rotation.
    /// </summary>
    public float FuelUsed
    {
        get { return MovementInput.magnitude + RotationInput.magnitude; }

    }

    protected override void Awake()
    {
        base.Awake();
        ThisR = rigidbody;
        _emitters = GetComponentsInChildren<RCSEmitter>();
    }

    private void FixedUpdate()
    {
        MovementInput = Vector3.zero;
        RotationInput = Vector3.zero;

        if (Player.I.CurrentDriveMode == DriveMode.Sync ||
            !RegisterPlayerInput)
        {
            Vector3 velocity = Vector3.zero;

            if (TargetR != null)
            {
                velocity = TargetR.velocity;
            }
            // With no target the goal velocity is zero, so the craft brakes to a stop.
            MovementInput = velocity - ThisR.velocity;

            // Differences shorter than about 0.03 are not normalized, which gives a gentle push;
            // target (0,0,5) against own (0,0,2) gives (0,0,3), normalized to (0,0,1).
            if (MovementInput.sqrMagnitude > 0.001f)
            {
                MovementInput.Normalize();
            }
            // Velocities are in world space, so both vectors are converted to local axes to match
            // AddRelativeForce and AddRelativeTorque.
            MovementInput = TransformComponent.InverseTransformDirection(MovementInput);


            // Opposes spin; above 0.01 rad/s the factor 1000 clamps most components to ±1, so (0,
            // 0.02, 0.0005) becomes (0, -1, -0.5).
            RotationInput = -ThisR.angularVelocity;
            if (RotationInput.sqrMagnitude > 0.0001f)
            {
                RotationInput *= 1000f;
                RotationInput.x = Mathf.Clamp(RotationInput.x, -1f, 1f);
                RotationInput.y = Mathf.Clamp(RotationInput.y, -1f, 1f);
                RotationInput.z = Mathf.Clamp(RotationInput.z, -1f, 1f);
            }
            RotationInput = TransformComponent.InverseTransformDirection(RotationInput);
        }
        else
        {
            MovementInput += Vector3.forward * GetAxis(KeyCode.W, KeyCode.S);
            MovementInput += Vector3.right * GetAxis(KeyCode.D, KeyCode.A);
            MovementInput += Vector3.up * GetAxis(KeyCode.LeftShift, KeyCode.LeftControl);

            RotationInput += Vector3.forward * GetAxis(KeyCode.Q, KeyCode.E);
            RotationInput += Vector3.right * GetAxis(KeyCode.UpArrow, KeyCode.DownArrow);
            RotationInput += Vector3.up * GetAxis(KeyCode.RightArrow, KeyCode.LeftArrow);

            // Level index 0 skips these limits; on later levels, level metadata can block rotation
            // or vertical thrust, with an error sound when a blocked input is tried.
            if (PLevels.I.CurrentLevelIndex > 0)
            {
                if (!GameManager.I.CurrentLevelMetaData.RotationEnabled)
                {
                    if (RotationInput != Vector3.zero)
                    {
                        GameManager.I.PlayErrorSound();
                    }
                    RotationInput = Vector3.zero;
                }
                if (!GameManager.I.CurrentLevelMetaData.ThumbScrollYEnabled)
                {
                    if (MovementInput.y != 0f)
                    {
                        GameManager.I.PlayErrorSound();
                    }
                    MovementInput.y = 0f;
                }
            }
        }

        foreach (RCSEmitter emitter in _emitters)
        {
            // Emitters get movement converted back to world space, but rotation still in local
            // space.
            emitter.ReactToInput(TransformComponent, TransformComponent.TransformDirection(MovementInput), RotationInput);
        }
        GameManager.I.PlayRCSSound(_emitters.Any(e => e.FireRcs));

        ThisR.AddRelativeForce(MovementInput * Time.fixedDeltaTime * FORCE_POWER);
        ThisR.AddRelativeTorque(RotationInput * Time.fixedDeltaTime * TORQUE_POWER);
    }

    private float GetAxis(KeyCode positive, KeyCode negative)
    {
        float result = 0f;
        if (Input.GetKey(positive))
        {
            result++;
        }
        if (Input.GetKey(negative))
        {
            result--;
        }
        return result;
    }

    public void Reset()
    {
        ThisR.velocity = Vector3.zero;
        ThisR.angularVelocity = Vector3.zero;
    }

    private void OnEnable()
    {
        // The body is kinematic while the component is disabled, so forces and gravity do not move
        // it until control resumes.
        ThisR.isKinematic = false;
    }

    private void OnDisable()
    {
        ThisR.isKinematic = true;
    }

    private void OnCollisionEnter(Collision c)
    {
        GameManager.I.PlayCollisionSound();
        StartCoroutine(CR_Fail());
    }

    private IEnumerator CR_Fail()
    {
        yield return new WaitForSeconds(1f);
        GameManager.I.FailRound(FailType.Crash, "You crashed!");
    }
}
