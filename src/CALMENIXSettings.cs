/*
 * Singleton holding inspector-set feature flags and game and company names; Awake registers the
 * singleton first, then calls Analytics.Init.
 */
using UnityEngine;

public class CALMENIXSettings : BetterMonoBehaviourSingleton<CALMENIXSettings>
{
    public bool UseAdmob = true;

    public bool UseGoogleAnalytics = true;
    public bool UseGameAnalytics;

    public bool ShowHUDFPS;

    public string GameName = "Unknown Game";
    public string CompanyName = "Unknown Company";

    protected override void Awake()
    {
        base.Awake();
        Analytics.Init();
    }
}
