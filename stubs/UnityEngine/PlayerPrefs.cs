// Stands in for the Unity engine: PlayerPrefs, kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> data;
        private static string file;

        private static Dictionary<string, string> Data
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (data == null || f != file)
                {
                    file = f;
                    data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        private static string Get(string key, char type) { return Data.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null; }
        /// <summary>
        /// Each set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        private static void Set(string key, char type, string value) { Data[key] = type + value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void Save()
        {
            string json = JsonSerializer.Serialize(Data);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }
    }
}
