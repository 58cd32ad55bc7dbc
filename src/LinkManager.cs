using System;
using UnityEngine;

/// <summary>
/// Buttons named after these methods reach them through SendMessage, so renaming a method breaks
/// that button.
/// </summary>
public class LinkManager : MonoBehaviour
{
    static bool GameHasLoaded
    {
        get
        {
            // The first 4 seconds after startup count as still loading, so preloader clicks then
            // are ignored.
            return Time.realtimeSinceStartup > 4;
        }
    }

    public bool IsOnBratalin
    {
        get
        {
            // absoluteURL is the hosting page address in web builds. A match means the player is
            // already on the portal.
            return Application.absoluteURL.Contains("bratalin");
        }
    }
   
    /// <summary>
    /// Send the player to all bratalin games!
    /// </summary>
    public void ButtonBratalinPreloader()
    {
        if (IsOnBratalin || !GameHasLoaded)
        {
            return;
        }
        // utm_source carries the game name from Analytics.GameNameUpper, and utm_content names the
        // button clicked.
        Application.OpenURL("http://www.bratalin.com/?utm_source=" + Analytics.GameNameUpper + "&utm_medium=CPC&utm_content=PRELOADER&utm_campaign=GAME");
        Analytics.Log("Clicked Bratalin PreLoader", 1);
    }

    /// <summary>
    /// Send player to all bratalin games!
    /// </summary>
    public void ButtonBratalinLogo()
    {
        // The logo link is suppressed on the portal but is not gated on load time.
        if (IsOnBratalin)
        {
            return;
        }
        Application.OpenURL("http://www.bratalin.com/?utm_source=" + Analytics.GameNameUpper + "&utm_medium=CPC&utm_content=BRATALIN_LOGO&utm_campaign=GAME");
        Analytics.Log("Clicked Bratalin Logo", 1);
    }

    /// <summary>
    /// Send the player to the bratalin facebook page!
    /// </summary>
    public void ButtonBratalinFacebook()
    {
        // Social links open even when the player is already on the portal.
        Application.OpenURL("https://facebook.com/Bratalin");
        Analytics.Log("Clicked Bratalin Facebook", 1);
    }

    /// <summary>
    /// Send the player to the bratalin twitter page
    /// </summary>
    public void ButtonBratalinTwitter()
    {
        Application.OpenURL("https://twitter.com/Bratalin");
        Analytics.Log("Clicked Bratalin Twitter", 1);
    }

    /// <summary>
    /// Send the player to a list of all bratalin games!
    /// </summary>
    public void ButtonBratalinMoreGames()
    {
        // Opens whatever the page URL is.
        Application.OpenURL("http://www.bratalin.com/?utm_source=" + Analytics.GameNameUpper + "&utm_medium=CPC&utm_content=MORE_GAMES_BUTTON&utm_campaign=GAME");
        Analytics.Log("Clicked Bratalin More Games", 1);
    }

    /// <summary>
    /// Send the player to the main y8 page!
    /// </summary>
    public void ButtonY8Logo()
    {
        Application.OpenURL("http://www.y8.com/");
        Analytics.Log("Clicked Y8 Logo", 1);
    }
}
