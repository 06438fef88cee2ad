using UnityEngine;
using Xunit;

// The stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts from an empty world, clean clocks and its own empty PlayerPrefs file.
    /// </summary>
    public abstract class World
    {
        protected World()
        {
            Engine.Output = null;
            Engine.Reset();
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "pizza-tests-prefs.txt");
            PlayerPrefs.DeleteAll();
        }

        protected static bool Printed(string text)
        {
            return Engine.Printed.Any(line => line.Contains(text));
        }

        /// <summary>Opens a scene of the start, as `dotnet run --project example -- N` does.</summary>
        protected static void Open(int scene)
        {
            Example.Scenes.Register();
            Engine.Open(scene);
            Example.Player.Show();
        }

        /// <summary>Types one command of the start (tap, key, wait, gui, menu), which must be known.</summary>
        protected static void Do(string command)
        {
            Assert.True(Example.Player.Do(command), command);
        }

        /// <summary>Whether a line of the screen contains the text.</summary>
        protected static bool Shows(string text)
        {
            return Example.Player.ScreenLines().Any(line => line.Contains(text));
        }
    }
}
