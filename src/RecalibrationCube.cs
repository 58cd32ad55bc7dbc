/*
 * Shows or hides every child renderer to match whether the nearest parent UIPanel is enabled.
 */
using UnityEngine;

public class RecalibrationCube : BetterMonoBehaviour
{
	private Renderer[] _renderers;

	private UIPanel _targetWidget;

	private bool renderersEnabled = true;

	protected override void Awake()
    {
		base.Awake();
		_renderers = GetComponentsInChildren<Renderer>();
		_targetWidget = Searcher.FindUp<UIPanel>(ThisT).GetComponent<UIPanel>();
    }

	private void Update()
    {
		// Renderers are updated only when the panel's state changes. The flag starts true, so
		// nothing is touched until the panel is first disabled.
		if (renderersEnabled != _targetWidget.enabled)
		{
			renderersEnabled = _targetWidget.enabled;
			foreach (Renderer r in _renderers)
			{
				r.enabled = renderersEnabled;
			}
		}
    }
}
