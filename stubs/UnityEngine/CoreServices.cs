// Stand-in for Unity's engine services, not the real thing: Time (advanced by Engine's frames), Application,
// Screen, Debug (to stderr), Input (keys and mouse buttons that a host presses for one frame) and PlayerPrefs
// (kept in a file under Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        private static double clock, unscaledClock;     // double, so long runs do not drift

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        public static float time => (float)clock;

        public static float unscaledTime => (float)unscaledClock;

        // The engine's unscaled clock (frames run as fast as the host asks).
        public static float realtimeSinceStartup => (float)unscaledClock;

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            // deltaTime has no cap here. At timeScale 1, Advance(1f) gives deltaTime 1, whereas
            // Unity holds a frame's deltaTime to Time.maximumDeltaTime, a third of a second by
            // default.
            deltaTime = seconds * timeScale;
            clock += deltaTime;
            unscaledClock += seconds;
        }

        internal static void Restart()
        {
            deltaTime = unscaledDeltaTime = 0f;
            clock = unscaledClock = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        private static readonly List<string> urls = new List<string>();

        // A desktop player.
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        // Host: settable; saves and PlayerPrefs live here.
        public static string persistentDataPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) is string d && d != "" ? d : Path.GetTempPath(),
            "WeaponShopFantasy");

        // Host: settable; the game's data tables.
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

        // Host: Quit() was called; the host ends its loop.
        public static bool isQuitting { get; private set; }

        // Host: the urls OpenURL was asked to open.
        public static IReadOnlyList<string> openedURLs => urls;

        public static void Quit() => isQuitting = true;

        /// <summary>
        /// The url is only recorded and nothing is opened, unlike Unity, which hands it to the
        /// system.
        /// </summary>
        public static void OpenURL(string url) => urls.Add(url);

        internal static void Restart()
        {
            isQuitting = false;
            urls.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080, unlike Unity, which reports the real window or
        /// display size in pixels. Camera.ScreenToWorldPoint centres its mapping on these values.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    // A key or mouse button pressed by the host is down for the next frame (GetKeyDown, GetMouseButtonDown and
    // GetMouseButton true), and a mouse button is up the frame after (GetMouseButtonUp).
    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        private static HashSet<int> clicked = new HashSet<int>(), buttonsDown = new HashSet<int>(), released = new HashSet<int>(), buttonsUp = new HashSet<int>();

        // Host: settable, in screen pixels.
        public static Vector3 mousePosition { get; set; }

        public static void Press(KeyCode key) => pressed.Add(key);

        // Unity's key names: "space", "escape", "f5", "1", "a" ...
        public static void Press(string keyName) => pressed.Add(KeyOf(keyName));

        public static void PressMouse(int button) => clicked.Add(button);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyDown(string name) => keysDown.Contains(KeyOf(name));

        public static bool GetMouseButton(int button) => buttonsDown.Contains(button);

        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        private static KeyCode KeyOf(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            if (Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key) && !int.TryParse(name, out _))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void BeginFrame()
        {
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();
            buttonsDown = clicked;
            clicked = new HashSet<int>();
            buttonsUp = released;
            released = new HashSet<int>();
        }

        internal static void EndFrame()
        {
            keysDown = new HashSet<KeyCode>();
            released = buttonsDown;
            buttonsDown = new HashSet<int>();
            buttonsUp = new HashSet<int>();
        }

        internal static void Clear()
        {
            EndFrame();
            pressed.Clear();
            clicked.Clear();
            released.Clear();
            mousePosition = Vector3.zero;
        }
    }

    // Kept in PlayerPrefs.txt under Application.persistentDataPath (read again when that path changes), one
    // line per key: type (i, f, s), key and value, tab-separated and escaped. Written on every change.
    public static class PlayerPrefs
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is int v ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is float v ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key) is string v ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static bool HasKey(string key) => Get(key) != null;

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Load();
                values.Remove(key);
                Write();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Load();
                values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                Load();
                Write();
            }
        }

        private static object Get(string key)
        {
            lock (gate)
            {
                Load();
                return values.TryGetValue(key, out object v) ? v : null;
            }
        }

        private static void Set(string key, object value)
        {
            lock (gate)
            {
                Load();
                values[key] = value;
                Write();
            }
        }

        private static void Load()
        {
            string path = FilePath;
            if (path == loadedFrom)
            {
                return;
            }
            loadedFrom = path;
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] cells = line.Split('\t');
                if (cells.Length != 3)
                {
                    continue;
                }
                string key = Unescape(cells[1]), text = Unescape(cells[2]);
                if (cells[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                {
                    values[key] = i;
                }
                else if (cells[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                {
                    values[key] = f;
                }
                else if (cells[0] == "s")
                {
                    values[key] = text;
                }
            }
        }

        private static void Write()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            string temp = loadedFrom + ".tmp";
            File.WriteAllText(temp, sb.ToString());
            File.Move(temp, loadedFrom, true);
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
