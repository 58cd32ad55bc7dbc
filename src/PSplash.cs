/*
 * When the splash panel is enabled, runs the Load coroutine of each ILoadable that Searcher finds,
 * one after another, and waits for each to finish. After the last one it shows an interstitial ad,
 * fades in the play button and enables its collider, and fades out the loading label.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class PSplash : GuiSingleton<PSplash>
{
	[SerializeField]
	private UIWidget _playButton;
	[SerializeField]
	private UILabel _loadingLabel;

	void OnEnable ()
	{
		StartCoroutine (CR_Load (OnLoadComplete));
	}

	IEnumerator CR_Load (Action onLoadComplete)
	{
		foreach (ILoadable loadable in Searcher.FindInterfaces<ILoadable>()) {
			yield return StartCoroutine (loadable.Load ());
		}

		onLoadComplete ();
	}

	void OnLoadComplete ()
	{ 
		Admob.I.DisplayInterstital ();

		TweenAlpha.Begin (_playButton.gameObject, 0.5f, 1f);
		_playButton.collider.enabled = true;

		TweenAlpha.Begin (_loadingLabel.gameObject, 0.5f, 0);
	}

	#region Button Methods
	void ButtonPlay ()
	{
		GameManager.I.GameState.SetState (GameStates.Levels);
	}
	#endregion
}
