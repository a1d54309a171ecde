/*
 * Runs the game through a quit and a restart on the same data folder to check what it keeps. Each
 * test starts with Game.Start, which returns the data path, changes state through
 * PlayerPrefsManager or taps, quits, may damage one saved entry on disk, then starts again with
 * that path. The restarted singletons and screen text are compared with what was set, and
 * Host.Errors must stay empty. The last test follows the reminder notification through focus
 * changes and a quit.
 */
using System.IO;
using Assets.SimpleAndroidNotifications;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>Saved data across restarts (job 17) and the reminder notifications (job 18).</summary>
public class SaveTests {
    [Theory]
    [InlineData(RuntimePlatform.Android, new[] { "migrateDone", "userInfo.txt", "collection.txt", "adInfoName.txt" })]
    [InlineData(RuntimePlatform.IPhonePlayer, new[] { "userInfo.bin", "collecting.bin", "adInfo.bin" })]
    public void SavedDataSurvivesQuitAndRestart(RuntimePlatform platform, string[] files) {
        string path = Game.Start(SystemLanguage.Japanese, platform: platform);
        // Choosing English on the Japanese device makes English the saved country, which the
        // restart must keep although the device stays Japanese.
        Game.Do("tap English");
        PlayerPrefsManager prefs = Singleton<PlayerPrefsManager>.Instance;
        prefs.SetCoin(345);
        prefs.SetLastStageLevel(1, 1);
        prefs.SetHint(2, 1, 2);
        prefs.SetCollecting("CAT");
        AdVideoInfo ad = prefs.GetAdVideoInfo();
        ad.todayAdCount = 4;
        prefs.SetAdVideoInfo(ad);
        prefs.SetSoundSetting(false);
        Game.Do("quit");
        foreach (string file in files)
            Assert.True(File.Exists(Path.Combine(path, file)), file);
        // The iOS file list leaves out the migration flag, so this line also proves iOS writes
        // none.
        Assert.Equal(platform == RuntimePlatform.Android, File.Exists(Path.Combine(path, "migrateDone")));

        Game.Start(SystemLanguage.Japanese, path, platform);
        prefs = Singleton<PlayerPrefsManager>.Instance;
        string screen = ExampleHost.Screen();
        Assert.Equal(CountryType.English, Singleton<CountryManager>.Instance.currCountryType);
        // Saved stage index 1 is shown as stage 2; the name uses the device's Japanese text while
        // the saved country stays English.
        foreach (string item in new[] { "coinText \"345\"", "stageNameText \"ステージ 2\"", "[Sound] (off)" })
            Assert.Contains(item, screen);
        Assert.Equal(new[] { 0, 2 }, prefs.GetHint());
        Assert.True(prefs.IsAlreadyWord("CAT"));
        Assert.Equal(4, prefs.GetAdVideoInfo().todayAdCount);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("userInfo.txt?tag=Korean")]
    [InlineData("collection.txt?tag=Koreancategory")]
    [InlineData("migrateDone")]
    public void AnEntryThatFailsToLoadOrAMissingMigrationFlagKeepsTheOtherSavedData(string entry) {
        string path = Game.Start();
        PlayerPrefsManager prefs = Singleton<PlayerPrefsManager>.Instance;
        prefs.SetCoin(345);
        prefs.SetCollecting("CAT");
        Game.Do("quit");
        // Writing null over one tagged entry makes that entry fail to load; the coins and the
        // collected word must still come back with no logged error.
        if (entry == "migrateDone") File.Delete(Path.Combine(path, entry));
        else ES2.Save<object>(null, entry);

        Game.Start(dataPath: path);
        Assert.Contains("coinText \"345\"", ExampleHost.Screen());
        Assert.True(Singleton<PlayerPrefsManager>.Instance.IsAlreadyWord("CAT"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LosingFocusOrQuittingSchedulesTheReminderAndComingBackCancelsIt() {
        Game.Start();
        Game.Do("focus off");
        NotificationParams push = Assert.Single(NotificationManager.Scheduled);
        Assert.Equal(LanguageManager.Instance.GetTextValue("pushTitle"), push.Title);
        Assert.Equal(LanguageManager.Instance.GetTextValue("pushMessage"), push.Message);
        Game.Do("focus on");
        Assert.Empty(NotificationManager.Scheduled);
        Game.Do("focus off");
        Game.Do("quit");
        // A single entry here means the quit after focus off did not leave a second reminder
        // beside the first.
        Assert.Single(NotificationManager.Scheduled);
        Assert.Empty(Host.Errors);
    }
}
