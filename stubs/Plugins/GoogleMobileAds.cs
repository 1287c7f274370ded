// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): every ad loads, a shown interstitial closes.
// As in the plug-in, the events come in a later frame's Update, not inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        internal List<string> testDevices;

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest { testDevices = new List<string>(testDevices) }; }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; this.position = position; }
        /// <summary>
        /// Only logs; no banner is requested or drawn, unlike the plug-in.
        /// </summary>
        public void LoadAd(AdRequest request) { Debug.Log("AdMob: banner " + adUnitId + " loaded (test devices: " + string.Join(", ", request.testDevices) + ")"); }
        public void Show() { Debug.Log("AdMob: banner shown at " + position); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Never raised here, so no load ever fails. The plug-in raises it when no ad can be
        /// loaded.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                loaded = true;
                Debug.Log("AdMob: interstitial " + adUnitId + " loaded (test devices: " + string.Join(", ", request.testDevices) + ")");
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: interstitial " + adUnitId + " shown");
            // The ad closes on the next Update with nothing on screen. The plug-in shows it
            // full-screen and raises OnAdClosed only when the player dismisses it.
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                Debug.Log("AdMob: interstitial " + adUnitId + " closed");
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }

    class MobileAdsEventExecutor : MonoBehaviour
    {
        static MobileAdsEventExecutor instance;
        readonly List<Action> queue = new List<Action>();

        public static void ExecuteInUpdate(Action action)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("MobileAdsMainThreadExecuter");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MobileAdsEventExecutor>();
            }
            instance.queue.Add(action);
        }

        void Update()
        {
            List<Action> now = new List<Action>(queue);
            queue.Clear();
            foreach (Action action in now) action();
        }
    }
}
