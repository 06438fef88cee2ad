using Example;
using UnityEngine;

// The start: registers the scenes, opens scene 0 (or the one named), runs the frames and takes
// commands typed or piped, one a line, until the input ends or the game quits.
int scene = 0;
if (args.Length > 0 && !int.TryParse(args[0], out scene))
{
    Console.WriteLine("usage: dotnet run --project example [-- SCENE_INDEX]");
    return 1;
}
Scenes.Register();
Engine.Open(scene);
Player.Show();
string line;
while (Engine.IsRunning && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    Player.Do(line);
}
Engine.Quit();
return 0;
