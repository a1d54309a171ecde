// Stands in for the Unity engine: Time, Debug, Random, Resources, Camera, particles, assets, WWW and attributes.
using System;
using System.IO;
using System.Net;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger = new Logger();

        private static void Write(string kind, object message)
        {
            if (Host.ShowLog && logger.logEnabled) Console.WriteLine(kind + message);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed gives every run the same sequence, unlike Unity, which seeds its
        /// generator differently at each start.
        /// </summary>
        private static System.Random rng = new System.Random(12345);
        public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            return o as T ?? (o as GameObject)?.GetComponent<T>();
        }

        public static void UnloadUnusedAssets() {}

        /// <summary>
        /// Only text files under Resources beside the binaries load here, as TextAssets cached by
        /// path; Unity loads any asset type built into Resources.
        /// </summary>
        public static Object Load(string path)
        {
            if (Host.resources.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return Host.resources[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>
        /// Returns the first active camera found, with no check of the MainCamera tag that Unity
        /// requires.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        /// <summary>
        /// Screen x and y are taken as world coordinates with a forward ray, with none of the
        /// projection Unity applies.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward); }
        public void Render() {}
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) {}
        public void Release() {}
    }

    public class ParticleSystem : Component
    {
        private MinMaxGradient color = new MinMaxGradient(Color.white, Color.white);
        private bool emit = true;

        public MainModule main { get { return new MainModule { ps = this }; } }
        public EmissionModule emission { get { return new EmissionModule { ps = this }; } }
        public void Play() {}
        public void Stop() {}
        public void Clear() {}

        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient startColor { get { return ps.color; } set { ps.color = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get { return ps.emit; } set { ps.emit = value; } }
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect { width = width, height = height }; }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Material : Object
    {
        private System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
        public void SetColor(string name, Color color) { colors[name] = color; }
    }

    [Serializable]
    public class AnimationCurve {}

    public static class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) {}
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {}

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
