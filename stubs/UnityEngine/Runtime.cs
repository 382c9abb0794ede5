// Stand-in for the Unity engine's runtime services and assets: Debug, Resources (files under the
// output's Resources/), PlayerPrefs (kept in a file), Application, audio, textures, physics types,
// input events, and the Android bridge, which only prints. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Resources
    {
        /// <summary>The file under the output's Resources/ named path (any extension), or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            if (asset is AudioClip clip) clip.length = AudioClip.WavLength(File.ReadAllBytes(file));
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        private static string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
        private static Dictionary<string, string> values;

        /// <summary>The file the preferences are kept in; setting it reads that file.</summary>
        public static string FilePath { get => file; set { file = value; values = null; } }

        private static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
    }

    public class Sprite : Object { }
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AssetBundle : Object
    {
        internal byte[] bytes;
    }

    public enum AudioType { UNKNOWN, WAV, OGGVORBIS, MPEG }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        // Length in seconds from a canonical WAV header: data size over byte rate.
        internal static float WavLength(byte[] wav) =>
            wav.Length < 44 ? 0 : BitConverter.ToInt32(wav, 40) / (float)Math.Max(1, BitConverter.ToInt32(wav, 28));
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startedAt;
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        // Plays until the clip's length has passed, or on while looping; no clip plays nothing.
        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
        internal override void OnCloned() => playing = false;
    }

    public class Canvas : Behaviour { }
    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }

    /// <summary>The Android side is a device this machine lacks: each call is printed, and a typed call gives default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string path;

        public AndroidJavaObject(string className, params object[] args) => path = className;

        private void Print(string member, object[] args) =>
            Console.WriteLine("[Android] " + path + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")"));

        public void Call(string methodName, params object[] args) => Print(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            Print(fieldName, null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(path + "." + fieldName) : default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
