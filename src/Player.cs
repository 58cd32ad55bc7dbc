/*
 * Holds the controlled object and passes the player's enabled state to it as its input flag. It
 * also adds up fuel use each frame and owns the drive mode. Choosing Sync on a level without sync
 * cycles on to another mode and plays an error sound instead of raising DriveModeChanged.
 */
using UnityEngine;
using System;

public class Player : BetterMonoBehaviourSingleton<Player>, IResettable
{
	private DriveMode _currentDriveMode;

	public IControllable Controllee { get; private set; }

	public float FuelUsed;

	public event Action<IControllable, IControllable> ControlleeChanged;

	public event Action DriveModeChanged;

	void OnEnable ()
	{
		if (Controllee != null)
			Controllee.RegisterPlayerInput = true;
	}

	void OnDisable ()
	{
		if (Controllee == null)
			return;

		Controllee.RegisterPlayerInput = false;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space))
			CycleDriveMode ();

		if (Controllee != null)
			FuelUsed += Controllee.FuelUsed * Time.deltaTime;
	}

	public void SetControllee (IControllable controllee)
	{
		var oldControllee = Controllee;
		Controllee = controllee;
		// The new controllee takes input only if this component is enabled, and the old one's flag
		// is left as it was.
		Controllee.RegisterPlayerInput = enabled;

		if (ControlleeChanged != null)
			ControlleeChanged (oldControllee, controllee);
	}

	public void CycleDriveMode ()
	{
		CurrentDriveMode = (DriveMode)EnumUtility.Cycle (CurrentDriveMode);
	}

	public DriveMode CurrentDriveMode {
		get { return _currentDriveMode; }
		set {
			_currentDriveMode = value;

			//if we are forcing sync but referencing a level that has not enabled sync, play error sound, cycle drive mode.
			if (_currentDriveMode == DriveMode.Sync
			    && GameManager.I.CurrentLevelMetaData.SyncEnabled == false) {
				// The cycled value goes through this setter again, so the event fires for the mode
				// that is finally kept.
				CycleDriveMode ();

				GameManager.I.PlayErrorSound ();
			} else {
				if (DriveModeChanged != null)
					DriveModeChanged ();
			}
		}
	}

	public void Reset ()
	{
		CurrentDriveMode = DriveMode.Manual;
		FuelUsed = 0;
	}
}
