using System.Collections.Generic;
using UnityEngine;

public class ADManager : Singleton<ADManager>
{
    AdVideoInfo adVideoCache = null;

    public List<AdTimeListener> adTimeButtonList { get; private set; }
    public bool isDebug = false;
    private RewardVideoType currRewardVideoType = RewardVideoType.NULL;
    private bool isBannerOn;
    string curSceneName;

    bool isRewardVideoPlaying;
    private bool isInit = false;
    private bool isLoadedBanner = false;
    private bool isRewarded;

    void Awake()
    {
        if (Singleton<ADManager>.Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {            
#if UNITY_ANDROID || UNITY_IOS
            InitIronSource();
            AddEventCalls();
#endif
            adTimeButtonList = new List<AdTimeListener>();
            adVideoCache = Singleton<PlayerPrefsManager>.Instance.GetAdVideoInfo();
            isRewardVideoPlaying = false;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void ResetAdTimeButtonList()
    {
        adTimeButtonList.Clear();
    }

    void InitIronSource()
    {
        Debug.Log("---INIT---");
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", 
            new string[] { 
                IronSourceAdUnits.REWARDED_VIDEO,
            IronSourceAdUnits.INTERSTITIAL ,IronSourceAdUnits.BANNER});

        if (isDebug)
        {
            IronSource.Agent.setAdaptersDebug(true);
            IronSource.Agent.validateIntegration();
            IronSource.Agent.setUserId("YOUR_TEST_USER_ID");
        }

        if (!Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd())
        {
            IronSource.Agent.loadInterstitial();
        }
        isInit = true;
    } 

    //배너 켜고 끄기
    public void ShowBanner(bool isShow)
    {
        if (!isInit)
            return;

        if (isShow)
        {
            if (Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd())
                return;

            if (isLoadedBanner)
            {
                IronSource.Agent.displayBanner();
            }
            else
            {
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            }
        }
        else
        {
            if (isLoadedBanner)
            {
                IronSource.Agent.hideBanner();
            }
        }
        isBannerOn = isShow;
    }


    void OnLoadedBannerEvent()
    {
        Debug.Log("[AD] BANNER LOADED!!!");
        isLoadedBanner = true;
        if(!isBannerOn)
            IronSource.Agent.hideBanner();
    }

    //배너 한번도 로드 안했으면 로드하고 바로 켜주기
    void DelayShowBanner()
    {
        if (isBannerOn)
            return;

        if (isLoadedBanner)
        {
            IronSource.Agent.displayBanner();
        }
        else
        {
            IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
        }
    }

    public string GetDiffResetTime()
    {
        System.TimeSpan diffTime = System.DateTime.Now - adVideoCache.resetTime;
        return (-(diffTime).Hours) + ":" + (-(diffTime).Minutes) + ":" + (-(diffTime).Seconds);
    }

    public bool CanShowAdVideo()
    {
        return adVideoCache.todayAdCount < GlobalValue.todayAdCount;
    }

    void Update()
    {
        if ((System.DateTime.Now - adVideoCache.resetTime).Seconds >= 1)
        {
            adVideoCache.resetTime =  System.DateTime.Now.AddHours(GlobalValue.adCoolTimeHour);
            adVideoCache.todayAdCount = 0;
            Singleton<PlayerPrefsManager>.Instance.SetAdVideoInfo(adVideoCache);

            for (int i = 0 ; i < adTimeButtonList.Count; i++)
            {
                adTimeButtonList[i].OnEnable(true);
            }
        }
    }

    //전면광고(레벨클리어) 나온 시간이 호출되면 나옴(
    public void ShowIntersitial()
    {
        if (Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd())
            return;

        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial("LevelClear");            
        }
        else
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    void InterstitialAdClosedEvent()
    {
        Debug.Log("[AD] INTER_AD_CLOSE");
        IronSource.Agent.loadInterstitial();
    }

    public void ShowRewardedVideo(RewardVideoType RT)
    {
        if (isRewardVideoPlaying)
            return;
        if (!IronSource.Agent.isRewardedVideoAvailable())
            return;

        currRewardVideoType = RT;
        isRewardVideoPlaying = true;
        isRewarded = false;

        switch (RT)
        {
            case RewardVideoType.GetCoin:
                IronSource.Agent.showRewardedVideo("GetCoinRewardVideo");
                
                break;
            case RewardVideoType.GetCoinX3:
                IronSource.Agent.showRewardedVideo("GetCoinRewardVideox3");
                break;
            default:
                IronSource.Agent.showRewardedVideo("GetCoinRewardVideo");
                break;
        }
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    void RewardedVideoAdClosedEvent()
    {
        isRewardVideoPlaying = false;
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        Debug.Log("[AD] Rewarded Video Reward!!!" + currRewardVideoType.ToString());
        isRewarded = true;
        if (currRewardVideoType == RewardVideoType.GetCoin)
        {
            if (adVideoCache.isFirstShowAd)
            {
                adVideoCache.isFirstShowAd = false;
                adVideoCache.resetTime = System.DateTime.Now.AddHours(GlobalValue.adCoolTimeHour);
                adVideoCache.todayAdCount = 1;
            }
            else
            {
                adVideoCache.todayAdCount += 1;
            }
            
            if (!CanShowAdVideo())
            {
                for (int i = 0; i < adTimeButtonList.Count; i++)
                {
                    adTimeButtonList[i].OnEnable(false);
                }
            }
            Singleton<PlayerPrefsManager>.Instance.SetAdVideoInfo(adVideoCache);
        }
        
        isRewardVideoPlaying = false;
        Singleton<PopupManager>.Instance.PopHidePopup();
        Singleton<CoinArea>.Instance.SetAsLastSibling(false);
        float soundDelay = (placement != null) ? 0f : 0.5f;
        switch (currRewardVideoType)
        {
            case RewardVideoType.GetCoin:
                //코인획득 60 
                Singleton<CoinArea>.Instance.AddCoinAndApply(GlobalValue.adCost, transform.position, true, soundDelay);
                break;
            case RewardVideoType.GetCoinX3:
                //코인 정답힌트 보상
                Singleton<CoinArea>.Instance.AddCoinAndApply(GlobalValue.adCost * GlobalValue.hintCostMultiple, transform.position, true, soundDelay);
                break;
            default:
                break;
        }
    }

    public void RemoveAds()
    {
        Singleton<PlayerPrefsManager>.Instance.SetIsRemovedAd(true);
        ShowBanner(false);
    }


    // IRON SRC AD EVENT
    void AddEventCalls()
    {
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;

        //Banner Ad
        IronSourceEvents.onBannerAdLoadedEvent += OnLoadedBannerEvent;
    }
}
