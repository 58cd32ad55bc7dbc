// The host's part: builds the scene, as Unity would load it, and runs the frame loop on the
// player's typed lines (see README.md).
using System;
using UnityEngine;

string scene = "game";
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--url")
        Host.AbsoluteUrl = args[++i];
    else if (args[i] == "--prefs")
        Host.PlayerPrefsPath = args[++i];
    else
        scene = args[i];
}
if (scene == "inventory")
    InventoryScene.Build();
else if (scene == "game")
    GameScene.Build();
else
{
    Console.Error.WriteLine("Unknown scene: " + scene);
    return 1;
}
Commands.Run(Console.In, Console.Out);
return 0;
