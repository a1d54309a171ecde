using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, as a fresh app start on its own data folder.
/// </summary>
public static class Game {
    public static string Start(SystemLanguage language = SystemLanguage.English, string dataPath = null, RuntimePlatform platform = RuntimePlatform.Android) {
        dataPath ??= Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));
        ExampleHost.Boot(dataPath, language, platform);
        return dataPath;
    }

    public static string Do(string command) {
        return ExampleHost.Do(command);
    }
}
