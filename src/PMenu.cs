/*
 * Main-menu button handlers: each one switches the game state to the round, the tutorial or the
 * highscore table.
 */
using UnityEngine;

public class PMenu : GuiSingleton<PMenu>
{
	#region Button Methods
	private void ButtonPlay ()
	{
		GameManager.I.GameState.SetState (GameStates.Round);
	}

	private void ButtonTutorial ()
	{
		GameManager.I.GameState.SetState (GameStates.Tutorial);
	}

	private void ButtonHighscoreTable ()
	{
		GameManager.I.GameState.SetState (GameStates.HighscoreTable);
	} 
	#endregion
}
