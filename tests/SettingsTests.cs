/*
 * Covers the sound toggle, the help pages, the country change with each country's own progress,
 * the tutorial popups and the back key. Page reads the shown tutorial page from the highlighted
 * dot and checks that only that page's animator runs. Enter saves a stage-0 level, restarts on the
 * same data and opens that level. Tests chain taps through Game.Do, which returns the screen text,
 * and end by requiring no logged errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings, language change, tutorials and the back key (jobs 14 to 16).</summary>
public class SettingsTests {
    static PlayerPrefsManager Prefs => Singleton<PlayerPrefsManager>.Instance;

    /// <summary>The tutorial page shown: the highlighted dot, which must be the one animated page.</summary>
    static int Page() {
        SnapScrollView snap = Object.FindObjectOfType<SnapScrollView>();
        Image[] dots = Build.Get<Image[]>(snap, "dots");
        Animator[] anis = Build.Get<Animator[]>(Object.FindObjectOfType<TutorialPopup>(), "anis");
        // A missing highlight gives -1, which then fails the next check because no page index is
        // -1.
        int page = System.Array.FindIndex(dots, d => d.color.Equals(snap.highlightDotColor));
        // Only the first three animators are compared, one per tutorial page.
        Assert.Equal(new[] { page }, Enumerable.Range(0, 3).Where(i => anis[i].enabled));
        Assert.Single(dots, d => d.color.Equals(snap.highlightDotColor));
        return page;
    }

    [Fact]
    public void SoundHelpPagesAndCountryChangeWithEachCountrysProgress() {
        string data = Game.Start();
        Prefs.SetLastStageLevel(1, 1);
        Prefs.SetCoin(500);
        Game.Start(dataPath: data);
        AudioSource bgm = Build.Get<AudioSource>(Singleton<SoundManager>.Instance, "bgmSource");
        Assert.True(bgm.isPlaying);
        Game.Do("tap Sound");
        Assert.False(bgm.isPlaying || Prefs.GetSoundSetting());
        Game.Do("tap Sound");
        Assert.True(bgm.isPlaying && Prefs.GetSoundSetting());

        Game.Do("tap Help");
        Assert.Equal(0, Page());
        Game.Do("swipe Pages -400");
        Assert.Equal(1, Page());
        // One swipe leaves the content one page to the left at -720, compared to one decimal
        // place.
        Assert.Equal(-720, Object.FindObjectOfType<SnapScrollView>().GetComponent<ScrollRect>().content.anchoredPosition.x, 1);
        Game.Do("swipe Pages 400");
        Assert.Equal(0, Page());
        Game.Do("tap Close");
        // Opening the popup at page 2 directly must start on that page rather than the first.
        Singleton<PopupManager>.Instance.ShowTutorialPopup(2);
        Assert.Equal(2, Page());
        Game.Do("tap Close");

        Game.Do("tap Credit");
        Assert.Contains("[English]", Game.Do("tap English"));
        // Switching country loads that country's own progress: Japanese has none yet, so it shows
        // stage 1 and the starting 200 coins, with two stages in its map.
        string screen = Game.Do("tap Japanese");
        Assert.Equal(CountryType.Japanese, Prefs.GetCountryType());
        Assert.Contains("stageNameText \"Stage 1\"", screen);
        Assert.Contains("coinText \"200\"", screen);
        Assert.Equal(2, Singleton<StageMapManager>.Instance.stageList.Count);
        Game.Do("tap Credit");
        // Switching back restores English's saved stage 2, its 500 coins and its five stages.
        screen = Game.Do("tap English");
        Assert.Contains("stageNameText \"Stage 2\"", screen);
        Assert.Contains("coinText \"500\"", screen);
        Assert.Equal(5, Singleton<StageMapManager>.Instance.stageList.Count);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A restart after the game saved the given progress, then that level's button.</summary>
    static string Enter(string data, int level) {
        Prefs.SetLastStageLevel(0, level);
        // Uses the device language from Application.systemLanguage rather than a fixed one.
        Game.Start(Application.systemLanguage, data);
        Game.Do("tap Start");
        // Level 0's button is plain Level; any other level n is Level#(n+1), so level 15 taps
        // Level#16.
        return Game.Do("tap Level" + (level == 0 ? "" : "#" + (level + 1)));
    }

    [Fact]
    public void TutorialsShowOnceAtTheirLevelsAndKoreanNoticeOnLevelSeven() {
        string data = Game.Start();
        Assert.Contains("TutorialPopupTitle", Enter(data, 0));
        Assert.Equal(0, Page());
        Game.Do("tap Close");
        // Back leaves the level, and entering it again must not show the tutorial a second time.
        Game.Do("back");
        Assert.DoesNotContain("TutorialPopupTitle", Game.Do("tap Level"));
        foreach (int level in new[] { 15, 18 }) {
            Assert.Contains("TutorialPopupTitle", Enter(data, level));
            // Level 15 opens the tutorial at page 1 and level 18 at page 2.
            Assert.Equal(level == 15 ? 1 : 2, Page());
            Game.Do("tap Close");
            Game.Do("back");
            Assert.DoesNotContain("TutorialPopupTitle", Game.Do("tap Level#" + (level + 1)));
        }

        data = Game.Start(SystemLanguage.Korean);
        Assert.Contains("[SettingTuto]", Game.Do("tap Korean"));
        // Level index 6 is the seventh level, where a Korean game shows its notice popup alone on
        // the stack.
        Assert.Contains("안내:", Enter(data, 6));
        Assert.Equal(PopupType.KoreanTuto, Singleton<PopupManager>.Instance.popupStack.Single());
        Game.Do("tap Ok");
        Game.Do("back");
        Game.Do("tap Level#7");
        Assert.Empty(Singleton<PopupManager>.Instance.popupStack);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackClosesTopPopupThenLeavesEachSceneAndQuitsOnSelectStage() {
        Game.Start();
        Game.Do("tap Start");
        Game.Do("tap Level");
        Assert.Contains("TutorialPopupTitle", ExampleHost.Screen());
        // Back closes the tutorial but keeps the level open; the following backs step out one
        // scene at a time.
        Assert.DoesNotContain("TutorialPopupTitle", Game.Do("back"));
        Assert.Equal("InGame", Host.SceneName);
        Game.Do("back");
        Assert.Equal("SelectLevel", Host.SceneName);
        Game.Do("back");
        Assert.Equal("SelectStage", Host.SceneName);
        Game.Do("tap Shop");
        Assert.DoesNotContain("ShopPopupTitle", Game.Do("back"));
        Assert.Equal("SelectStage", Host.SceneName);
        Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
        Game.Do("back");
        Assert.True(Host.HasQuit);
        // Only the quit by back from the stage select schedules the reminder.
        Assert.NotEmpty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
        Assert.Empty(Host.Errors);
    }
}
