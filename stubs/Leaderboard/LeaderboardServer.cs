// Stand-in for the game's highscore server: BratalinAPI's protocol over HTTP, scores kept in
// memory while it runs. Not the real server's code: written from BratalinAPI's requests.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

/// <summary>
/// Answers a GET of /api_vN.php with a three-digit code and then its data: 000 success, 001
/// success with no data, 100 unknown action, 101 missing field, 102 malformed field.
/// </summary>
public sealed class LeaderboardServer : IDisposable
{
    readonly HttpListener _listener = new HttpListener();
    readonly Dictionary<(string game, int level), List<Entry>> _scores = new Dictionary<(string, int), List<Entry>>();

    public record Entry(string User, int Score, byte Vehicle);

    /// <summary>Listens on every address of the machine, since requests arrive through a proxy addressed to the game's own host name.</summary>
    public LeaderboardServer(int port)
    {
        _listener.Prefixes.Add("http://*:" + port + "/");
        _listener.Start();
        _ = Serve();
    }

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            HttpListenerRequest request = context.Request;
            string answer = request.HttpMethod == "GET" && Regex.IsMatch(request.Url.AbsolutePath, @"^/api_v\d+\.php$")
                ? Answer(request.QueryString)
                : null;
            Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + request.QueryString["action"] + " > " + (answer ?? "404"));
            try
            {
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "Not found"));
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client has gone, or the listener has already answered (a body with no
                // length); the next request is served as usual.
            }
        }
    }

    string Answer(NameValueCollection query)
    {
        string game = query["game_hash"];
        if (string.IsNullOrEmpty(game) || query["auth"] == null)
            return "101";
        string action = query["action"];
        if (action == "post_scores")
        {
            string user = query["User"];
            if (user == null || query["Score"] == null || query["Vehicle"] == null || query["Level"] == null)
                return "101";
            if (!Regex.IsMatch(user, "^[a-zA-Z0-9]+$") || !int.TryParse(query["Score"], out int score)
                || !byte.TryParse(query["Vehicle"], out byte vehicle) || !int.TryParse(query["Level"], out int level))
                return "102";
            lock (_scores)
            {
                if (!_scores.TryGetValue((game, level), out List<Entry> list))
                    _scores[(game, level)] = list = new List<Entry>();
                list.Add(new Entry(user, score, vehicle));
            }
            return "000";
        }
        if (action == "get_scores")
        {
            if (query["Level"] == null || query["limit"] == null)
                return "101";
            if (!int.TryParse(query["Level"], out int level) || !int.TryParse(query["limit"], out int limit) || limit < 1)
                return "102";
            lock (_scores)
            {
                if (!_scores.TryGetValue((game, level), out List<Entry> list))
                    return "001";
                return "000" + JsonSerializer.Serialize(list.OrderByDescending(s => s.Score).Take(limit));
            }
        }
        return "100";
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
