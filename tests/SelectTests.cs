/*
 * Checks the stage carousel and the level tower on the select screens. StartAt saves a progress
 * and restarts so the screens read it at load. Info, StartEnabled and Circle read the shown name
 * and progress, the start button's state and one carousel circle's child. The tests drive them
 * with taps and swipes.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectTests {
    /// <summary>A fresh start, then a restart after the game saved the given progress.</summary>
    static void StartAt(int stage, int level) {
        string path = Game.Start();
        Singleton<PlayerPrefsManager>.Instance.SetLastStageLevel(stage, level);
        Game.Start(dataPath: path);
    }

    static string Info() {
        // The progress text carries rich-text tags, so anything between angle brackets is dropped
        // before comparing.
        return ExampleHost.Text("stageNameText") + " " + Regex.Replace(ExampleHost.Text("stageProgressText"), "<[^>]+>", "");
    }

    static bool StartEnabled() {
        // The enabled state of the start button's animator is read as whether Start is live.
        return Build.Get<Animator>(Object.FindObjectOfType<StageScrollView>(), "startBtnAni").enabled;
    }

    static GameObject Circle(int idx, string child) {
        return ExampleHost.Find("Carousel").GetComponent<ScrollRect>().content.Cast<Transform>().ElementAt(idx).FindChild(child).gameObject;
    }

    [Fact]
    public void CarouselMovesAndShowsProgressLocksAndComingSoon() {
        StartAt(1, 1);
        // Saved stage index 1, level index 1 shows stage 2 at 1/2, and the earlier stage full at
        // 19/19.
        Assert.Equal("Stage 2 1/2", Info());
        Game.Do("tap Prev");
        Assert.Equal("Stage 1 19/19", Info());
        Assert.True(StartEnabled());
        Game.Do("swipe Carousel -400");
        Game.Do("tap Next");
        Assert.Equal("Stage 3 0/2", Info());
        Assert.True(Circle(2, "Lock").activeSelf);
        Assert.False(Circle(1, "Lock").activeSelf);
        Assert.False(StartEnabled());
        // English has five stages, so the sixth circle at index 5 is the coming-soon slot, and
        // Start stays off there.
        Game.Do("swipe Carousel -1100");
        Assert.Equal("Stage 6", ExampleHost.Text("stageNameText"));
        Assert.True(Circle(5, "CommingSoon").activeSelf);
        Assert.False(StartEnabled());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StartOrTapEntersReachedStagesOnly() {
        StartAt(1, 0);
        Game.Do("tap Next");
        Game.Do("tap Start");
        Game.Do("tap Carousel");
        Assert.Equal("SelectStage", Host.SceneName);
        // Three more Next taps from the locked stage 3 reach the coming-soon slot, where Start
        // still does nothing; four Prev taps then land on the reached stage 2.
        for (int i = 0; i < 3; i++) Game.Do("tap Next");
        Game.Do("tap Start");
        Assert.Equal("SelectStage", Host.SceneName);
        for (int i = 0; i < 4; i++) Game.Do("tap Prev");
        Game.Do("tap Carousel");
        Assert.Equal("SelectLevel", Host.SceneName);
        Assert.Equal(1, GlobalValue.currStageIdx);
        Game.Do("tap Back");
        Game.Do("tap Prev");
        Game.Do("tap Start");
        Assert.Equal("SelectLevel", Host.SceneName);
        Assert.Equal(0, GlobalValue.currStageIdx);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelTowerShowsClearedCurrentAndLockedLevels() {
        StartAt(0, 2);
        string screen = Game.Do("tap Start");
        Assert.Contains("[Level]\n", screen);
        // Buttons are named Level, Level#2, Level#3 and so on, so Level#3 is level index 2, the
        // saved current one, and Level#4 is the first locked level.
        Assert.Contains("[Level#3]\n", screen);
        Assert.Contains("[Level#4] (disabled)", screen);
        Assert.False(ExampleHost.Find("Level").transform.FindChild("StartIcon").gameObject.activeSelf);
        Assert.True(ExampleHost.Find("Level#3").transform.FindChild("StartIcon").gameObject.activeSelf);
        Game.Do("tap Level#4");
        Assert.Equal("SelectLevel", Host.SceneName);
        Assert.Empty(Host.Errors);
        // Level#2 is level index 1, as currLevelIdx shows.
        Game.Do("tap Level#2");
        Assert.Equal("InGame", Host.SceneName);
        Assert.Equal(1, GlobalValue.currLevelIdx);
    }
}
