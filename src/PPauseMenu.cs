/*
 * Pause-menu handlers that resume the round, return to level selection or ask GameManager to
 * restart the round.
 */
using UnityEngine;

public class PPauseMenu : GuiSingleton<PPauseMenu>
{
	#region Button Methods
	void ButtonContinue ()
	{
		GameManager.I.GameState.SetState (GameStates.Round);
	}

	void ButtonEndRound ()
	{
		GameManager.I.GameState.SetState (GameStates.Levels);
	}

	void ButtonRestartRound ()
	{
		GameManager.I.RestartRound ();
	}

	void ButtonRecalibrate ()
	{
		
	} 
	#endregion
}
