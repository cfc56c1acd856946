// Stand-in for the ad network plug-in: videos play to their end, interstitials and banners print a line.
using System;

public static class LLAdsManager
{
    private static IronSourceModule modules;

    public static void Initialize(IronSourceModule enabledModules)
    {
        modules = enabledModules;
    }

    /// <summary>
    /// The callback is true when the video played to its end.
    /// </summary>
    public static void ShowRewardedVideo(string placement, Action<bool> onFinished)
    {
        bool isAvailable = (modules & IronSourceModule.RewardedVideo) != 0;
        if (isAvailable)
        {
            Console.WriteLine("ad: rewarded video finished");
        }
        onFinished(isAvailable);
    }

    /// <summary>
    /// The callback gets true when the interstitial opens and false when it closes.
    /// </summary>
    public static void ShowInterstitial(Action<bool> onShowChanged)
    {
        if ((modules & IronSourceModule.Interstitial) != 0)
        {
            Console.WriteLine("ad: interstitial shown");
            onShowChanged(true);
            onShowChanged(false);
        }
    }

    public static void ShowBanner()
    {
        if ((modules & IronSourceModule.Banner) != 0)
        {
            Console.WriteLine("ad: banner shown");
        }
    }

    public static void HideBanner()
    {
        if ((modules & IronSourceModule.Banner) != 0)
        {
            Console.WriteLine("ad: banner hidden");
        }
    }
}
