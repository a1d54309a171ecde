/*
 * Plays stage 0 from its first level in each of the three languages until the first collection
 * category is complete. After each clear it checks that the level's answers are saved as words and
 * that the collect icon animation ran. It then checks the reward popup and its 60 coins, and
 * compares the words the album lists for that category with its word list. Last, it checks that
 * the second category's cells start blank and that the progress count remains after leaving and
 * returning.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Word collection (job 10): solved words of a category are saved, completing it pays its reward,
/// the album lists the categories and their words.
/// </summary>
public class CollectTests {
    [Theory]
    [InlineData(SystemLanguage.English, null)]
    [InlineData(SystemLanguage.Korean, "Korean")]
    [InlineData(SystemLanguage.Japanese, "Japanese")]
    public void SolvingACategoryInPlaySavesItsWordsPaysTheRewardThenTheAlbumShowsIt(SystemLanguage language, string country) {
        Game.Start(language);
        if (country != null) Game.Do("tap " + country);
        Game.Do("tap Start");
        Game.Do("tap Level");
        Game.Do("tap Close");
        PlayerPrefsManager prefs = Singleton<PlayerPrefsManager>.Instance;
        Category first = Singleton<CollectingManager>.Instance.currCollectList[0], second = Singleton<CollectingManager>.Instance.currCollectList[1];
        int coins;
        // The loop has no bound of its own; only the break below ends it, once the saved first
        // category holds as many words as the category itself.
        for (int level = 0; ; level++) {
            if (level > 0) {
                Game.Do("wait 2");
                Game.Do("tap Next");
            }
            // This is read before each solve, so after the loop it holds the coins from before the
            // level that completed the category.
            coins = prefs.GetCoin();
            PlayTests.SolveLevel();
            Assert.All(Singleton<StageMapManager>.Instance.GetAnswer(0, level), w => Assert.True(prefs.IsAlreadyWord(w), w));
            Animator icon = Build.Get<Animator>(Object.FindObjectOfType<CollectEffect>(), "collectIconAni");
            Assert.Equal("CollectIcon", Build.Get<string>(icon, "clip"));
            if (prefs.GetCollecting()[0].elementList.Count == first.elementList.Count) break;
        }
        string screen = Game.Do("wait 1");
        Assert.Contains("Category \"" + first.name + "\"", screen);
        Assert.Contains("Cost \"60\"", screen);
        // Next stays hidden while the reward popup is up; only Close brings it back.
        Assert.DoesNotContain("[Next]", Game.Do("wait 2"));
        Assert.Equal(coins + 60, prefs.GetCoin());
        Assert.Contains("[Next]", Game.Do("tap Close"));

        Game.Do("tap Next");
        string done = "<color=#FFA912FF>" + first.elementList.Count + "/" + first.elementList.Count + "</color>";
        Assert.Contains("Count \"" + done + "\"", Game.Do("tap Collect"));
        Game.Do("tap SeeMore");
        // Both sides are sorted, so the album's words are compared regardless of display order.
        Assert.Equal(first.elementList.OrderBy(w => w), ExampleHost.Items().Where(i => i.name.StartsWith("CollectWord")).Select(i => i.go.GetComponent<Text>().text).OrderBy(w => w));
        Game.Do("tap Close#2");
        Assert.DoesNotContain("CollectWord", Game.Do("tap SeeMore#2"));
        // The second category is not finished, so its album shows one cell row per word, all with
        // empty text.
        AnswerCellRoot[] empty = Object.FindObjectOfType<CollectPopup>().GetComponentsInChildren<AnswerCellRoot>();
        Assert.Equal(second.elementList.Count, empty.Length);
        Assert.All(empty.SelectMany(r => r.cellList), c => Assert.Equal("", Build.Get<Text>(c, "textObj").text));
        Assert.DoesNotContain("[DetailDimming]", Game.Do("tap DetailDimming"));
        Assert.DoesNotContain("CollectPopupTitle", Game.Do("tap Close"));

        // Leaving twice and reopening Collect shows the same count, so the progress outlives the
        // screen.
        Game.Do("back");
        Game.Do("back");
        Assert.Contains("Count \"" + done + "\"", Game.Do("tap Collect"));
        Assert.Empty(Host.Errors);
    }
}
