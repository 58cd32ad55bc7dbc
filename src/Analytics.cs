/*
 * Turns the game and company names from CALMENIXSettings.I into uppercase identifiers. Both Log
 * overloads have empty bodies, so the message that Init builds goes nowhere.
 */
using System;

public class Analytics
{
    public static string GameNameUpper
    {
        get { return ToUpper(CALMENIXSettings.I.GameName); }
    }

    public static string GameCompanyUpper
    {
        get { return ToUpper(CALMENIXSettings.I.CompanyName); }
    }

    public static void Init()
    {
        Log("Init: " + GameNameUpper + " - " + GameCompanyUpper);
    }

    public static string ToUpper(string input)
    {
        // Force upper
        input = input.ToUpper();

        // Replace illegal characters
        input = input.Replace(':', '_');
        // Example: "My Game: Two" becomes "MY GAME: TWO", then "MY GAME_ TWO", then
        // "MY_GAME__TWO". A null input throws at the first ToUpper call.
        input = input.Replace(' ', '_');
        input = input.Replace('-', '_');

        return input;
    }

    public static void Log(object message)
    {
    }

    public static void Log(object message, float eventValue)
    {
    }
}
