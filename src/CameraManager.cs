/*
 * Moves the camera rig between anchors placed in the scene, in CycleIndex order. Load collects and
 * sorts the anchors, so it must run before any cycling or setting. Every move re-parents the rig
 * to the anchor and raises CameraPositionChanged with the anchor, its index and the anchor count.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;

public class CameraManager : BetterMonoBehaviourSingleton<CameraManager>, ILoadable, IResettable {
    [HideInInspector]
    public Camera Cam;

    private CameraPosition[] _allCameraPositions;

    #region Public Properties
    /// <summary>
    /// The event passes the new anchor, its index and the total number of anchors.
    /// </summary>
    public event Action<CameraPosition, int, int> CameraPositionChanged;

    public int CurrentCameraPositionIndex { get; private set; }
    public CameraPosition CurrentCameraPosition {
        get { return _allCameraPositions[CurrentCameraPositionIndex]; }
    }

    public int NumCameraPositions {
        get { return _allCameraPositions.Length; }
    }
    #endregion

    #region Lifecycle Events
    protected override void Awake() {
        base.Awake();
        Cam = GetComponentInChildren<Camera>();
        // The component starts disabled.
        enabled = false;
    }

    public IEnumerator Load() {
        _allCameraPositions = FindObjectsOfType<CameraPosition>();
        yield return new WaitForEndOfFrame();
        // Anchors are found in no guaranteed order, so sorting by CycleIndex makes the cycle order
        // fixed.
        _allCameraPositions = _allCameraPositions.OrderBy(cp => cp.CycleIndex).ToArray();
        yield return new WaitForEndOfFrame();
    }
    #endregion

    public void CycleCamera() {
        IncrementCamIndex();
        LockCamAndNotifyListeners();
    }

    public void SetCameraToIndex(int targetIndex) {
        // Out-of-range requests are clamped. With 3 anchors, a request for 7 gives 2 and a request
        // for -1 gives 0.
        CurrentCameraPositionIndex = Mathf.Clamp(targetIndex, 0, _allCameraPositions.Length - 1);
        LockCamAndNotifyListeners();
    }

    #region Private Methods
    private void IncrementCamIndex() {
        // The index wraps around. With 3 anchors, it goes from 2 to 3 and resets to 0.
        if (++CurrentCameraPositionIndex >= _allCameraPositions.Length) {
            CurrentCameraPositionIndex = 0;
        }
    }

    private void LockCamAndNotifyListeners() {
        ThisT.parent = CurrentCameraPosition.ThisT;
        // Zeroing the local position and rotation after re-parenting puts the rig exactly on the
        // anchor.
        ThisT.localPosition = Vector3.zero;
        ThisT.localEulerAngles = Vector3.zero;

        if (CameraPositionChanged != null) {
            CameraPositionChanged(CurrentCameraPosition, CurrentCameraPositionIndex, _allCameraPositions.Length);
        }
    }
    #endregion

    public void Reset() {
        SetCameraToIndex(0);
    }
}
