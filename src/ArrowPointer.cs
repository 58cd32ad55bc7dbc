/*
 * Turns this object to face a target every frame. The component stays enabled only while a target
 * is set, and this is checked both when the target is assigned and when the component is enabled.
 */
using UnityEngine;

public class ArrowPointer : MonoBehaviour
{
    Transform _thisT;
    [SerializeField]
    private Transform _target;

    public Transform Target
    {
        get { return _target; }
        set
        {
            _target = value;

            SetEnabledBasedOnTarget();
        }
    }

    void SetEnabledBasedOnTarget()
    {
        // A disabled component gets no Update calls, so LookAt is not called while no target is
        // set.
        enabled = _target != null;
    }

    void Awake()
    {
        _thisT = transform;
    }

    void Update()
    {
        _thisT.LookAt(Target);
    }

    void OnEnable()
    {
        SetEnabledBasedOnTarget();
    }
}
