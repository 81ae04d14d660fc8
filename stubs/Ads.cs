// Stand-in for the Google Mobile Ads plugin: no ad service here. Ads print one line when they
// show or hide; a loaded interstitial or rewarded video shows once and must be loaded again, and
// a rewarded video, when shown, rewards and then closes.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { Show(); }
        public void Show() { Console.WriteLine("ad: banner shown"); }
        public void Hide() { Console.WriteLine("ad: banner hidden"); }
        public void Destroy() { Console.WriteLine("ad: banner destroyed"); }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: interstitial shown");
            // The close event fires at once after showing, where the plugin raises OnAdClosed only
            // when the user dismisses the ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Reward : EventArgs
    {
        /// <summary>
        /// The reward is fixed here, while in the plugin its type and amount come from the ad
        /// unit's settings.
        /// </summary>
        public string Type = "diamonds";
        public double Amount = 1;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
