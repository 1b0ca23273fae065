// Stand-in for the Google Mobile Ads SDK, which needs a device and its network: a request loads its ad
// on the next frame, a loaded ad shows, and every event comes on a later frame, never inside the call
// that caused it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        /// <summary>A test may set it false: requests then fail to load.</summary>
        public static bool fill = true;

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    /// <summary>What the banner, the interstitial and the rewarded video share.</summary>
    public class Ad
    {
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            Engine.Later(() =>
            {
                if (destroyed)
                    return;
                loaded = AdRequest.fill;
                if (loaded)
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                else
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Debug.Log(GetType().Name + " shows");
            loaded = false;
            Engine.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Watched();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void Watched() { }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => LoadAd(request);

        protected override void Watched() => OnAdRewarded?.Invoke(this, new Reward());
    }
}
