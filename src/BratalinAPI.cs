/*
 * Talks to a leaderboard web API. PostHighscores and GetHighscores build query-string fragments,
 * and Process prefixes them with the action, game hash and secret key before starting a WWW
 * request. CR_Process waits for that request and parses the reply, which starts with a three-digit
 * code. Codes under 100 pass the rest of the text to the success callback, while request errors,
 * bad codes and exceptions thrown by callbacks go to the fail callback. The public events are
 * raised by chaining internal handlers onto the caller's callbacks.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class BratalinAPI : BetterMonoBehaviourSingleton<BratalinAPI>
{
    public event Action<HighScore[]> GetHighscoresSuccess;
    public event Action<Exception> GetHighscoresFail;
    public event Action PostHighscoresSuccess;
    public event Action<Exception> PostHighscoresFail;


    private const string DEBUG = "BratalinAPI: ";
    private const string HIDDEN_TEXT = "***";


    [SerializeField]
    [Tooltip("This is the secret key for all games with leaderboards, it must be different for each game, if you need a different one or game key talk to Morgan")]
    private string _secretKey = string.Empty;
    [Tooltip("Game hash should be different for each game, if you need a different one or game key talk to Morgan")]
    [SerializeField]
    private string _gameHash = string.Empty;
    [Tooltip("The API version is the version of our current API system")]
    [SerializeField]
    private string _apiVersion = string.Empty;

    private readonly ISerializer<HighScore[]> _highscoreSerializer = new JsonSerializer<HighScore[]>();

    /// <summary>
    /// The URL ends with "?", so the first UrlAddField call on it adds no "&amp;" separator.
    /// </summary>
    private string UrlAPI
    {
        get { return "http://api.leaderboard.example/api_v" + _apiVersion + ".php?"; }
    }

    private void Process(string action, string data, Action<WWW, string, ServerReturnCode> success,
        Action<Exception> fail)
    {
        string url = UrlAPI;
        url = UrlAddField(url, "action", action);
        url = UrlAddField(url, "game_hash", _gameHash);
        url = UrlAddField(url, "auth", _secretKey);

        // Fragments built from an empty string already start with "&", because UrlAddField only
        // omits the separator after "?"; e.g. UrlAddField("", "Level", "3") yields "&Level=3".
        url += data; //Data contains it's own URL keys.
        WWW www = new WWW(url);
        SafeDebugLog("Processing begun on " + www.url);
        StartCoroutine(CR_Process(www, success, fail)); 
    }

    private IEnumerator CR_Process(WWW www, Action<WWW, string, ServerReturnCode> success, Action<Exception> fail)
    {
        yield return www;
        try
        {
            if (!String.IsNullOrEmpty(www.error))
            {
                throw new Exception(www.error);
            }

            if (www.text == null || www.text.Length < 3)
            {
                throw new Exception("No return code recieved from server!");
            }

            // For example, a reply "001abc" gives code 1 and passes "abc" to success.
            var returnCodeString = www.text.Substring(0, 3);
            int returnCodeInt;
            if (!Int32.TryParse(returnCodeString, out returnCodeInt))
            {
                throw new Exception("Return code not in valid format! " + returnCodeString);
            }

            var returnCode = (ServerReturnCode) returnCodeInt;
            // Codes of 100 and above are errors. The exception message is the enum member name, or
            // the bare number if ServerReturnCode defines no member for it.
            if (returnCodeInt >= 100)
            {
                throw new Exception(returnCode.ToString());
            }

            // The success callback runs inside the try, so an exception it throws, such as the
            // no-data case in GetHighscores, is routed to fail.
            if (success != null)
                success(www, www.text.Substring(3, www.text.Length - 3),
                    returnCode);
            SafeDebugLog("Success on " + www.url);
        }
        catch (Exception e)
        {
            SafeDebugLog("Failure on " + www.url + " " + e.Message);
            if (fail != null)
            {
                fail(e);
            }
            else
            {
                // With no fail callback the exception is rethrown out of the coroutine.
                // PostHighscores and GetHighscores always pass a non-null fail, because they chain
                // an internal handler onto it.
                throw;
            }
        }
    }


    protected virtual void OnGetHighscoresFail(Exception exc)
    {
        if (GetHighscoresFail != null)
        {
            GetHighscoresFail(exc);
        }
    }

    protected virtual void OnPostHighscoresFail(Exception exc)
    {
        if (PostHighscoresFail != null)
        {
            PostHighscoresFail(exc);
        }
    }
    protected void OnPostHighscoresSuccess()
    {
        if (PostHighscoresSuccess != null)
        {
            PostHighscoresSuccess();
        }
    }
    protected void OnGetHighscoresSuccess(HighScore[] scores)
    {
        if (GetHighscoresSuccess != null)
        {
            GetHighscoresSuccess(scores);
        }
    }
    public void PostHighscores(HighScore scoreToPost, int levelNum, Action onSuccess = null, Action<Exception> onFail = null)
    {
        // Each public instance field of HighScore becomes a query field named after it. Every
        // value must pass IsValidFieldString, or UrlAddFieldSafe throws before any request is
        // sent. For example, a User containing a space or a Score of -5 throws, and a null User
        // throws from ToString.
        var fields = typeof (HighScore).GetFields(BindingFlags.Public | BindingFlags.Instance);

        string data = fields.Aggregate(String.Empty,
            (current, fieldInfo) =>
                UrlAddFieldSafe(current, fieldInfo.Name, fieldInfo.GetValue(scoreToPost).ToString()));

        data = UrlAddField(data, "Level", levelNum.ToString()); //Level is always added, so we add it manually.



        // Delegate combination keeps the caller's callback first, so it runs before the public
        // event is raised.
        onSuccess += OnPostHighscoresSuccess; //Chain with the internal success
        onFail += OnPostHighscoresFail;

        // The payload and return code are ignored; any code below 100 counts as a successful post.
        Process("post_scores", data, (www, s, rc) => onSuccess.Invoke(), onFail);
    }

    public void GetHighscores(int levelNum, int amountToGet = 10, Action<HighScore[]> onSuccess = null, Action<Exception> onFail = null)
    {
        onSuccess += OnGetHighscoresSuccess; //Chain with the internal success
        onFail += OnGetHighscoresFail;
        string data = string.Empty;
        data = UrlAddField(data, "Level", levelNum.ToString());
        data = UrlAddField(data, "limit", amountToGet.ToString());
        Process("get_scores", data, (www, s, rc) =>
        {
            // Thrown inside the success callback, so the catch in CR_Process passes it to onFail
            // and then to GetHighscoresFail.
            if (rc == ServerReturnCode.SuccessNoData)
            {
                throw new Exception("No highscores posted yet! Play the game and be the first!");
            }
            // A null deserialization result becomes an empty array, so onSuccess never receives
            // null.
            var scores = _highscoreSerializer.DeserializeFromString(s) ?? new HighScore[0];

            onSuccess(scores);
        }, onFail);
    }


    /// <summary>
    /// Values are appended unescaped, and "&amp;" is added unless the URL ends with "?"; e.g. "x?"
    /// plus a=1 gives "x?a=1", and "" plus a=1 gives "&amp;a=1".
    /// </summary>
    private string UrlAddField(string url, string fieldName, string fieldValue)
    {
        if (!(url.EndsWith("?")))
        {
            url += "&"; //Saparator.
        }
        return url + fieldName + "=" + fieldValue;
    }

    private string UrlAddFieldSafe(string url, string fieldName, string fieldValue)
    {
        if (!(IsValidFieldString(fieldValue)))
        {
            throw new Exception(DEBUG + "Invalid field value: '" + fieldValue + "' for field name: " + fieldName);
        }
        return UrlAddField(url, fieldName, fieldValue);
    }

    /// <summary>
    /// Accepts only non-empty strings of ASCII letters and digits; spaces, signs and punctuation
    /// are rejected.
    /// </summary>
    public bool IsValidFieldString(string fieldValue)
    {
        if (string.IsNullOrEmpty(fieldValue))
        {
            return false;
        }

        var r = new Regex("^[a-zA-Z0-9]*$");

        return r.IsMatch(fieldValue);
    }

    /// <summary>
    /// Replaces each occurrence of the secret key, API version and game hash in the message before
    /// logging. The hash is swapped for a new random string on every call.
    /// </summary>
    private void SafeDebugLog(object logData)
    {
        var data = logData.ToString();
        data = data.Replace(_secretKey, "YOUR_SECRET_KEY");
        data = data.Replace(_apiVersion, "www.decoy.example/version1.35.3f35handle.html?");
        data = data.Replace(_gameHash, GetRandString(100));
        Debug.Log(DEBUG + data);
    }

    /// <summary>
    /// Joins the text of successive Random.value floats until there are at least length characters,
    /// then cuts the result to exactly length.
    /// </summary>
    private string GetRandString(int length = 100)
    {
        string s = string.Empty;
        while (s.Length < length)
        {
            s += Random.value;
        }
        return s.Substring(0, length);
    }
}
