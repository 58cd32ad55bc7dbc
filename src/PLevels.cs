/*
 * Holds level-selection state: the level buttons found under this object, the selected level and
 * the highest unlocked level. Both values are 1-based, and an index one past the last button
 * stands for free roam. Start takes the starting level from how many buttons have a best above
 * zero. UpdateUnlockedLevel moves both values forward after a first success on the newest unlocked
 * level, then refreshes every button.
 */
using UnityEngine;
using System.Linq;
using System;

public class PLevels : GuiSingleton<PLevels>
{
	/// <summary>
	/// Sorted by ThisLevelNum in Start, so element i is the button with the (i+1)th smallest level
	/// number.
	/// </summary>
	LevelButtonGui[] _levelsButton;

	int LevelsCnt {
		get { return _levelsButton.Length; }
	}

	#region Gui State Properties
	public int CurrentLevelIndex { get; set; }

	public int UnlockedLevel { get; private set; }

	public LevelButtonGui CurrentLevelButtonGui {
		get {
			// The 1-based index maps level 1 to element 0.
			return _levelsButton [CurrentLevelIndex - 1];
		}
	}

	public bool IsFreeRoam {
		get {
			return CurrentLevelIndex > _levelsButton.Length;
		}
	} 
	#endregion


	void Start ()
	{
		_levelsButton = GetComponentsInChildren<LevelButtonGui> ().OrderBy (lg => lg.ThisLevelNum).ToArray ();

		// Completed levels plus one gives the next level to play. With 3 of 5 levels done this is
		// 4; with all 5 done it is 6, which the clamp brings back to 5.
		CurrentLevelIndex = _levelsButton.Count (l => l.LevelBest > 0) + 1;

		ClampCurrentLevel ();

		UnlockedLevel = CurrentLevelIndex;

		Debug.Log ("Current Level: " + CurrentLevelIndex + " - Unlocked Level: " + UnlockedLevel);

		UpdateAllGui ();
	}

	void ClampCurrentLevel ()
	{
		CurrentLevelIndex = Mathf.Clamp (CurrentLevelIndex, 1, LevelsCnt);
	}

	public void UpdateUnlockedLevel ()
	{
		bool hasStars = CurrentLevelButtonGui.LevelBest > 0;

		// Only success on the newest unlocked level unlocks another, so replaying an earlier level
		// changes nothing.
		bool onPreviouslyUnlockedLevel = CurrentLevelIndex == UnlockedLevel;

		Debug.Log ("Update Unlocked Level? Got Stars: " + hasStars + " On Last Unlocked Level: " + onPreviouslyUnlockedLevel);

		if (!hasStars || !onPreviouslyUnlockedLevel)
			return;

		Debug.Log ("Updating Unlocked Level: " + UnlockedLevel + " to " + (UnlockedLevel + 1));

		UnlockedLevel++;

		Analytics.Log ("Unlocked Level", UnlockedLevel);

		CurrentLevelIndex++;
		// On the last level the increment passes the count, so the clamp keeps the selection there
		// while UnlockedLevel still rises.
		ClampCurrentLevel ();

		UpdateAllGui ();
	}

	public void UpdateAllGui ()
	{
		foreach (var l in _levelsButton) {
			l.UpdateGui ();
		}
	}

	public void Play ()
	{
		GameManager.I.GameState.SetState (GameStates.Tutorial);
	}

	#region Button Methods
	private void ButtonFreeRoam ()
	{
		CurrentLevelIndex = LevelsCnt + 1;
		Play ();
	}
	#endregion
}
