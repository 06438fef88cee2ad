// Stand-in for the Unity engine's services: Time, Application, Input, GUI, Screen, PlayerPrefs,
// Debug, Resources, Handheld and the attributes the scripts carry. Written from the game's calls;
// it is not Unity. What a device would do (vibrate, open a page) is printed.
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime * Engine.timeScale; } }
        public static float unscaledTime { get { return Engine.unscaledTime; } }
        /// <summary>
        /// Reads the same value as unscaledTime, whereas in Unity unscaledTime stays fixed for the
        /// frame and realtimeSinceStartup keeps advancing within it.
        /// </summary>
        public static float realtimeSinceStartup { get { return Engine.unscaledTime; } }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value; }
        }
    }

    public static class Application
    {
        /// <summary>Set by the host, as the build settings would.</summary>
        public static string companyName { get; set; } = string.Empty;
        public static string bundleIdentifier { get; set; } = string.Empty;

        public static bool isPlaying
        {
            get { return Engine.IsRunning; }
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            Engine.Print("(opens " + url + ")");
        }
    }

    /// <summary>
    /// Holds only a few keys, numbered from zero in order, whereas Unity numbers them by character
    /// codes (Escape is 27, A is 97), so a cast to or from int does not match Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Escape,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        /// <summary>True on the one frame the host presses the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && Engine.pressedKey == key;
        }
    }

    /// <summary>
    /// Fixed at 1080 by 1920, unlike Unity, which reports the real size of the screen or window.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>True on the frame the host clicks that label.</summary>
        public static bool Button(Rect position, string text)
        {
            Engine.GuiLabels.Add(text);
            return text == Engine.guiClick;
        }
    }

    /// <summary>Ints and floats, kept in a file that Save writes and the next run reads.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string filePath;

        public static string FilePath
        {
            get { return filePath ?? (filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")); }
            set
            {
                filePath = value;
                values = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                            : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Resources
    {
        /// <summary>What the host registered under that name (Engine.AddResource), else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Engine.LoadResource(path) as T;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.Print("(the device vibrates)");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    /// <summary>
    /// Takes a single required type, unlike Unity, which also has constructors for two and three
    /// types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public readonly int minLines, maxLines;
        public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
