/*
 * On each enable, fills the failure panel with the failed level number, the text in FailReason and
 * the level's best stars. Its buttons lead back to level selection, to a restart through the
 * countdown, or to the credits.
 */
using UnityEngine;

public class PRoundFail : GuiSingleton<PRoundFail>
{
	[SerializeField]
	private UILabel _failReasonLabel;

	[SerializeField]
	private StarGiver _starGiverBest;

	public string FailReason;

	void OnEnable ()
	{
		// FailReason is read only here, so it has to be set before the panel is enabled.
		_failReasonLabel.text = "You failed level " + PLevels.I.CurrentLevelIndex + ".\n" + Color.red.Hex () + FailReason;
		_starGiverBest.Stars = PLevels.I.CurrentLevelButtonGui.LevelBest;
	}

	#region Button Methods
	void ButtonBack ()
	{
		GameManager.I.GameState.SetState (GameStates.Levels);
	}

	void ButtonRestart ()
	{
		GameManager.I.GameState.SetState (GameStates.RoundCountDown);
	}

	void ButtonCredits ()
	{
		GameManager.I.GameState.SetState (GameStates.Credits);
	} 
	#endregion
}
