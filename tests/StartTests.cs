/*
 * Follows the first launch: an English device goes straight to the stage select with English
 * saved, and a later start on a Korean device keeps that country. A Korean device stops on the
 * splash country panel, and choosing Korean saves it, loads its two stages and shows the settings
 * tutorial.
 */
using UnityEngine;
using Xunit;

public class StartTests {
    [Fact]
    public void FirstStartOnEnglishDeviceSavesEnglishAndLaterStartsKeepIt() {
        string path = Game.Start();
        string screen = ExampleHost.Screen();
        Assert.Equal("SelectStage", Host.SceneName);
        Assert.Equal(CountryType.English, Singleton<PlayerPrefsManager>.Instance.GetCountryType());
        foreach (string item in new[] { "[Carousel]", "coinText \"200\"", "[Shop]", "[Start]", "[Next]", "[Help]", "stageNameText \"Stage 1\"" })
            Assert.Contains(item, screen);

        // Restarting on the same data with a Korean device must neither ask again nor change the
        // saved English.
        Game.Start(SystemLanguage.Korean, path);
        Assert.Equal("SelectStage", Host.SceneName);
        Assert.Equal(CountryType.English, Singleton<CountryManager>.Instance.currCountryType);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KoreanDeviceShowsCountryPanelAndGoesOnWithTheChoice() {
        Game.Start(SystemLanguage.Korean);
        Assert.Equal("Splash", Host.SceneName);
        Assert.Contains("titleText \"단어의 언어를 고르세요\"", ExampleHost.Screen());
        Assert.Contains("[Korean]", ExampleHost.Screen());

        string screen = Game.Do("tap Korean");
        Assert.Equal("SelectStage", Host.SceneName);
        Assert.Equal(CountryType.Korean, Singleton<PlayerPrefsManager>.Instance.GetCountryType());
        Assert.Equal(2, Singleton<StageMapManager>.Instance.stageList.Count);
        Assert.Contains("[SettingTuto]", screen);
        Assert.Empty(Host.Errors);
    }
}
