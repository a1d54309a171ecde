/*
 * Drives the shop, ad rewards, store purchases, ad placements and the review alert. It checks
 * coins through PlayerPrefsManager and what the ad, store, alert and URL calls print. Printed
 * sends Console to a buffer while commands run, so a test can look for those printed lines. Coin
 * results follow from a starting 200 coins and 60 per watched ad, and purchases pay only after
 * ApproveNextPurchase names their product.
 */
using System;
using System.IO;
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop, the ad offers and purchases, the interstitial, the banner and the review prompt
/// (jobs 11 to 13).
/// </summary>
public class ShopTests {
    /// <summary>What the ad, store, alert and URL stand-ins printed while the commands ran.</summary>
    static string Printed(params string[] commands) {
        return Printed(() => { foreach (string c in commands) Game.Do(c); });
    }

    static string Printed(Action run) {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        // The finally puts the real console back even when a command throws, so later output is
        // not lost into this buffer.
        try { run(); } finally { Console.SetOut(console); }
        return printed.ToString();
    }

    static int Coins() {
        return Singleton<PlayerPrefsManager>.Instance.GetCoin();
    }

    static Text WatchCell() {
        return ExampleHost.Find("Buy").transform.FindChild("Title").GetComponent<Text>();
    }

    [Fact]
    public void ShopWatchAdPaysSixtyAndUnapprovedPurchasesChangeNothing() {
        Game.Start();
        // One watched ad from the shop lifts the starting 200 coins to 260.
        Assert.Contains("[Ad] rewarded video", Printed("tap Shop", "tap Buy"));
        Assert.Equal(260, Coins());
        Game.Do("tap Shop");
        Assert.Contains("RemoveAdsPopupTitle \"Remove Ads\"", Game.Do("tap Buy#2"));
        // Without an approval both purchases report not paid and leave coins and the ad setting
        // unchanged.
        string printed = Printed("tap BuyNoAds", "tap Buy#3");
        Assert.Contains("[Store] purchase wt_noads: not paid", printed);
        Assert.Contains("[Store] purchase wt_coin1: not paid", printed);
        Assert.Equal(260, Coins());
        Assert.False(Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TenAdsADayThenTheButtonGreysWithACountdownUntilTheResetTime() {
        Game.Start();
        for (int i = 0; i < 10; i++) {
            Game.Do("tap Shop");
            Game.Do("tap Buy");
        }
        Game.Do("tap Shop");
        // Ten ads at 60 each give 200 + 600 = 800; the next shop visit shows an
        // hours:minutes:seconds countdown on a grey button, and tapping it pays nothing.
        Assert.Matches(@"^\d+:\d+:\d+$", WatchCell().text);
        Assert.Equal(GameColor.hexToColor("#bab6b1"), ExampleHost.Find("Buy").GetComponent<Image>().color);
        Game.Do("tap Buy");
        Assert.Equal(800, Coins());

        AdVideoInfo info = Singleton<PlayerPrefsManager>.Instance.GetAdVideoInfo();
        // Putting the reset time two seconds in the past lets a short wait restore the Watch
        // label, and one more ad brings 860.
        info.resetTime = DateTime.Now.AddSeconds(-2);
        Singleton<PlayerPrefsManager>.Instance.SetAdVideoInfo(info);
        Game.Do("wait 0.1");
        Assert.Equal("Watch", WatchCell().text);
        Game.Do("tap Buy");
        Assert.Equal(860, Coins());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ApprovedPurchasesPayTheirPackOrRemoveAdsForGood() {
        Game.Start();
        Game.Do("tap Shop");
        int[] packs = { 650, 1800, 4000, 10000, 20000 };
        for (int i = 0; i < packs.Length; i++) {
            int before = Coins();
            StoreStandIn.ApproveNextPurchase("wt_coin" + (i + 1));
            // Buttons Buy#3 to Buy#7 sell wt_coin1 to wt_coin5, so index i taps Buy#(i+3); for i =
            // 0 it approves wt_coin1 and expects 650 more coins.
            Game.Do("tap Buy#" + (i + 3));
            Assert.Equal(before + packs[i], Coins());
        }
        StoreStandIn.ApproveNextPurchase("wt_noads");
        Game.Do("tap Buy#2");
        Game.Do("tap BuyNoAds");
        Assert.True(Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd());

        Game.Do("tap Close");
        string printed = Printed(() => {
            Game.Do("tap Start");
            // With ads removed, neither entering a level nor a direct interstitial call prints any
            // ad line.
            Singleton<ADManager>.Instance.ShowIntersitial();
        });
        Assert.DoesNotContain("[Ad]", printed);
        Assert.DoesNotContain("Remove Ads", Game.Do("tap Shop"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RestoreAsksTheAppleStoreOnIosOnly() {
        Game.Start(platform: RuntimePlatform.IPhonePlayer);
        Game.Do("tap Shop");
        Assert.Contains("[Store] restore", Printed("tap Restore"));

        Game.Start();
        // On the default platform the shop has no Restore button, and calling the handler directly
        // still asks the store nothing.
        Assert.DoesNotContain("[Restore]", Game.Do("tap Shop"));
        Assert.DoesNotContain("[Store]", Printed(() => UnityEngine.Object.FindObjectOfType<ShopPopup>().OnPressedRestore()));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WatchAdPopupInGameAndCoinAdPopupOnSecondVisitThenAfterItsDelay() {
        Game.Start();
        Assert.DoesNotContain("CoinAdPopupTitle", Game.Do("tap Start"));
        Game.Do("tap Back");
        // The coin ad popup stays away on the first visit and shows on the second.
        Assert.Contains("CoinAdPopupTitle", Game.Do("tap Start"));
        Game.Do("tap Watch");
        // This popup pays two ads' worth, 120, so coins go from 200 to 320.
        Assert.Equal(200 + 60 * 2, Coins());
        Game.Do("tap Back");
        Assert.DoesNotContain("CoinAdPopupTitle", Game.Do("tap Start"));
        // Moving the last coin ad time back past the delay by one second brings the popup back on
        // the next visit.
        Singleton<PlayerPrefsManager>.Instance.SetCoinAdDateTime(DateTime.Now.AddSeconds(-GlobalValue.coinAdPopupDelaySec - 1));
        Game.Do("tap Back");
        Assert.Contains("CoinAdPopupTitle", Game.Do("tap Start"));
        Game.Do("tap No");

        Game.Do("tap Level");
        Assert.Contains("showAdDesc \"Watch a video and get 60 coins!\"", Game.Do("tap WatchAd"));
        Game.Do("tap Watch");
        // The in-game watch ad pays the plain 60: 320 + 60 = 380.
        Assert.Equal(380, Coins());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BannerOnLevelSelectInterstitialOnItsLevelsAndReviewAtItsProgressPoint() {
        Game.Start();
        Assert.Contains("[Ad] banner shown", Printed("tap Start"));
        Assert.Contains("[Ad] banner hidden", Printed("tap Back"));

        PlayTests.Enter(0, 14);
        PlayTests.SolveLevel();
        Game.Do("wait 2");
        // Finishing level index 14 shows no interstitial on Next, but finishing the level after it
        // does, with no review alert.
        Assert.DoesNotContain("[Ad] interstitial", Printed("tap Next"));
        PlayTests.SolveLevel();
        Game.Do("wait 2");
        string printed = Printed("tap Next");
        Assert.Contains("[Ad] interstitial shown", printed);
        Assert.DoesNotContain("[Alert]", printed);

        PlayTests.Enter(3, 1);
        PlayTests.SolveLevel();
        Game.Do("wait 3");
        Game.Do("tap Skip");
        // Finishing stage index 3, level index 1 brings up the review alert; Rate and Feedback
        // each open a link, and the alert is shown again before each next answer.
        Assert.Contains("[Alert] Enjoying the game?", Printed("tap Next"));
        Assert.Contains("[URL] https://play.google.com/store/apps/", Printed("alert Rate"));
        Singleton<NativeReviewManager>.Instance.ShowNativeReview();
        Assert.Contains("[URL] mailto:support@example.com", Printed("alert Feedback"));
        Singleton<NativeReviewManager>.Instance.ShowNativeReview();
        // Later opens nothing and leaves no alert open.
        Assert.DoesNotContain("[URL]", Printed("alert Later"));
        Assert.Empty(Alert.Open);
        Assert.Empty(Host.Errors);
    }
}
