/*
 * On each enable, shows the current level number and type as the title with the level's
 * description below. The Understood button moves on to the round countdown.
 */
using UnityEngine;

public class PTutorial : GuiSingleton<PTutorial>
{
	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _tutorialDescLabel;

	void OnEnable ()
	{
		LevelMetaData currentLevelMetaData = GameManager.I.CurrentLevelMetaData;

		_titleLabel.text = PLevels.I.CurrentLevelIndex + " - " + currentLevelMetaData.Type;
		_tutorialDescLabel.text = currentLevelMetaData.Desc;
	}

	#region Button Methods
	void ButtonUnderstood ()
	{
		GameManager.I.GameState.SetState (GameStates.RoundCountDown);
	}


	#endregion
}
