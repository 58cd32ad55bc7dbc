/*
 * Builds the credits text from game settings and the music manager's track list. It rebuilds the
 * text each time the panel is enabled and whenever the music manager raises its track-change
 * event, which is subscribed in Start.
 */
using UnityEngine;

public class PCredits : GuiSingleton<PCredits>
{
	[SerializeField]
    private UILabel _creditsLabel;

    private void Start()
    {
		MusicManager.I.MusicTrackChange += UpdatePlaying;
    }

    private void OnEnable()
    {
        UpdatePlaying();
    }

    private void UpdatePlaying()
    {
		// Colour hex codes are placed in the text to switch colour: cyan for headings, white for
		// normal text.
		string cBold = Color.cyan.Hex();
		string cDef = Color.white.Hex();
		_creditsLabel.text = string.Concat(new string[]
		{
			cBold,
			CALMENIXSettings.I.GameName,
			cDef,
			"\nDeveloped by Bratalin.com | ",
			CALMENIXSettings.I.CompanyName,
			"\n\n",
			cBold,
			"Music\n",
			cDef
		});
		// Each track's full title goes on its own line, in the manager's list order.
		foreach (MusicTrack musicTrack in MusicManager.I.Tracks)
		{
			_creditsLabel.text += musicTrack.TitleFull;
			_creditsLabel.text += "\n";
		}
		_creditsLabel.text += "\n";
		_creditsLabel.text += Color.green.Hex() + "All music " + MusicManager.I.License;
		_creditsLabel.text += "\n\n" + cBold + "Now Playing\n" + cDef;
		// The current track comes last, so a track change only changes this final line.
		_creditsLabel.text += MusicManager.I.CurrentMusicTrack.TitleFull;
    }

	private void ButtonBack()
    {
		GameManager.I.GameState.SetState(GameStates.Levels);
    }
}
