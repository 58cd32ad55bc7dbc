/*
 * Counts down before a round each time the panel is enabled, showing 3, 2 and 1 half a second
 * apart with a sound on each, then switches to the round state. Disabling the panel stops a
 * running countdown, so no state change follows.
 */
using UnityEngine;
using System.Collections;

public class PRoundCountdown : GuiSingleton<PRoundCountdown>
{
	[SerializeField]
	private UILabel _countdownLabel;

	BetterCoroutine _countdownBC;

	void OnEnable ()
	{
		BetterCoroutineManager.Begin (ref _countdownBC, CR_StartCountdown (3, 0.5f), this, "Round Countdown");
	}

	private IEnumerator CR_StartCountdown (int counts, float secondsPerCount)
	{
		int index = counts;

		while (index > 0) {

			_countdownLabel.text = index.ToString ();

			GameManager.I.PlayCountdownSound ();

			yield return new WaitForSeconds (secondsPerCount);

			index--;
		}

		GameManager.I.GameState.SetState (GameStates.Round);
	}

	void OnDisable ()
	{
		if (BetterCoroutineManager.BcIsRunning (_countdownBC)) {
			_countdownBC.Stop (false);
		}
	}
}
