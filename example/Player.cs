using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player's side of the host: typed commands become taps, keys, waits and editor menu
    /// items; after each the frames run a moment and the screen lines that changed are printed.
    /// </summary>
    public static class Player
    {
        /// <summary>Seconds the frames run after each command.</summary>
        public const float Moment = 0.5f;

        private static Dictionary<string, int> shown = new Dictionary<string, int>();

        static Player()
        {
            Engine.SceneLoading += PrintChanges;
        }

        /// <summary>Runs one command line; false when it is unknown or names nothing.</summary>
        public static bool Do(string line)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : string.Empty;
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            bool known;
            switch (command)
            {
                case "tap": known = Tap(argument); break;
                case "key": known = Key(argument); break;
                case "wait": known = Wait(argument); break;
                case "gui": known = Gui(argument); break;
                case "menu": known = Menu(argument); break;
                case "look": Look(); return true;
                case "quit": Engine.Quit(); return true;
                case "": return true;
                default: Engine.Print("Unknown command '" + command + "': tap NAME, key KEY, wait SECONDS, gui LABEL, menu OBJECT ITEM, look, quit"); return false;
            }
            if (known)
                Show();
            return known;
        }

        /// <summary>Runs the frames a moment and prints what changed on the screen.</summary>
        public static void Show()
        {
            Engine.Run(Moment);
            PrintChanges();
        }

        private static bool Tap(string name)
        {
            var objects = Objects(false).ToList();
            var target = objects.FirstOrDefault(go => go.name == name && (go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null))
                ?? objects.Where(go => go.GetComponent<Text>() != null && go.GetComponent<Text>().text == name)
                    .Select(go => go.transform.GetComponentInParent<Button>()?.gameObject ?? go.transform.GetComponentInParent<Toggle>()?.gameObject)
                    .FirstOrDefault(go => go != null);
            if (target == null)
                return Fail("Nothing named or showing '" + name + "' can be tapped.");
            bool tapped = target.GetComponent<Button>() != null ? target.GetComponent<Button>().Tap() : target.GetComponent<Toggle>().Tap();
            if (!tapped)
                Engine.Print("(" + name + " does not respond)");
            return true;
        }

        private static bool Key(string name)
        {
            KeyCode key;
            if (name.Length == 1 && char.IsDigit(name[0]))
                name = "Alpha" + name;
            if (!Enum.TryParse(name, true, out key) || key == KeyCode.None)
                return Fail("Unknown key '" + name + "'.");
            Engine.PressKey(key);
            return true;
        }

        private static bool Wait(string seconds)
        {
            float value;
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
                return Fail("wait takes seconds, such as: wait 2.5");
            Engine.Run(value);
            return true;
        }

        private static bool Gui(string label)
        {
            if (!Engine.GuiLabels.Contains(label))
                return Fail("No GUI button '" + label + "' on the screen.");
            Engine.ClickGui(label);
            return true;
        }

        /// <summary>Runs a [ContextMenu] item of the object's components, as the editor does.</summary>
        private static bool Menu(string argument)
        {
            var words = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var go = Objects(true).FirstOrDefault(g => words.Length == 2 && g.name == words[0]);
            var item = (go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
                .SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Select(m => (b, m)))
                .FirstOrDefault(p => p.m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == words[1]));
            if (item.m == null)
                return Fail("No menu item '" + argument + "': menu OBJECT ITEM, such as: menu PlayerProgress Clear Progress");
            item.m.Invoke(item.b, null);
            return true;
        }

        private static bool Fail(string message)
        {
            Engine.Print(message);
            return false;
        }

        public static void Look()
        {
            foreach (var line in Count(ScreenLines()))
                Engine.Print("  " + Shown(line.Key, line.Value));
        }

        private static void PrintChanges()
        {
            var now = Count(ScreenLines());
            foreach (var line in shown.Where(l => !now.ContainsKey(l.Key)))
                Engine.Print("- " + Shown(line.Key, line.Value));
            foreach (var line in now.Where(l => !shown.TryGetValue(l.Key, out int count) || count != l.Value))
                Engine.Print("+ " + Shown(line.Key, line.Value));
            shown = now;
        }

        private static string Shown(string line, int count)
        {
            return count > 1 ? line + " ×" + count : line;
        }

        private static Dictionary<string, int> Count(IEnumerable<string> lines)
        {
            var counted = new Dictionary<string, int>();
            foreach (var line in lines)
                counted[line] = counted.TryGetValue(line, out int count) ? count + 1 : 1;
            return counted;
        }

        private static IEnumerable<GameObject> Objects(bool includeInactive)
        {
            return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(includeInactive)).Select(t => t.gameObject);
        }

        /// <summary>
        /// One line an active object that shows something: its Text, Image, sprite, Button (with
        /// its caption, and whether it can be tapped), Toggle and the Animator flags that are on;
        /// then the OnGUI buttons.
        /// </summary>
        public static List<string> ScreenLines()
        {
            var lines = new List<string>();
            foreach (var root in Engine.Roots)
                Describe(root.transform, string.Empty, lines);
            lines.AddRange(Engine.GuiLabels.Select(label => "GUI button \"" + label + "\""));
            return lines;
        }

        private static void Describe(Transform transform, string path, List<string> lines)
        {
            var go = transform.gameObject;
            if (!go.activeInHierarchy)
                return;
            path = path.Length == 0 ? go.name : path + "/" + go.name;
            var parts = new List<string>();
            var button = go.GetComponent<Button>();
            var caption = button == null ? null : go.GetComponentsInChildren<Text>().FirstOrDefault();
            if (button != null)
                parts.Add(button.interactable ? "Button" : "Button (locked)");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null)
                parts.Add("Toggle " + (toggle.isOn ? "on" : "off"));
            var text = go.GetComponent<Text>();
            if (text != null && transform.GetComponentInParent<Button>() == null)
                parts.Add("\"" + text.text + "\"");
            var image = go.GetComponent<Image>();
            if (image != null)
                parts.Add("Image " + (image.sprite == null ? "(none)" : image.sprite.name)
                    + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty));
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null)
                parts.Add("Sprite " + (sprite.sprite == null ? "(none)" : sprite.sprite.name));
            var animator = go.GetComponent<Animator>();
            if (animator != null)
                parts.AddRange(animator.TrueBools.Select(b => "[" + b + "]"));
            if (parts.Count > 0)
                lines.Add(path + (caption != null ? " \"" + caption.text + "\"" : string.Empty) + ": " + string.Join(", ", parts));
            var children = transform.Cast<Transform>();
            if (go.GetComponent<Altevel.ComponentsBehaviour>() != null)
                children = children.OrderBy(child => child.localPosition.x);
            foreach (var child in children)
                Describe(child, path, lines);
        }
    }
}
