/*
 * Starts AdMob in Start: an interstitial and a bottom smart banner are created and loaded with one
 * request that marks the simulator and a test device, and the banner is shown at once. ShowFrontAD
 * shows the interstitial only when it is loaded and records in bShow whether it did. A closed
 * interstitial is reloaded by its close handler, and OffFrontAD issues the same load on demand.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// Owns the bottom banner and the interstitial; each interstitial close lowers UICount and clears
/// the back-key ad flag, and a load failure clears the flag only, since no ad was up.
/// </summary>
public class AdMob : Manager<AdMob>
{
    private BannerView bannerView;
    private InterstitialAd interstitial;

    public bool bShow;

    public void EventAdClose(object sender, EventArgs args)
    {

        print("event ad close!");

        // Loading again right after close means the next ShowFrontAD can find an ad ready without
        // another call.
        AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
        interstitial.LoadAd(request);

        Manager<MenuInfo>.GetInstance().UICount--;
        Manager<BackKeyMgr>.GetInstance().bShowAD = false;
    }

    public void EventAdFail(object sender, EventArgs args)
    {
        Manager<BackKeyMgr>.GetInstance().bShowAD = false;
    }

    private void OnGUI()
    {
    }

    public void ShowFrontAD()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            bShow = true;
        }
        else
        {
            bShow = false;
        }
    }

    public void OffFrontAD()
    {
        AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
        interstitial.LoadAd(request);
    }

    void Start()
    {
        
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        
        // Handlers are attached before the first LoadAd so that a failed first load is caught too.
        interstitial.OnAdClosed += EventAdClose;
        interstitial.OnAdFailedToLoad += EventAdFail;

       
        bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
        
        AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
        interstitial.LoadAd(request);
        bannerView.LoadAd(request);
        bannerView.Show();
    }

    void Update()
    {

    }
}
