using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game scene that example/ builds, with the lines a player types.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected GameTest()
    {
        // No leaderboard here: its requests go to a closed loopback port and fail at once.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
    }

    /// <summary>A loopback port that nothing listens on.</summary>
    protected static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Builds the scene over saved progress: (level, best stars) pairs.</summary>
    protected static void Build(params (int level, int stars)[] saved)
    {
        foreach ((int level, int stars) in saved)
            PlayerPrefs.SetInt("Stars: " + level, stars);
        GameScene.Build();
    }

    protected static GameStates State
    {
        get { return GameManager.I.GameState.ActiveStateEnum; }
    }

    protected static void ToLevels()
    {
        Do("wait 4", "click ButtonPlay", "wait 0.3");
    }

    /// <summary>From the start to the first frames of the round on that level.</summary>
    protected static void StartRound(int level)
    {
        ToLevels();
        Do("click " + level, "wait 0.3", "click ButtonUnderstood", "wait 1.7");
        Assert.Equal(GameStates.Round, State);
    }

    /// <summary>Flies straight into a hangar ahead (or, with S, behind) and stops inside it.</summary>
    protected static void Park(string forward = "W", string back = "S")
    {
        Do("hold " + forward + " 2", "wait 8", "hold " + back + " 1.5", "wait 0.5");
    }

    protected static Transform Ship
    {
        get { return SpacePhysicsController.I.ThisT; }
    }

    protected static AudioSource Sound(string name)
    {
        return Named<AudioSource>(name);
    }

    /// <summary>The first T on or under an object of that name.</summary>
    protected static T Named<T>(string name)
    {
        return Scene.Named(name).Select(go => go.GetComponentInChildren<T>()).First(c => c != null);
    }

    /// <summary>A plain rock that the ship collides with.</summary>
    protected static void Rock(Vector3 position)
    {
        var rock = new GameObject("Rock");
        rock.transform.position = position;
        rock.AddComponent<SphereCollider>().radius = 1;
    }
}
