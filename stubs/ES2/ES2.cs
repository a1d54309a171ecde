// Stands in for Easy Save 2 (ES2): "file?tag=t" entries kept in BinaryFormatter files under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class ES2
{
    /// <summary>
    /// Everything after ?tag= becomes the tag here, while Easy Save 2 also parses further settings,
    /// such as encryption, from the identifier.
    /// </summary>
    static string FilePath(string identifier, out string tag)
    {
        int q = identifier.IndexOf("?tag=");
        tag = q < 0 ? "" : identifier.Substring(q + 5);
        return Path.Combine(Application.persistentDataPath, q < 0 ? identifier : identifier.Substring(0, q));
    }

    static Dictionary<string, object> Read(string path)
    {
        if (!File.Exists(path))
            return new Dictionary<string, object>();
        using (var fs = File.OpenRead(path))
            return (Dictionary<string, object>)new BinaryFormatter().Deserialize(fs);
    }

    public static bool Exists(string identifier)
    {
        string tag;
        string path = FilePath(identifier, out tag);
        return File.Exists(path) && (tag == "" || Read(path).ContainsKey(tag));
    }

    public static void Save<T>(T data, string identifier)
    {
        string tag;
        string path = FilePath(identifier, out tag);
        var entries = Read(path);
        entries[tag] = data;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var fs = File.Create(path))
            new BinaryFormatter().Serialize(fs, entries);
    }

    public static T Load<T>(string identifier)
    {
        string tag;
        object value;
        return Read(FilePath(identifier, out tag)).TryGetValue(tag, out value) ? (T)value : default(T);
    }

    public static List<T> LoadList<T>(string identifier)
    {
        return Load<List<T>>(identifier);
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
    {
        return Load<Dictionary<TKey, TValue>>(identifier);
    }
}
