// Starts the game from text maps: dotnet run --project example -- MAP... < MOVES (see README.md).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Loads each map file into a dictionary keyed by file name, builds the first scene with the
// service objects, then plays one move per input line and reports where the player comes to rest.
// When an exit animation changes the scene, the next map is built, and a scene with no map ends
// the run.
var maps = args.ToDictionary(Path.GetFileNameWithoutExtension, File.ReadAllText);
// The part of a name before the first hyphen is its mode, so maps a-1 and a-2 set a level count of
// 2 for mode a.
foreach (var mode in maps.Keys.GroupBy(name => name.Split('-')[0]))
{
    new DataManager().SetLevelCount(mode.Key, mode.Count());
}
Screen.width = 1080;
Screen.height = 1920;

var scene = maps.Keys.First();
var player = Host.Build(scene, maps[scene], true);
// These are found now because each LoadScene empties the scene, and they are built only for the
// first one.
var advertisementManager = Object.FindObjectOfType<AdvertisementManager>();
var leaderboardButton = Object.FindObjectOfType<Button>();
Engine.Frame(Host.FrameTime);
Console.WriteLine($"camera size {Object.FindObjectOfType<Camera>().orthographicSize}, leaderboard button interactable: {leaderboardButton.interactable}");
if (leaderboardButton.interactable)
{
    new GPGManager().ShowLeaderboard();
}

var swipes = new[] { "l", "r", "u", "d" };
var directions = new[] { Vector2.left, Vector2.right, Vector2.up, Vector2.down };
string move;
// ReadLine gives null at the end of input, which ends the loop.
while ((move = Console.ReadLine()?.Trim()) != null)
{
    var index = Array.IndexOf(swipes, move);
    if (index >= 0)
    {
        Host.Swipe(directions[index]);
    }
    else if (move == "b")
    {
        player.GoBack();
    }
    else
    {
        Console.WriteLine($"unknown move \"{move}\"");
        continue;
    }
    Host.Rest(player);
    Console.WriteLine($"{move}: player at {Host.Cell(player)}, {player.pathStack.Count} path parts, {Host.ClosedJails()} closed jails");

    // Frames run until the animation loads another scene. With the default animationLength of 1
    // and frames of 1/60 s, that takes about 60 frames.
    while (SceneManager.GetActiveScene().name == scene && Object.FindObjectOfType<ExitAnimationScript>() != null)
    {
        Engine.Frame(Host.FrameTime);
    }
    if (SceneManager.GetActiveScene().name == scene)
    {
        continue;
    }
    scene = SceneManager.GetActiveScene().name;
    Console.WriteLine("scene " + scene);
    // A scene with no map ends the run, after one last call on the advertisement manager kept from
    // the first scene.
    if (!maps.ContainsKey(scene))
    {
        advertisementManager.UpdateAdvertisement();
        return;
    }
    player = Host.Build(scene, maps[scene], false);
}
