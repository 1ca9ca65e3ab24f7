// Stand-in for the Google Mobile Ads SDK: banners, interstitials and the rewarded video. No ad
// network: a load completes on the next frame, and showing is only recorded.
using System;
using UnityEngine;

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
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public AdPosition position;
        public bool isShown;
        public static BannerView last;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
            last = this;
        }

        // A loaded banner shows itself, as the SDK's does.
        public void LoadAd(AdRequest request)
        {
            Engine.NextFrame(() => { isShown = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }
        public void Show() { isShown = true; }
        public void Hide() { isShown = false; }
    }

    public class InterstitialAd
    {
        bool loaded;
        public static int shown;
        static InterstitialAd() { Engine.onReset += () => shown = 0; }

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Engine.NextFrame(() => loaded = true); }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            shown++;
        }
    }

    public class RewardBasedVideoAd
    {
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;
        // The reward configured for the ad unit.
        public static Reward reward = new Reward { Type = "coins", Amount = 50 };

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        static RewardBasedVideoAd() { Engine.onReset += () => Instance = new RewardBasedVideoAd(); }

        public void LoadAd(AdRequest request, string adUnitId) { Engine.NextFrame(() => loaded = true); }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, reward);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
