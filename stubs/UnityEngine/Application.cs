// Stands in for the Unity engine: Application, Screen, RuntimePlatform and SystemLanguage.
namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Arabic, ChineseSimplified, ChineseTraditional, English, French, German, Indonesian, Japanese,
        Korean, Portuguese, Russian, Spanish, Thai, Turkish, Vietnamese
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static SystemLanguage systemLanguage { get { return Host.Language; } }
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This stub only prints the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { System.Console.WriteLine("[URL] " + url); }

        public static void Quit()
        {
            if (Host.HasQuit) return;
            Host.SendAll("OnApplicationQuit", null);
            Host.HasQuit = true;
        }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static bool fullScreen { get; set; }
    }
}
