// Stand-in for the NGUI user-interface library: widgets, labels, sprites, buttons, panels, inputs,
// popup lists, sliders, event delegates and alpha tweens, with only the members the game calls.
// There is no drawing: a panel's enabled says whether it is drawn. Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
}

/// <summary>
/// A button is clickable while the Collider on its object is enabled.
/// </summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled {
		get { return collider.enabled; }
		set { collider.enabled = value; }
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class EventDelegate
{
	public delegate void Callback ();

	readonly Callback _callback;

	public EventDelegate (Callback callback)
	{
		_callback = callback;
	}

	/// <summary>
	/// Replaces what the list holds with the callback.
	/// </summary>
	public static void Set (List<EventDelegate> list, Callback callback)
	{
		list.Clear ();
		list.Add (new EventDelegate (callback));
	}

	public static void Execute (List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray ())
			d._callback ();
	}
}

public class UIInput : MonoBehaviour
{
	string _value = string.Empty;

	public string defaultText = string.Empty;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onChange = new List<EventDelegate> ();

	/// <summary>
	/// When set, the value is saved to PlayerPrefs under this key.
	/// </summary>
	public string savedAs = string.Empty;

	public string value {
		get { return _value; }
		set {
			if (_value == value)
				return;
			_value = value;
			if (!string.IsNullOrEmpty (savedAs))
				PlayerPrefs.SetString (savedAs, value);
			EventDelegate.Execute (onChange);
		}
	}

	/// <summary>
	/// Reads the saved value back; with none saved the default text becomes the value.
	/// </summary>
	public void LoadValue ()
	{
		if (!string.IsNullOrEmpty (savedAs))
			value = PlayerPrefs.GetString (savedAs, defaultText);
	}
}

public class UIPopupList : MonoBehaviour
{
	string _value = string.Empty;

	public List<EventDelegate> onChange = new List<EventDelegate> ();

	public string value {
		get { return _value; }
		set {
			if (_value == value)
				return;
			_value = value;
			EventDelegate.Execute (onChange);
		}
	}
}

public class UISlider : MonoBehaviour
{
	float _value = 1f;

	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate> ();

	/// <summary>
	/// Clamped to 0..1, and snapped to numberOfSteps when that is above 1.
	/// </summary>
	public float value {
		get { return _value; }
		set {
			float v = Mathf.Clamp01 (value);
			if (numberOfSteps > 1)
				v = Mathf.RoundToInt (v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
			if (_value == v)
				return;
			_value = v;
			EventDelegate.Execute (onChange);
		}
	}
}

/// <summary>
/// Advances in unscaled time, so it runs while the game is paused; at its end it disables itself
/// and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	float _elapsed;

	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();

	/// <summary>
	/// Reuses or adds the T on go, and restarts and enables it.
	/// </summary>
	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T> () ?? go.AddComponent<T> ();
		tween.duration = duration;
		tween._elapsed = 0f;
		tween.enabled = true;
		return tween;
	}

	protected abstract void Apply (float factor);

	void Update ()
	{
		_elapsed += Time.unscaledDeltaTime;
		float factor = duration > 0f ? Mathf.Clamp01 (_elapsed / duration) : 1f;
		Apply (factor);
		if (factor >= 1f) {
			enabled = false;
			EventDelegate.Execute (onFinished);
		}
	}
}

/// <summary>
/// Sets the alpha of the UIPanel, or else the UIWidget, on its object.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	float Alpha {
		get {
			UIPanel panel = GetComponent<UIPanel> ();
			return panel != null ? panel.alpha : GetComponent<UIWidget> ().alpha;
		}
		set {
			UIPanel panel = GetComponent<UIPanel> ();
			if (panel != null)
				panel.alpha = value;
			else
				GetComponent<UIWidget> ().alpha = value;
		}
	}

	protected override void Apply (float factor)
	{
		Alpha = from + (to - from) * factor;
	}

	/// <summary>
	/// Fades from the current alpha to the given one.
	/// </summary>
	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha> (go, duration);
		tween.from = tween.Alpha;
		tween.to = alpha;
		return tween;
	}
}

public static class NGUITools
{
	/// <summary>
	/// Both ends included.
	/// </summary>
	public static int RandomRange (int min, int max)
	{
		return Random.Range (min, max + 1);
	}
}
