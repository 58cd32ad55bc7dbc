/*
 * Runs the settings panel: volume and quality sliders restored from PlayerPrefs and saved on every
 * change, a fullscreen toggle, and a label that cycles through the HighscoreCycler entries. The
 * cycling coroutine runs as long as the panel does. While there are no entries it checks every 0.1
 * s and asks the highscore table to refresh once, unless that table is the active state.
 */
using UnityEngine;
using System.Collections;

public class PSettings : GuiSingleton<PSettings>
{
	[SerializeField]
	private UILabel _qualityLabel;
	[SerializeField]
	private UISlider _qualitySlider;

	[SerializeField]
	private UILabel _volumeLabel;
	[SerializeField]
	private UISlider _volumeSlider;

	[SerializeField]
	UILabel _highscoreCyclingLabel;

	public HighScore[] HighscoreCycler;

	bool _hasRefreshed;

	void Start ()
	{
		_volumeSlider.onChange.Add (new EventDelegate (OnVolumeSliderChange));
		_volumeSlider.value = PlayerPrefs.GetFloat ("Volume", 1f);
		// Calling the handler directly applies the stored volume and label at startup, whether or
		// not setting the value raises onChange.
		OnVolumeSliderChange ();

		_qualitySlider.onChange.Add (new EventDelegate (OnQualitySliderChange));
		_qualitySlider.value = PlayerPrefs.GetFloat ("Quality", 1f);
		OnQualitySliderChange ();

		_hasRefreshed = false;
		StartCoroutine (CR_CycleHighscores ());
	}

	System.Collections.IEnumerator CR_CycleHighscores ()
	{
		int index = 0;

		_highscoreCyclingLabel.text = "Loading...";
		
		while (true) {
			if (HighscoreCycler != null && HighscoreCycler.Length > 0) {
				// The index wraps here, before use, so it stays in range even if the array is
				// replaced by a shorter one between entries.
				if (index >= HighscoreCycler.Length) {
					index = 0;
				}

				_highscoreCyclingLabel.text = (index + 1) + ": "
				+ HighscoreCycler [index].User
				+ " - "
				+ HighscoreCycler [index].Score;

				yield return new WaitForSeconds (4f);

				index++;
			} else {
				if (GameManager.I.GameState.ActiveStateEnum != GameStates.HighscoreTable && !_hasRefreshed) {
					// Set before the call, so the refresh is asked for at most once after Start.
					_hasRefreshed = true;
					PHighscoreTable.I.ButtonRefresh ();
				}

				yield return new WaitForSeconds (0.1f);
			}
		}
	}

	#region Button Methods
	void ButtonToggleFullscreen ()
	{
		if (Screen.fullScreen) {
			// Leaving fullscreen drops to a fixed 960x600 window, while entering it uses the
			// monitor's current resolution and refresh rate.
			Screen.SetResolution (960, 600, false);
		} else {
			var res = Screen.currentResolution;
			Screen.SetResolution (res.width, res.height, true, res.refreshRate);
		}
	}

	void ButtonHighscores ()
	{
		GameManager.I.GameState.SetState (GameStates.HighscoreTable);
	}
	#endregion

	void OnVolumeSliderChange ()
	{
		_volumeLabel.text = "Volume:\n" + (_volumeSlider.value > 0 
			? Mathf.RoundToInt (_volumeSlider.value * 100).ToString ()
			: "Off");
		AudioListener.volume = _volumeSlider.value;
		PlayerPrefs.SetFloat ("Volume", _volumeSlider.value);
	}

	void OnQualitySliderChange ()
	{
		// Maps the 0..1 slider value to a step index. With 5 steps, 0.75 gives round(3.0) = 3,
		// which is shown as Quality: 4.
		int currentQuality = Mathf.RoundToInt (_qualitySlider.value * (_qualitySlider.numberOfSteps - 1));
		_qualityLabel.text = "Quality: " + (currentQuality + 1);
		QualitySettings.SetQualityLevel (currentQuality);
		PlayerPrefs.SetFloat ("Quality", _qualitySlider.value);
	}
}
