/*
 * Drives the in-round heads-up display: camera-position and drive-mode labels that appear briefly
 * after each change, time and fuel readouts updated every frame, and three parking indicators
 * colored white or red. Start subscribes to camera, player and parking-checker events, and
 * OnEnable pulls the current values once so the display is right before any event fires. The
 * camera and drive-mode labels share one pattern: a 0.1 s fade-in, then a named coroutine that
 * waits 1.3 s and fades out over 0.5 s, restarted on each change.
 */
using UnityEngine;
using System.Collections;
using System;

public class PHud : GuiSingleton<PHud>
{
	//cam button
	[SerializeField]
	private UILabel _cameraButtonLabel;

	//drive mode
	[SerializeField]
	private UILabel _controlleeDriveModeLabel;

	[SerializeField]
	private UIWidget _controlleeDriveModeButtonSprite;
	/// <summary>
	/// Holds the inspector color so manual mode can restore it after other modes turn the label
	/// red.
	/// </summary>
	private Color _controlleeDriveModeLabelDefaultColor;

	//stats
	[SerializeField]
	private UILabel _timeLeftLabel;

	[SerializeField]
	private UILabel _fuelLeftLabel;

	[SerializeField]
	private UILabel _levelLabel;

	//controllers
	[SerializeField]
	public VCAnalogJoystickNgui VcAnalogJoystickNguiXz;
	[SerializeField]
	public VCAnalogJoystickNgui VcAnalogJoystickNguiY;

	//Indicators
	[SerializeField]
	private UIWidget _isInRangeWidget;
	[SerializeField]
	private UIWidget _isInSpeedWidget;
	[SerializeField]
	private UIWidget _isInAngleForwardsWidget;
	[SerializeField]
	private UILabel _isInAngleForwardsLabel;

	protected override void Awake ()
	{
		base.Awake ();
		// Awake runs before OnEnable, which already calls UpdateDriveModeGui, so the original
		// color is read before it is first overwritten.
		_controlleeDriveModeLabelDefaultColor = _controlleeDriveModeLabel.color;
	}

	void Start ()
	{
		// The events keep the HUD current while it is shown, and OnEnable covers the state at each
		// re-enable.
		CameraManager.I.CameraPositionChanged += UpdateCameraGui;
		Player.I.DriveModeChanged += UpdateDriveModeGui;

		ParkingChecker.I.TargetInRange += OnTargetInRange;
		ParkingChecker.I.TargetInSpeed += OnTargetInSpeed;
		ParkingChecker.I.TargetInAngle += OnTargetInAngle;
	}

	void OnEnable ()
	{
		UpdateCameraGui (CameraManager.I.CurrentCameraPosition, CameraManager.I.CurrentCameraPositionIndex, CameraManager.I.NumCameraPositions);
		UpdateDriveModeGui ();

		// Refreshes the checker's flags so the three indicator calls below read current values.
		ParkingChecker.I.Update ();
		OnTargetInRange (ParkingChecker.I.TargetIsInRange);
		OnTargetInSpeed (ParkingChecker.I.TargetIsInSpeed);
		OnTargetInAngle (ParkingChecker.I.TargetIsInAngleForward, ParkingChecker.I.TargetIsInAngleBackwards);

		// A Hex() string is placed before the level number and another before the level type, and
		// the two newlines put the heading, the number and the type on separate lines.
		_levelLabel.text = "Level\n" + Color.cyan.Hex () + PLevels.I.CurrentLevelIndex + "\n" + Color.green.Hex () + GameManager.I.CurrentLevelMetaData.Type;
	}

	private void Update ()
	{
		// Whole minutes and whole seconds, so 90 s reads 01:30 and 59.6 s reads 00:59.
		int minutes = Mathf.FloorToInt (GameManager.I.RoundTime / 60f);
		int seconds = Mathf.FloorToInt (GameManager.I.RoundTime % 60f);

		_timeLeftLabel.text = "Time Taken\n" + Color.cyan.Hex () + minutes.ToString ("00") + ":" + seconds.ToString ("00");
		// FuelUsed is summed by Player each frame and shown to one decimal, so 3.46 reads 3.5.
		_fuelLeftLabel.text = "Fuel Used\n" + Color.cyan.Hex () + Player.I.FuelUsed.ToString ("0.0");
	}

	public void UpdateCameraGui (CameraPosition currentCamPosition, int currentCamPositionIndex, int numCameraPositions)
	{
		//tween the alpha to 100
		TweenAlpha.Begin (_cameraButtonLabel.gameObject, 0.1f /*seconds*/, 1 /*alpha*/);

		// The index is zero-based, so position 0 of 3 reads (1/3).
		_cameraButtonLabel.text = currentCamPosition.name + " (" + (currentCamPositionIndex + 1) + "/" + numCameraPositions + ")";

		// The earlier fade-out is stopped, so the label stays up 1.3 s after the latest press.
		StopCoroutine ("CR_UpdateCameraGui");
		// The coroutine is started by name so that StopCoroutine with the same name can cancel it,
		// because a coroutine started from an IEnumerator is not stopped by a string call.
		StartCoroutine ("CR_UpdateCameraGui");
	}

