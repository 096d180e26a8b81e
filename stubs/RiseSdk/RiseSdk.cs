// Stand-in for the RiseSdk ad SDK: not rebuilt, a plain class that logs each call as
// "RiseSdk: <Call>(<args>)". A reward ad is watched to its end, so ShowRewardAd raises the reward.
using System;
using UnityEngine;

public class RiseSdk
{
    public enum AdEventType { Reward }

    static RiseSdk _instance;

    public static RiseSdk Instance
    {
        get
        {
            if (_instance == null) _instance = new RiseSdk();
            return _instance;
        }
    }

    public void Init() { Debug.Log("RiseSdk: Init()"); }

    public void ShowAd(string tag) { Debug.Log("RiseSdk: ShowAd(" + tag + ")"); }

    public void ShowBanner(string tag, int pos) { Debug.Log("RiseSdk: ShowBanner(" + tag + ", " + pos + ")"); }

    public void CloseBanner() { Debug.Log("RiseSdk: CloseBanner()"); }

    public string GetExtraData()
    {
        Debug.Log("RiseSdk: GetExtraData()");
        return "";
    }

    public void ShowRewardAd(int id)
    {
        Debug.Log("RiseSdk: ShowRewardAd(" + id + ")");
        RiseSdkListener.RaiseAdEvent(AdEventType.Reward, id, "reward");
    }

    public void ShowMore() { Debug.Log("RiseSdk: ShowMore()"); }

    public void OnExit()
    {
        Debug.Log("RiseSdk: OnExit()");
        Application.Quit();
    }
}

public class RiseSdkListener
{
    public static event Action<RiseSdk.AdEventType, int, string> OnAdEvent;

    public static void RaiseAdEvent(RiseSdk.AdEventType type, int rewardId, string tag)
    {
        if (OnAdEvent != null) OnAdEvent(type, rewardId, tag);
    }
}
