/*
 * Draws a two-point line from this object to a target transform each frame, and enables itself
 * only while a target is set; at start it targets the ParkingChecker singleton's transform.
 */
using UnityEngine;

public class LinePointer : BetterMonoBehaviour
{
    private Transform _thisT;

    [SerializeField]
    private Transform _target;

    private LineRenderer _lineRenderer;

    public Transform Target
    {
        get { return _target; }
        // Assigning null disables the component, so Update, which reads Target.position, stops
        // running.
        set
        {
            _target = value;
            SetEnabledBasedOnTarget();
        }
    }

    private void SetEnabledBasedOnTarget()
    {
        enabled = _target != null;
    }

    protected override void Awake()
    {
        base.Awake();
        _thisT = transform;
        _lineRenderer = GetComponentInChildren<LineRenderer>();
    }

    private void Start()
    {
        Target = ParkingChecker.I.ThisT;
    }

    private void Update()
    {
        _lineRenderer.SetPosition(0, ThisT.position);
        _lineRenderer.SetPosition(1, Target.position);
    }
}