	System.Collections.IEnumerator CR_UpdateCameraGui ()
	{
		yield return new WaitForSeconds (1.3f);

		//tween the alpha to 0
		TweenAlpha.Begin (_cameraButtonLabel.gameObject, 0.5f /*seconds*/, 0 /*alpha*/);
	}

	#region Button Methods
	void ButtonCycleCam ()
	{
		CameraManager.I.CycleCamera ();
	}

	void ButtonCycleDriveMode ()
	{
		Player.I.CycleDriveMode ();
	}
	
	void ButtonPause ()
	{
		GameManager.I.GameState.SetState (GameStates.PauseMenu);
	}
	#endregion

	private void UpdateDriveModeGui ()
	{
		_controlleeDriveModeLabel.text = "Drive Mode: " + Player.I.CurrentDriveMode;

		bool isDriveModeManual = Player.I.CurrentDriveMode == DriveMode.Manual;

		LevelMetaData currentLevelMetaData = GameManager.I.CurrentLevelMetaData;

		// Red marks any mode other than manual, so in those modes the label and the allowed
		// controls turn red.
		Color buttonColor = isDriveModeManual ? _controlleeDriveModeLabelDefaultColor : Color.red;

		_controlleeDriveModeLabel.color = buttonColor;
		// On a level without sync the button stays red and loses its collider, so it can't be
		// pressed in any mode.
		_controlleeDriveModeButtonSprite.color = currentLevelMetaData.SyncEnabled ? buttonColor : Color.red;
		_controlleeDriveModeButtonSprite.collider.enabled = currentLevelMetaData.SyncEnabled;

		VcAnalogJoystickNguiXz.movingPart.GetComponent<UIWidget> ().color = currentLevelMetaData.ThumbPadXzEnabled ? buttonColor : Color.red;
		VcAnalogJoystickNguiY.movingPart.GetComponent<UIWidget> ().color = currentLevelMetaData.ThumbScrollYEnabled ? buttonColor : Color.red;

		// A stick takes input only when the level allows it and the mode is manual. Color and
		// enabled state are set separately, so a stick the level disallows stays red even in
		// manual mode.
		VcAnalogJoystickNguiXz.enabled = currentLevelMetaData.ThumbPadXzEnabled && isDriveModeManual;
		VcAnalogJoystickNguiXz.Reset ();
		VcAnalogJoystickNguiY.enabled = currentLevelMetaData.ThumbScrollYEnabled && isDriveModeManual;

		TweenAlpha.Begin (_controlleeDriveModeLabel.gameObject, 0.1f, 1f);
		StopCoroutine ("CR_UpdateDriveModeGui");
		// Same cycle as the camera label: visible at once, held 1.3 s after the latest change,
		// then faded out.
		StartCoroutine ("CR_UpdateDriveModeGui");
	}

	System.Collections.IEnumerator CR_UpdateDriveModeGui ()
	{
		yield return new WaitForSeconds (1.3f);

		//tween the alpha to 0
		TweenAlpha.Begin (_controlleeDriveModeLabel.gameObject, 0.5f /*seconds*/, 0 /*alpha*/);
	}

	/// <summary>
	/// Forwards wins when both flags are set and gives white with ".&gt;". Backwards alone gives
	/// gold with "&lt;.". With neither flag, only the color turns red and the label keeps its last
	/// arrow.
	/// </summary>
	void OnTargetInAngle (bool forwards = false, bool backwards = false)
	{
		if (forwards || backwards) {
			if (forwards) {
				_isInAngleForwardsWidget.color = Color.white;
				_isInAngleForwardsLabel.text = ".>";
			} else {
				_isInAngleForwardsWidget.color = ColorUtility.Gold;
				_isInAngleForwardsLabel.text = "<.";
			}
		} else {
			_isInAngleForwardsWidget.color = Color.red;
		}
	}

	void OnTargetInSpeed (bool isTrue)
	{
		_isInSpeedWidget.color = SetIsWidgetsColor (isTrue);

	}

	void OnTargetInRange (bool isTrue)
	{
		_isInRangeWidget.color = SetIsWidgetsColor (isTrue);
	}

	/// <summary>
	/// Shared by the range and speed indicators: true gives white and false gives red.
	/// </summary>
	static Color SetIsWidgetsColor (bool isTrue)
	{
		return isTrue ? Color.white : Color.red;
	}

}

public static class ColorUtility
{
	public static Color Gold {
		get {
			// The three-argument constructor leaves alpha at 1.
			return new Color (1f, 0.65f, 0f);
		}
	}
}
