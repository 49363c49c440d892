/*
 * Bridges the game to an Android ad plugin through the current Unity activity. Awake keeps one
 * persistent instance under a fixed object name, Start initializes the plugin on Android, and
 * RequestAds asks the plugin to show a rewarded ad. The plugin answers through the on* methods,
 * and onAdClick logs an analytics event and hands the reward to AdmobManager.
 */
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    private static SDKManager instance;
    AndroidJavaClass ac;
    AndroidJavaObject ao;
    SDKManager()
    {

    }

    public static SDKManager GetInstance()
    {
        if (!instance)
        {
            instance = new SDKManager();
        }
        return instance;
    }

    void Awake()
    {
        this.gameObject.name = "SDKManager";
        if (instance)
        {
            // A second copy, for example from reloading a scene, destroys itself so the first
            // instance keeps receiving callbacks.
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using block disposes only the class handle, while ao, obtained from it, stays
            // stored in the field.
            using (ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                ao = ac.GetStatic<AndroidJavaObject>("currentActivity");

                // The same 103 passed here is sent by RequestAds and compared in onShowMsg.
                InitializeAds("UInitReward", ao, "YOUR_AD_ID", "YOUR_OPEN_ID", 103, -1);
            }
        }
    }
    int index = 0;
    /// <param name="adId">360广告位标识Id</param>
    private void InitializeAds(string Method ,AndroidJavaObject ao ,string adId, string openId, int param, int limit)
    {
        // Invokes the named Java method on the activity, passing the activity itself first, then
        // the other arguments in order.
        ao.Call(Method, ao, adId, openId, param, limit);
    }

    public void RequestAds( )
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // Without an activity, nothing is logged or requested.
                if (jo != null)
                {
                    Umeng.Analytics.Event("ad_pld_call");
                    index++;
                    jo.Call("UShowReward", 103);
                }
            }
        }
    }
    public void onAdReady(System.Object obj)
    {
    }

    public void onAdClose(System.Object obj)
    {
    }
    public void onAdShow(System.Object obj)
    {
    }

    public void onAdFailed(System.Object obj)
    {
    }
    public void onAdClick(System.Object obj)
    {
        Umeng.Analytics.Event("ad_pld_adreward");
        // The reward is granted from the click callback and routed by the type stored in
        // AdmobManager.ShowAd.
        AdmobManager.Instance.Reward();
        
    }

    public void onShowMsg(System.Object obj)
    {
        string result = (string)obj;
        // For a message like "show_103", status[1] is "103", so the message needs at least one
        // underscore.
        string[] status = result.Split('_');
        if (status[1] == "103")
        {
        }
    }
}
