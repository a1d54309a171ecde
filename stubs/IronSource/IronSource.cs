// Stands in for the IronSource ads SDK: ads are printed as shown, a banner loads after 0.2 s, video events are raised at once.
using System;
using DG.Tweening;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedVideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public enum IronSourceBannerPosition { BOTTOM }

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public class IronSourcePlacement
{
    public readonly string placementName;

    public IronSourcePlacement(string placementName)
    {
        this.placementName = placementName;
    }
}

public static class IronSourceEvents
{
    public static Action onInterstitialAdClosedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action onBannerAdLoadedEvent;
}

public class IronSource
{
    public static IronSource Agent = new IronSource();
    bool interstitialReady;

    public void init(string appKey, string[] adUnits) { }
    public void setAdaptersDebug(bool enabled) { }
    public void validateIntegration() { Console.WriteLine("[Ad] integration valid"); }
    public void setUserId(string userId) { }

    public void loadInterstitial()
    {
        interstitialReady = true;
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial(string placementName)
    {
        interstitialReady = false;
        Console.WriteLine("[Ad] interstitial shown");
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        DOVirtual.Float(0f, 1f, 0.2f, v => { }).OnComplete(() =>
        {
            displayBanner();
            IronSourceEvents.onBannerAdLoadedEvent?.Invoke();
        });
    }

    public void displayBanner()
    {
        Console.WriteLine("[Ad] banner shown");
    }

    public void hideBanner()
    {
        Console.WriteLine("[Ad] banner hidden");
    }

    /// <summary>
    /// Always true here; the IronSource SDK reports whether a rewarded video is loaded.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    /// <summary>
    /// The reward and close events fire at once here; the SDK raises them only after the video has
    /// played.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        Console.WriteLine("[Ad] rewarded video " + placementName);
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement(placementName));
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }
}
