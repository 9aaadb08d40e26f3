// Stand-in for the Unity engine's platform services: input, time, application, screen, player prefs,
// resources, downloads and the Android bridge. The host program sets what the device would report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, RightControl, LeftShift, RightShift, LeftAlt, RightAlt,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, KeypadEnter
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public int fingerId, tapCount; public Vector2 position, deltaPosition; public TouchPhase phase; }
    public struct AccelerationEvent { public Vector3 acceleration; public float deltaTime; }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        private static readonly List<Touch> touchList = new List<Touch>();
        private static Vector3 reading;

        public static string inputString { get; private set; }
        // Held level in landscape, the device reads (-1, 0, 0).
        public static Vector3 acceleration { get { return reading; } }
        /// <summary>
        /// This always gives exactly one event, the current reading over the frame's time. Unity
        /// reports however many readings arrived since the last frame, which may be none or
        /// several.
        /// </summary>
        public static AccelerationEvent[] accelerationEvents { get { return new[] { new AccelerationEvent { acceleration = reading, deltaTime = Time.deltaTime } }; } }
        public static Vector3 mousePosition;
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0 || Array.IndexOf(mouseDown, true) >= 0; } }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        // ---------- host side ----------
        public static void PressKey(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
            if (key == KeyCode.Return || key == KeyCode.KeypadEnter) inputString += "\n";
            if (key == KeyCode.Backspace) inputString += "\b";
        }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void TypeText(string text) { inputString += text; }
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !mouseHeld[button]) mouseDown[button] = true;
            if (!pressed && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = pressed;
        }
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            touchList.Clear();
            touchList.Add(new Touch { position = position, phase = phase, tapCount = 1 });
            mousePosition = position;
        }
        public static void SetAcceleration(Vector3 value) { reading = value; }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); touchList.Clear();
            Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
            inputString = "";
        }
        internal static void Reset()
        {
            held.Clear(); Array.Clear(mouseHeld, 0, 3);
            EndFrame();
            reading = new Vector3(-1, 0, 0);
        }
        static Input() { Reset(); }
    }

    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f, maximumDeltaTime = 1f / 3f;
        internal static void Reset() { time = 0; deltaTime = 0; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        internal void Finish() { isDone = true; progress = 1f; }
    }

    public static class Application
    {
        // Set by the host: the platform this player runs as.
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool QuitRequested;

        public static void LoadLevel(int index) { Host.QueueLoad(index, false, null); }
        public static void LoadLevel(string name) { Host.QueueLoad(Host.SceneIndex(name), false, null); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { AsyncOperation op = new AsyncOperation(); Host.QueueLoad(index, true, op); return op; }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return LoadLevelAdditiveAsync(Host.SceneIndex(name)); }
        /// <summary>
        /// Nothing is opened or run: the URL and the script are only printed. Unity hands them to
        /// the browser or to the page.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("open url " + url); }
        public static void ExternalEval(string script) { Host.Print("eval " + script); }
        public static void Quit() { QuitRequested = true; Host.Print("quit"); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        public static bool fullScreen;
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
        public static ScreenOrientation orientation;
        // Set by the host: the display's own size.
        public static Resolution currentResolution = new Resolution { width = 1024, height = 768, refreshRate = 60 };
        /// <summary>
        /// The new size takes effect at once here; Unity applies a resolution change only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings { public static int antiAliasing; }

    public static class Debug
    {
        /// <summary>
        /// This is fixed at false; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Host.Print("log " + message); }
        /// <summary>
        /// This stub draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.LoadPrefab(path); }
    }

    // Kept in a file whose path the host sets; Save writes it.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string path;

        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values.Clear();
                if (path == null || !File.Exists(path)) return;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    if (p[1] == "i") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[1] == "f") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    else values[p[0]] = Uri.UnescapeDataString(p[2]);
                }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static void Save()
        {
            if (path == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                if (kv.Value is int i) lines.Add(kv.Key + "\ti\t" + i.ToString(CultureInfo.InvariantCulture));
                else if (kv.Value is float f) lines.Add(kv.Key + "\tf\t" + f.ToString("R", CultureInfo.InvariantCulture));
                else lines.Add(kv.Key + "\ts\t" + Uri.EscapeDataString((string)kv.Value));
            }
            File.WriteAllLines(path, lines);
        }
    }

    // Reads file: URLs; what it can't reach ends with an error, as a failed download does.
    public class WWW : YieldInstruction
    {
        public readonly string url;
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        /// <summary>
        /// This is always true, because the constructor has already read the file. In Unity the
        /// download runs in the background and isDone turns true later.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        public WWW(string url)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://"))
            {
                string file = Uri.UnescapeDataString(url.Substring(7));
                if (File.Exists(file)) bytes = File.ReadAllBytes(file);
                else error = "Couldn't open file " + file;
            }
            else error = "Couldn't resolve host";
        }

        /// <summary>
        /// The bytes are never decoded: any download that succeeded gives a new 8 by 8 texture.
        /// Unity loads the PNG or JPG image data at the image's own size.
        /// </summary>
        public Texture2D texture { get { return bytes == null ? null : new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) }; } }

        // A RIFF WAVE file's length comes from its header: data size over bytes per second.
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            if (bytes == null) return null;
            float length = 0;
            if (bytes.Length >= 44 && System.Text.Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF")
            {
                int byteRate = BitConverter.ToInt32(bytes, 28);
                if (byteRate > 0) length = (bytes.Length - 44) / (float)byteRate;
            }
            return new AudioClip(Path.GetFileNameWithoutExtension(url), length);
        }
    }

    // This host has no Android activity: the bridge finds no instance.
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Call(string methodName, params object[] args) { Host.Print("android " + className + "." + methodName); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { Host.Print("android " + className + "." + methodName); return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
