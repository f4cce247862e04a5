// Stand-in for Google Mobile Ads (GoogleMobileAds.Api). No ad service is reached: each call that would reach it
// prints one line with its values, and it answers as a working service would: a requested ad loads and raises
// OnAdLoaded, a shown interstitial raises OnAdOpening and then OnAdClosed.
using System;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus { }

    public static class MobileAds
    {
        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            Console.WriteLine("Ads: initialize");
            initCompleteAction(new InitializationStatus());
        }
    }

    public class AdRequest
    {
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

    public class AdFailedToLoadEventArgs : EventArgs { }

    /// <summary>What a banner and an interstitial share: their unit id, events, loading and destroying.</summary>
    public abstract class Ad
    {
        private readonly string kind;
        protected readonly string adUnitId;
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected Ad(string kind, string adUnitId)
        {
            this.kind = kind;
            this.adUnitId = adUnitId;
        }

        protected void Say(string what) => Console.WriteLine($"Ads: {kind} {adUnitId} {what}");

        public void LoadAd(AdRequest request)
        {
            Say("load");
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Say("destroy");
            loaded = false;
        }

        protected void OpenAndClose()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner", adUnitId) { }

        public void Show() => Say("show");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) { }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Say("show");
            loaded = false;
            OpenAndClose();
        }
    }
}
