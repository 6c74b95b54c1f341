// Stand-in for the game engine's services (UnityEngine): input set by the host, the application and
// screen, the log, PlayerPrefs kept in a file, and Resources read from files beside the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space, LeftArrow, RightArrow }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Keys and fingers as the host sets them; the mouse is simulated by the fingers.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly List<Vector2> fingers = new List<Vector2>();
        static bool fingerWentDown;
        static Vector2 lastFinger;

        public static int touchCount => fingers.Count;
        public static Touch GetTouch(int index) => new Touch { position = fingers[index] };
        /// <summary>
        /// The button argument is ignored here: any finger counts as every mouse button, whereas
        /// Unity tracks each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => fingers.Count > 0;
        public static bool GetMouseButtonDown(int button) => fingerWentDown;
        public static Vector3 mousePosition => lastFinger;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>Only "Horizontal": -1, 0 or 1 from the left and right keys.</summary>
        public static float GetAxisRaw(string axisName) =>
            (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) held.Remove(key);
            else if (held.Add(key)) pressed.Add(key);
        }

        public static void TouchDown(Vector2 position)
        {
            fingers.Add(position);
            lastFinger = position;
            fingerWentDown = true;
        }

        public static void TouchMove(Vector2 position) => fingers[fingers.Count - 1] = lastFinger = position;

        public static void TouchUp() => fingers.RemoveAt(fingers.Count - 1);

        internal static void EndFrame()
        {
            pressed.Clear();
            fingerWentDown = false;
        }

        internal static void Reset()
        {
            held.Clear();
            fingers.Clear();
            EndFrame();
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string persistentDataPath = ".";

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values here; Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1600;
        public static int height = 900;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log " + message);
    }

    /// <summary>Kept as lines "key=value" in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString();

        /// <summary>
        /// Only this call writes the file here; Unity also writes PlayerPrefs when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Text files under Resources/ beside the game's assembly.</summary>
        public static T[] LoadAll<T>(string path) where T : TextAsset, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) }).ToArray();
        }

        /// <summary>Every component of the type, inactive ones too, in an array of that element type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            Component[] found = Engine.Everything().SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }
}
