// Stand-in for Unity's runtime services (UnityEngine): not the real engine, only what src/ and the
// example call. PlayerPrefs live in a plain text file in the working folder; sound and display are
// plain state.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;
        static Dictionary<string, object> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 3)).ToDictionary(p => p[0], p => Parse(p[1], p[2]))
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }
        /// <summary>
        /// Each Set and DeleteAll rewrites the whole file at once, whereas Unity writes PlayerPrefs
        /// on Save or on quit.
        /// </summary>
        static void Save() => File.WriteAllLines(file, Prefs.Select(p =>
            p.Key + "\t" + p.Value.GetType().Name + "\t" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        static object Parse(string type, string value) =>
            type == "Int32" ? int.Parse(value) : type == "Single" ? float.Parse(value, CultureInfo.InvariantCulture) : value;
    }

    public class AudioClip : Object
    {
        // Blank placeholder: a name and a length in seconds, no samples.
        public readonly float length;
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Volume is not clamped here; Unity's AudioSource keeps volume between 0 and 1.
        /// </summary>
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, even after the clip's length has passed; in
        /// Unity a non-looping clip stops playing at its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Three fixed sizes, unlike Unity, which lists the display's supported resolutions.
        /// </summary>
        public static Resolution[] resolutions => new[] { (1280, 720), (1600, 900), (1920, 1080) }
            .Select(r => new Resolution { width = r.Item1, height = r.Item2 }).ToArray();
        public static Resolution currentResolution { get; private set; }
        public static bool fullScreen;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The change takes effect at once; Unity applies it at the end of the frame.
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl
    }

    public class Event
    {
        public static Event current;
        public bool isKey;
        public KeyCode keyCode;
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collider collider;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : System.Attribute { }
}

namespace UnityEngine.Audio
{
    // src/ imports this namespace but uses none of its types; this keeps the namespace in the assembly.
    internal class Namespace { }
}
