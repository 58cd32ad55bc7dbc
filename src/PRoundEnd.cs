/*
 * Animates the end-of-round panel. SetGui logs the result and starts a coroutine that counts the
 * score label up from zero, reveals the round's stars one by one and then sets the best-star
 * display. The coroutine is held in a BetterCoroutine so OnDisable can stop it if the panel closes
 * partway through.
 */
using UnityEngine;
using System.Collections;

public class PRoundEnd : GuiSingleton<PRoundEnd>
{
	const float STARS_FLASH_TIME = 0.3f;

	[SerializeField]
	private UILabel _finalScoreLabel;

	[SerializeField]
	private StarGiver _starGiverRound;
	[SerializeField]
	private StarGiver _starGiverBest;


	BetterCoroutine _bcShowFinalScore;

	public void SetGui (int currentLevel, float finalScore, int starsAchieved, int levelBest)
	{
		BetterCoroutineManager.Begin (ref _bcShowFinalScore, CR_GiveStars (finalScore, starsAchieved, levelBest), this, "Show Final Score");

		Analytics.Log ("Round Completed", 1f);
		Analytics.Log ("Stars", starsAchieved);
	}

	IEnumerator CR_GiveStars (float finalScore, int starsAchieved, int starsLevelBest)
	{
		_starGiverRound.Stars = 0;
		_starGiverBest.Stars = 0;

		_finalScoreLabel.text = 0.ToString ();

		float amount = finalScore;
		float current = 0;
		int frameCount = 0;
		while (amount > 0) {
			yield return new WaitForEndOfFrame ();
			frameCount++;

			// Each frame adds 2% of what remains plus 0.1, so the count slows near the target but
			// still ends. For a score of 100, the first step adds 2.1 and leaves 97.9.
			float add = amount * 0.02f + 0.1f;
			current += add;
			amount -= add;

			string postGameLabelNewText = current.ToString ("0");

			if (postGameLabelNewText != _finalScoreLabel.text) {
				_finalScoreLabel.text = postGameLabelNewText;
				// The sound plays only on frames where the shown integer changes and the frame
				// count is a multiple of 15, which keeps it from sounding every frame.
				if (frameCount % 15 == 0) {
					GameManager.I.PlayMoneySound ();
				}
			}
		}

		// The loop can overshoot by up to one step, so the exact score is written last.
		_finalScoreLabel.text = finalScore.ToString ("0");

		Debug.Log ("Setting stars to " + starsAchieved + "  " + starsLevelBest);

		for (int i = 0; i < starsAchieved; i++) {
			// Each star appears 0.15 s after the one before it.
			yield return new WaitForSeconds (STARS_FLASH_TIME * 0.5f);
			GameManager.I.PlayMoneySound ();
			_starGiverRound.Stars = i + 1;
		}

		yield return new WaitForSeconds (STARS_FLASH_TIME * 0.5f);

		_starGiverBest.Stars = starsLevelBest;
		GameManager.I.PlayMoneySound ();
	}

	void OnDisable ()
	{
		if (BetterCoroutineManager.BcIsRunning (_bcShowFinalScore)) {
			_bcShowFinalScore.Stop (false);
		}
	}

	#region Button Methods
	void ButtonSubmitScore ()
	{
		GameManager.I.GameState.SetState (GameStates.HighscoreSubmit);
	}

	void ButtonBack ()
	{
		GameManager.I.GameState.SetState (GameStates.Levels);
	}

	void ButtonCredits ()
	{
		GameManager.I.GameState.SetState (GameStates.Credits);
	} 
	#endregion
}
