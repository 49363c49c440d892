/*
 * Records which screen asked for a rewarded ad, asks SDKManager to show it, and later sends the
 * reward back to that screen. ShowAd stores the type and SDKManager's click callback calls Reward,
 * so ShowAd must run first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager Instance;
    /// <summary>
    /// Reward target: 1 goes to the buff screen, and any other value goes to the shop.
    /// </summary>
    int adtype = 1;

    // Use this for initialization
    void Start()
    {
        // Instance stays null until Start runs, so earlier callers can't reach it.
        Instance = this;
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "umeng");
    }

    public void CreateAndLoadRewardedAd()
    {
    }

    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
    }

    public void ShowAd(int type)
    {
        adtype = type;
        SDKManager.GetInstance().RequestAds();
    }

    public void Reward()
    {
        if (adtype == 1)
        {
            GetAdBuffUI.Instance.ADRewardBack();
        }
        else
        {
            ShopUI.Instance.AdRearadBack();
        }
    }
}
