// Stand-in for Unity's runtime services: Time, Debug, Application, Screen, Input, PlayerPrefs,
// Resources and the asset types (TextAsset, Sprite, textures, audio, animator, renderers), headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        internal static void Advance()
        {
            deltaTime = EngineLoop.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += EngineLoop.FrameTime;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = 0; time = 0; unscaledTime = 0; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Stand-in hook: where the log goes (the start prints it; tests read it).</summary>
        public static Action<LogType, string> Sink = (type, message) => Console.WriteLine(message);
        public static void Log(object message) => Sink(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Sink(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => Sink(LogType.Error, message?.ToString() ?? "Null");
        public static void LogException(Exception e) => Sink(LogType.Exception, e.ToString());
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32,
        Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        /// <summary>The folder of the saves: UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/TowerGame.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "TowerGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>English unless UNITY_SYSTEM_LANGUAGE names another SystemLanguage.</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        /// <summary>
        /// Always Android here. Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Starts at 40 here. Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; } = 40;
        internal static bool quitRequested;
        /// <summary>Stand-in hook: true once Application.Quit has run.</summary>
        public static bool HasQuit => quitRequested;
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            foreach (var mb in Engine.Behaviours.ToArray()) if (mb) Engine.Call(mb, "OnApplicationQuit", null);
        }
        /// <summary>
        /// Only logs the address here. Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        [Obsolete] public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        internal static void Reset() { quitRequested = false; targetFrameRate = 40; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 720 by 1280 here. Unity reports the real display.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static float dpi => 0f;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319, Mouse0 = 323, Mouse1 = 324
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>(), buttonsHeld = new HashSet<int>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always 0 here, so no touches are ever reported.
        /// </summary>
        public static int touchCount => 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// True only in the frame after PressKey, like GetKeyDown, because EndFrame clears the set.
        /// Unity's GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int b) => buttonsDown.Contains(b);
        public static bool GetMouseButtonUp(int b) => buttonsUp.Contains(b);
        public static bool GetMouseButton(int b) => buttonsHeld.Contains(b);
        /// <summary>Stand-in hook: a key pressed for the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>Stand-in hook: the finger goes down (true) or up (false) at the mouse position for the next frame.</summary>
        public static void SetMouseButton(int b, bool isDown)
        {
            if (isDown) { buttonsDown.Add(b); buttonsHeld.Add(b); }
            else { buttonsUp.Add(b); buttonsHeld.Remove(b); }
        }
        internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); }
        internal static void Reset() { EndFrame(); buttonsHeld.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>PlayerPrefs kept in a file, PlayerPrefs.txt, under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) d[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                }
            return d;
        }
        static void Write(string key, string value)
        {
            var d = Read();
            d[key] = value;
            File.WriteAllLines(FilePath, d.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
        public static void SetString(string key, string value) => Write(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => Read().TryGetValue(key, out var v) ? v : def;
        /// <summary>
        /// Does nothing here, because every SetString already rewrites the file. In Unity, Save
        /// writes changed preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>Assets/Resources: Resources/&lt;name&gt;.xml or .txt beside the program as TextAsset; art as blank placeholders.</summary>
    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Object Load(string name)
        {
            foreach (var ext in new[] { ".xml", ".txt", ".bytes" })
            {
                string file = Path.Combine(Root, name + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(name) };
            }
            return null;
        }
        public static T Load<T>(string name) where T : Object
        {
            // Any sprite name gives a new blank sprite here. Unity returns null for a missing
            // asset, and LoadAll here likewise always gives 32 sprites.
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = name };
            return Load(name) as T;
        }
        public static T[] LoadAll<T>(string name) where T : Object
        {
            if (typeof(T) == typeof(Sprite)) return Enumerable.Range(0, 32).Select(i => (T)(Object)new Sprite { name = name + "_" + i }).ToArray();
            var one = Load<T>(name);
            return one == null ? new T[0] : new[] { one };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { bytes = new byte[0]; }
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public void Release() { }
    }
    /// <summary>Art is a blank placeholder: a sprite has its name and nothing to draw.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D(1, 1);
        public Rect rect => new Rect(0, 0, 1, 1);
        /// <summary>
        /// Ignores its arguments here. The sprite gets its own 1 by 1 texture and a fixed rect, not
        /// the ones passed.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material materialField;
        public bool enabled { get; set; } = true;
        public Material material { get => materialField ??= new Material(); set => materialField = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    /// <summary>
    /// Every clip lasts 1 second here, whatever it holds.
    /// </summary>
    public class AudioClip : Object { public float length => 1f; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause here. Unity sets it false when the clip plays to its
        /// end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }

    /// <summary>The animator holds its parameters; there are no clips to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class SpringJoint : Component { public float spring { get; set; } }

    public class AsyncOperation : YieldInstruction
    {
        internal Action complete;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
