/*
 * Casts a ray from a camera through the mouse position and raises OnNewTarget only when the hit
 * object changes, including a change to null on a miss. CurrentPoint keeps the last hit point when
 * nothing is hit.
 */
using System;
using UnityEngine;

public class RayMouse : MonoBehaviour
{
	public event Action<GameObject, RaycastHit> OnNewTarget;
    
	private Ray _r;
    private RaycastHit _rch;
    [HideInInspector]
    public GameObject Current;
    [HideInInspector]
    public Vector3 CurrentPoint;
	private GameObject _newTarget;
    public void CastRay(Camera cam)
    {
        _r = cam.ScreenPointToRay(Input.mousePosition);

	    if (Physics.Raycast(_r, out _rch, 26112f))
        {
            _newTarget = _rch.collider.gameObject;
            CurrentPoint = _rch.point;
        }
        else
        {
            _newTarget = null;
        }
		
		if(_newTarget != Current)
		{
			Current = _newTarget;
			if(OnNewTarget != null)
			{
			OnNewTarget(Current, _rch);
			}
        }
    }
}
