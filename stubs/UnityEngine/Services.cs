// A stand-in for the Unity engine: input, screen, application, debug output, saved preferences and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, A, Backspace, D, E, Escape, L, LeftAlt, LeftControl, LeftShift, P, Q, R, RightAlt, RightControl, RightShift, S, Space, T, W, Y }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] button = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
        static bool reset;
        public static Vector3 mousePosition;
        public static bool GetKey(KeyCode k) { return !reset && held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return !reset && down.Contains(k); }
        public static bool GetMouseButton(int b) { return !reset && button[b]; }
        public static bool GetMouseButtonDown(int b) { return !reset && buttonDown[b]; }
        public static bool GetMouseButtonUp(int b) { return !reset && buttonUp[b]; }
        public static void ResetInputAxes() { reset = true; }

        // What the start types in.
        public static void PressKey(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void ReleaseKey(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        public static void PressButton(int b) { if (!button[b]) buttonDown[b] = true; button[b] = true; }
        public static void ReleaseButton(int b) { if (button[b]) buttonUp[b] = true; button[b] = false; }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); reset = false;
            for (int i = 0; i < 3; i++) buttonDown[i] = buttonUp[i] = false;
        }
        internal static void Reset() { held.Clear(); EndFrame(); Array.Clear(button, 0, 3); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 here, while Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
        public static bool showCursor = true;
    }

    public static class Application
    {
        public static string dataPath = ".";
        public static string absoluteURL = string.Empty;
        /// <summary>
        /// Always LinuxPlayer in this stub, while Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }
        /// <summary>
        /// Always 1 here, as if each level were fully streamed, while Unity reports real download
        /// progress.
        /// </summary>
        public static float GetStreamProgressForLevel(string name) { return 1f; }
        /// <summary>
        /// Prints the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("openurl: " + url); }
        /// <summary>
        /// Prints the script instead of running it in the hosting web page as Unity does.
        /// </summary>
        public static void ExternalEval(string script) { Engine.Print("external: " + script); }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void LogWarning(object message) { Engine.Print("warning: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
        /// <summary>
        /// The DrawLine overloads draw nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    /// Saved preferences: a plain text file, one "key<TAB>i|s<TAB>value" line each, written on every Set.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;
        public static void Open(string path)
        {
            file = path; values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 3) continue;
                string text = Unescape(string.Join("\t", parts.Skip(2)));
                values[Unescape(parts[0])] = parts[1] == "i" ? (object)int.Parse(text, CultureInfo.InvariantCulture) : text;
            }
        }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? string.Empty; Save(); }
        static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => Escape(p.Key) + "\t" + (p.Value is int ? "i" : "s") + "\t"
                + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"); }
        static string Unescape(string s) { return s.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\"); }
    }

    /// Reads a file path or file:// URL; an http(s) URL connects nowhere and completes empty.
    public sealed class WWW
    {
        readonly string url;
        public string error { get; private set; }
        /// <summary>
        /// Always true, because the constructor reads at once. Unity's WWW loads in the background
        /// and reports false until it finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get; private set; }
        public WWW(string url)
        {
            this.url = url;
            text = string.Empty;
            if (url.StartsWith("http://") || url.StartsWith("https://")) { Engine.Print("www: " + url); return; }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) text = File.ReadAllText(path); else error = "file not found: " + path;
        }
        public AudioClip oggVorbis { get { return error == null ? new AudioClip { name = Path.GetFileName(url) } : null; } }
    }
}
