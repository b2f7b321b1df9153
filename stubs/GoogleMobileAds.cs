// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service: nothing is fetched or shown.
// A load is answered one frame later, with an ad unless a test has set noFill; Show and Hide print.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public abstract class Ad
    {
        /// <summary>Set only by a test's own call: the service then has no ad to give.</summary>
        public static bool noFill;
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad;

        protected Ad(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) =>
            Host.Later(null, 0, false, () => (noFill ? OnAdFailedToLoad : OnAdLoaded)?.Invoke(this, EventArgs.Empty));

        public void Show() => Debug.Log("ad: " + GetType().Name + " " + adUnitId + " shown");
        public void Hide() => Debug.Log("ad: " + GetType().Name + " " + adUnitId + " hidden");
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
    }
}
