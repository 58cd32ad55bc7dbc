/*
 * Fades a UIPanel's alpha with TweenAlpha tweens. The panel component stays enabled only while
 * alpha is above zero, and EnabledChange is raised each time that check runs. Every fade or direct
 * set first disables any running tween, so the newest request wins. A fade in starts drawing the
 * panel at once, and every fade re-checks enabling when its tween finishes.
 */
using System;
using UnityEngine;

public class PanelTween : MonoBehaviour
{
    const float TRANSITION_SPEED = 0.1f;

    private UIPanel _panel;
    private TweenAlpha _ta;

    public event Action<bool> EnabledChange;

    public bool IsVisible
    {
        get { return _panel.alpha > 0f; }
    }

    float Alpha
    {
        get { return _panel.alpha; }

        set { _panel.alpha = value; }
    }

    void Awake()
    {
        _panel = GetComponent<UIPanel>();

        // Starts hidden: alpha zero disables the panel and fires EnabledChange.
        SetAlpha(0f);
        
        // Fades work through the tween and the panel, so this component can stay disabled.
        enabled = false;
    }

    void CheckEnablePanel()
    {
        // Example: alpha 0.3 leaves the panel enabled, while alpha 0 disables it.
        _panel.enabled = Alpha > 0f;

        if (EnabledChange != null)
        {
            EnabledChange(_panel.enabled);
        }
    }

    public void SetAlpha(float alpha)
    {
        StopIfRunning();

        _panel.alpha = alpha;
        CheckEnablePanel();
    }

    public void FadePanelToAlpha(float targetAlpha, float time = TRANSITION_SPEED )
    {
        StopIfRunning();

        _ta = UITweener.Begin<TweenAlpha>(gameObject, time);
        // Starting from the current alpha lets an interrupted fade continue without a jump.
        _ta.@from = Alpha;
        _ta.to = targetAlpha;
        // Drawn while it fades, even from zero; CheckEnablePanel settles it at the end.
        _panel.enabled = true;
        EventDelegate.Set(_ta.onFinished, CheckEnablePanel);
    }

    public void FadePanelIn(float time = TRANSITION_SPEED)
    {
        StopIfRunning();

        _ta = UITweener.Begin<TweenAlpha>(gameObject, time);
        _ta.@from = Alpha;
        _ta.to = 1f;
        // Drawn while it fades in, even from zero; CheckEnablePanel settles it at the end.
        _panel.enabled = true;
        EventDelegate.Set(_ta.onFinished, CheckEnablePanel);
    }

    public void FadePanelOut(float time = TRANSITION_SPEED)
    {
        StopIfRunning();

        _ta = UITweener.Begin<TweenAlpha>(gameObject, time);
        _ta.@from = Alpha;
        _ta.to = 0f;
        // The panel stays drawn during the fade out and is disabled once the fade finishes at
        // zero.
        EventDelegate.Set(_ta.onFinished, CheckEnablePanel);
    }

    public void FadePanelOutIn()
    {
        // Snaps to zero first, so the fade in always runs from fully hidden.
        SetAlpha(0f);
        FadePanelIn(TRANSITION_SPEED);
    }

    void StopIfRunning()
    {
        if (_ta != null)
        {
            _ta.enabled = false;
        }
    }
}
