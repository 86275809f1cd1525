// A plain stand-in for the ad service: it shows no ad and prints one line for each thing asked of it.
using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }

    public enum AdPosition { Top }
}

public class HTAds
{
    public static readonly HTAds SharedInstance = new HTAds();

    public void ShowAdsBanner(AdSize size, AdPosition position)
    {
        Debug.Log("ad: banner " + size + " at " + position);
    }

    public void LoadAndShowInterestitalAd()
    {
        LoadInterestitialAd();
        ShowInterestialAd();
    }

    public void LoadInterestitialAd()
    {
        Debug.Log("ad: interstitial loaded");
    }

    public void ShowInterestialAd()
    {
        Debug.Log("ad: interstitial shown");
    }
}
