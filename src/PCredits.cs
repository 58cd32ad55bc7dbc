using UnityEngine;

public class PCredits : GuiSingleton<PCredits>
{
	[SerializeField]
    private UILabel _creditsLabel;

    private void Start()
    {
		MusicManager.I.MusicTrackChange += this.UpdatePlaying;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so the first fill happens here. Later track changes arrive
        // through the event.
        this.UpdatePlaying();
    }

    private void UpdatePlaying()
    {
		string text = Color.cyan.Hex();
		string text2 = Color.white.Hex();
		// The whole text is rebuilt on each call, so repeated track changes never append
		// duplicates.
		this._creditsLabel.text = string.Concat(new string[]
		{
			text,
			CALMENIXSettings.I.GameName,
			text2,
			"\nDeveloped by Bratalin.com | ",
			CALMENIXSettings.I.CompanyName,
			"\n\n",
			text,
			"Music\n",
			text2
		});
		foreach (MusicTrack musicTrack in MusicManager.I.Tracks)
		{
			UILabel uilabel = this._creditsLabel;
			uilabel.text += musicTrack.TitleFull;
			UILabel uilabel2 = this._creditsLabel;
			uilabel2.text += "\n";
		}
		UILabel uilabel3 = this._creditsLabel;
		uilabel3.text += "\n";
		UILabel uilabel4 = this._creditsLabel;
		uilabel4.text = uilabel4.text + Color.green.Hex() + "All music " + MusicManager.I.License;
		UILabel uilabel5 = this._creditsLabel;
		uilabel5.text = uilabel5.text + "\n\n" + text + "Now Playing\n" + text2;
		UILabel uilabel6 = this._creditsLabel;
		// A current track must be set when this runs.
		uilabel6.text += MusicManager.I.CurrentMusicTrack.TitleFull;
    }

	private void ButtonBack()
    {
		GameManager.I.GameState.SetState(GameStates.Levels);
    }
}
