// Stand-in for the Google Mobile Ads SDK: banners, interstitials and the rewarded video. No ad
// network: a load completes on the next frame, and showing is only recorded.
using System;
using System.Collections.Generic;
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
        public double Amount;
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public bool isShown;
        static Dictionary<AdPosition, BannerView> placed = new Dictionary<AdPosition, BannerView>();
        static BannerView() { Engine.onReset += () => placed.Clear(); }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { placed[position] = this; }
        // Host: the newest banner at that position.
        public static BannerView At(AdPosition position) { return placed[position]; }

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
        bool loaded, showing;
        // The reward configured for the ad unit.
        public static Reward reward = new Reward { Amount = 50 };

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        static RewardBasedVideoAd() { Engine.onReset += () => Instance = new RewardBasedVideoAd(); }

        // One video at a time: a load asked for while one is showing is not taken, so the next
        // video is loaded once it has closed.
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (!showing) Engine.NextFrame(() => loaded = true);
        }
        public bool IsLoaded() { return loaded; }

        // The video plays out on the next frame: the reward, then the close.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            showing = true;
            Engine.NextFrame(() =>
            {
                OnAdRewarded?.Invoke(this, reward);
                showing = false;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
