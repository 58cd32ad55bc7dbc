/*
 * Tests posting and fetching highscores through BratalinAPI against a LeaderboardServer on a free
 * loopback port. HttpClient's default proxy is pointed at that port so the API's requests reach
 * the local server. Each test builds the game, drives it with scripted steps such as clicks,
 * typing and waits, then reads the result from panel labels, the game state or API callbacks. The
 * server starts in the constructor and is disposed before the base teardown; one test disposes it
 * early so that posting and fetching both fail.
 */
using System;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// The highscore jobs, through the leaderboard stand-in running in-process on loopback.
/// </summary>
public class HighscoreTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own server and an empty set
    /// of scores.
    /// </summary>
    readonly LeaderboardServer _server;

    public HighscoreTests()
    {
        int port = FreePort();
        _server = new LeaderboardServer(port);
        // Clients that use the default proxy send their requests to the local server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public override void Dispose()
    {
        // The server goes down before the base teardown runs.
        _server.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Posts straight through the API, waits 0.1 seconds, and fails the test at once if the
    /// completion callback has not run by then.
    /// </summary>
    static void Post(string user, int score, int level)
    {
        bool done = false;
        BratalinAPI.I.PostHighscores(new HighScore(user, score), level, () => done = true);
        Do("wait 0.1");
        Assert.True(done);
    }

    /// <summary>The text of the panel's label of that name.</summary>
    static string Shown(string panel, string label)
    {
        // Searches the labels under the first object with the panel's name and matches on the
        // label's object name.
        return Array.Find(Scene.Named(panel)[0].GetComponentsInChildren<UILabel>(), l => l.name == label).text;
    }

    /// <summary>Parks on level 1, then opens the submit panel.</summary>
    static void ToSubmit()
    {
        StartRound(1);
        Park();
        // After parking, the steps wait 8 seconds before clicking the submit button.
        Do("wait 8", "click ButtonSubmitScore", "wait 0.3");
    }

    [Fact]
    public void SubmitPostsTheRoundsScore()
    {
        Build();
        ToSubmit();
        // The name field starts filled with the operating system's user name.
        Assert.Equal(Environment.UserName, Named<UIInput>("NameInput").value);
        Do("type NameInput Ace Pilot");
        // The input turns red for "Ace Pilot" and cyan for "Ace"; the space makes the name
        // invalid, as AnInvalidNamePostsNothing shows.
        Assert.Equal(Color.red, Named<UIInput>("NameInput").activeTextColor);
        Do("type NameInput Ace");
        Assert.Equal(Color.cyan, Named<UIInput>("NameInput").activeTextColor);
        Do("click ButtonSubmit", "wait 0.5");
        Assert.Equal(GameStates.HighscoreTable, State);

        // The round was level 1, although it has unlocked level 2.
        Do("select LevelPopup 1", "wait 0.1");
        // Each column is a header line followed by one line per entry, so a single "Ace" line
        // means only this post reached level 1.
        Assert.Equal("Player ------\nAce\n", Shown("HighscoreTable", "Players"));
        // The score column shows RoundScore cast to an int.
        Assert.Equal("------ Score\n" + (int)GameManager.I.RoundScore + "\n", Shown("HighscoreTable", "Scores"));
    }

    [Fact]
    public void TableShowsTheBestTenOfThePickedLevel()
    {
        Build();
        Do("wait 4");
        // Twelve scores of 100 to 1200 go to level 3, and one to level 4, so the test can check
        // that levels are kept apart.
        for (int i = 1; i <= 12; i++)
            Post("P" + i, i * 100, 3);
        Post("Solo", 5, 4);
        Do("click ButtonHighscores", "wait 0.2", "select LevelPopup 3");
        // Before the reply arrives, the table shows a "..." placeholder row and the fetching
        // status.
        Assert.Equal("Player ------\n...\n", Shown("HighscoreTable", "Players"));
        Assert.Equal("Getting epic scores for level 3...", Shown("HighscoreTable", "Status"));
        Do("wait 0.1");
        // The ten best run from P12 (1200) down to P3 (300), so P1 and P2 are cut off.
        Assert.StartsWith("Player ------\nP12\nP11\n", Shown("HighscoreTable", "Players"));
        Assert.EndsWith("P3\n", Shown("HighscoreTable", "Players"));
        Assert.StartsWith("Refreshed Highscores at ", Shown("HighscoreTable", "Status"));

        // After switching to level 4, Refresh fetches again and shows only that level's entry.
        Do("select LevelPopup 4", "wait 0.2", "click ButtonRefresh", "wait 0.1");
        Assert.Equal("Player ------\nSolo\n", Shown("HighscoreTable", "Players"));
        Do("click ButtonMenu", "wait 0.3");
        Assert.Equal(GameStates.Levels, State);
    }

    [Fact]
    public void SettingsCycleThroughTheFetchedScores()
    {
        Build();
        ToLevels();
        Post("Amy", 30, 1);
        Post("Bob", 12, 1);
        Do("click ButtonHighscores", "wait 0.5");
        // The settings label shows "rank: name - score" and moves to the next fetched score about
        // every 4 seconds, going back to the first after the last.
        Assert.Equal("1: Amy - 30", Shown("Settings", "Highscore"));
        Do("wait 4");
        Assert.Equal("2: Bob - 12", Shown("Settings", "Highscore"));
        Do("wait 4");
        Assert.Equal("1: Amy - 30", Shown("Settings", "Highscore"));
    }

    [Fact]
    public void AnInvalidNamePostsNothing()
    {
        Build();
        ToSubmit();
        Do("type NameInput no spaces", "click ButtonSubmit", "wait 0.5");
        // The invalid name keeps the game on the submit screen and logs an error.
        Assert.Equal(GameStates.HighscoreSubmit, State);
        Assert.Contains("Invalid field value: 'no spaces'", Errors.ToString());
        Do("click ButtonMenu", "wait 0.3", "click ButtonHighscores", "wait 0.2", "select LevelPopup 1", "wait 0.1");
        // Level 1 still shows only the placeholder, so nothing was posted.
        Assert.Equal("Player ------\n...\n", Shown("HighscoreTable", "Players"));
    }

    [Fact]
    public void ServerDownFailsPostAndFetch()
    {
        Build();
        ToSubmit();
        // With the server closed, the proxy port has no listener, so both the post and the later
        // fetch fail.
        _server.Dispose();
        Do("click ButtonSubmit", "wait 0.5");
        Assert.Equal("Failed to post! Sorry about that! Please try again later.", Shown("HighscoreSubmit", "Status"));
        Do("click ButtonMenu", "wait 0.3", "click ButtonHighscores", "wait 0.2");
        Assert.Equal("Failed to get scores! Sorry about that. Please try again later!", Shown("HighscoreTable", "Status"));
    }

    [Fact]
    public void NoScoresOrAnErrorCodeFail()
    {
        Build();
        Do("wait 4");
        Exception failure = null;
        // Level 7 has no scores, so the error callback gets the "no highscores" message and the
        // success callback (null here) is not used.
        BratalinAPI.I.GetHighscores(7, 10, null, e => failure = e);
        Do("wait 0.1");
        Assert.Equal("No highscores posted yet! Play the game and be the first!", failure.Message);

        // A limit of 0 is refused with 102.
        Post("Amy", 30, 7);
        failure = null;
        BratalinAPI.I.GetHighscores(7, 0, _ => Assert.Fail("no scores expected"), e => failure = e);
        Do("wait 0.1");
        // The failure message is the name of the ServerReturnCode member, not its number.
        Assert.Equal(nameof(ServerReturnCode.InvalidField), failure.Message);
    }
}
