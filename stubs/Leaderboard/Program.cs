// Stand-in for the game's highscore server, as a small program: dotnet run -- PORT
using System;
using System.Threading;

if (args.Length != 1 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("Usage: dotnet run --project stubs/Leaderboard -- PORT");
    return 1;
}
using (new LeaderboardServer(port))
{
    Console.WriteLine("Leaderboard stand-in on port " + port + "; start the game with http_proxy=http://127.0.0.1:" + port);
    Thread.Sleep(Timeout.Infinite);
}
return 0;
