using System;

/// <summary>
/// Rewarded videos, interstitials and the banner, shown through the ad network.
/// </summary>
public class AdvertisingManager : SingletonMonoBehaviour<AdvertisingManager>
{
    /// <summary>
    /// True when a rewarded video played to its end.
    /// </summary>
    public static event Action<bool> OnVideoAdFinish;

    /// <summary>
    /// True when an interstitial opens, false when it closes.
    /// </summary>
    public static event Action<bool> OnInterstitialShow;

    public bool IsBannerShowing { get; private set; }

    public bool IsInterstitialShowing { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        LLAdsManager.Initialize(IronSourceModule.RewardedVideo | IronSourceModule.Interstitial | IronSourceModule.Banner);
    }

    public void ShowVideo(Action<bool> onFinished, string placement = null)
    {
        LLAdsManager.ShowRewardedVideo(placement, (isFinished) =>
        {
            if (OnVideoAdFinish != null)
            {
                OnVideoAdFinish(isFinished);
            }
            onFinished(isFinished);
        });
    }

    public void ShowInterstitial()
    {
        LLAdsManager.ShowInterstitial((isShowing) =>
        {
            IsInterstitialShowing = isShowing;
            if (OnInterstitialShow != null)
            {
                OnInterstitialShow(isShowing);
            }
        });
    }

    public void ShowBanner()
    {
        IsBannerShowing = true;
        LLAdsManager.ShowBanner();
    }

    public void HideBanner()
    {
        IsBannerShowing = false;
        LLAdsManager.HideBanner();
    }
}
