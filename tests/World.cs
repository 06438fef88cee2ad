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
    }
}
