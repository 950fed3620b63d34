// Plain stand-in for the ad networks (video, interstitial and banner SDKs): shows no ad and records
// each call by name in calls. A rewarded video hands back rewardedResult, Finished unless set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Advertisements;

public class adstest
{
    public static adstest Instance = new adstest();
    public static List<string> calls = new List<string>();
    public static ShowResult rewardedResult = ShowResult.Finished;

    void Call([CallerMemberName] string name = "") => calls.Add(name);

    public void Initunity_videoAd() => Call();
    public void InitChartBoost() => Call();
    public void InitGoogleAdsSDK() => Call();
    public void initAdmobInterstitial() => Call();
    public void Init_AppLovin_SDK() => Call();
    public void ShowPreloadInterstitial() => Call();
    public void LoadFaceBookInterstitial() => Call();
    public void ShowFaceBookBanner() => Call();
    public void HideFacebookBanner() => Call();
    public void ShowFaceBookInterstitial() => Call();
    public void ShowChartBoost() => Call();
    public void Show_Applovin_interstitial() => Call();
    public void ShowAdmobInterstitial() => Call();

    public IEnumerator Show_unity_videoAd()
    {
        Call();
        yield break;
    }

    public IEnumerator ShowRewardedAd(Action<ShowResult> callback)
    {
        Call();
        yield return null;
        callback(rewardedResult);
    }
}
