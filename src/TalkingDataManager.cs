/*
 * Wraps the TalkingData game analytics SDK in one component that lives on the "AppMain" object,
 * starting a session with a fixed app and channel id when Unity calls Start and ending it on pause
 * or destroy. The pause and focus callbacks share two flags so that a session ended on pause is
 * started again only on a later focus callback. Account calls depend on the account object created
 * when the session starts, and custom events take their parameters from a dictionary that AddEvent
 * fills and TDOnEvent sends and then empties.
 */
using UnityEngine;
using System.Collections.Generic;

/** 
 * 脚本功能：TalkingData管理
 * TalkingData官方文档：http://docs.talkingdata.com/develop/Manual/index.html#!Documents/quickdoc.html
 **/
public class TalkingDataManager : MonoBehaviour
{
    /// <summary>
    /// Filled either by GetInstance or by Start, whichever runs first; later calls reuse it.
    /// </summary>
    private static TalkingDataManager _instance = null;
    public static TalkingDataManager GetInstance()
    {
        // Needs a GameObject named "AppMain" in the scene; the component is added to it when it is
        // not already there.
        if (_instance == null)
        {
            _instance = GameObject.Find("AppMain").GetComponent<TalkingDataManager>();
            if (_instance == null)
            {
                _instance = GameObject.Find("AppMain").AddComponent<TalkingDataManager>();
            }
        }
        return _instance;
    }

    private string appId = "YOUR_TALKINGDATA_APP_ID";
    private string channelId = "cn";
    private TDGAAccount account;
    /// <summary>
    /// Set once a pause has ended the session; together with isFocus it decides when a focus
    /// callback restarts it.
    /// </summary>
    private bool isPause = false;
    private bool isFocus = false;
    private Dictionary<string, object> eventDic;

    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        isPause = false;
        isFocus = false;
        TalkingDataStart(appId, channelId);
    }

    public string GetDeviceID()
    {
        return TalkingDataGA.GetDeviceId();

    }


    void OnDestroy()
    {
        TDEnd();
    }

    /// <summary>
    /// Only the first pause in a row ends the session; a repeated pause instead marks isFocus so
    /// the next focus restarts.
    /// </summary>
    void OnApplicationPause()
    {
        if (!isPause)
        {
            TDEnd();
        }
        else
        {
            isFocus = true;
        }
        isPause = true;
    }
    /// <summary>
    /// Trace: Start leaves both flags false; pause ends the session and sets isPause; the first
    /// focus sees isPause and sets isFocus; the second focus sees isFocus, clears both flags and
    /// starts the session again.
    /// </summary>
    void OnApplicationFocus()
    {
        if (isFocus)
        {
            isPause = false;
            isFocus = false;
            TalkingDataStart(appId, channelId);
        }
        if (isPause)
        {
            isFocus = true;
        }
    }

    /**
     * p_appId：AppId，，应用统计中创建的应用Appid。
     * p_channelId：分包渠道号，可自定义
     * 脚本功能：开启统计
     */
    public void TalkingDataStart(string p_appId, string p_channelId)
    {
        TalkingDataGA.OnStart(p_appId, p_channelId);
        // The account is registered right after OnStart, so the account setters below do nothing
        // until Start has run.
        TDSetAccount(SystemInfo.deviceUniqueIdentifier);
    }

    public void TDEnd()
    {
        TalkingDataGA.OnEnd();
    }

    /**
     * accountId：账号ID
     * 脚本功能：设置用户账号
     */
    public void TDSetAccount(string accountId)
    {
        // The id sent is the SDK device id followed by the given id; Start passes Unity's device
        // unique identifier here.
        account = TDGAAccount.SetAccount(GetDeviceID() + accountId);
    }
    /**
     * accountName：账号名
     * 脚本功能：设置账号名字
     */
    public void TDSetAccountName(string accountName)
    {
        // Quietly ignored until TDSetAccount has created the account.
        if (account == null) return;
        account.SetAccountName(accountName);
    }
    /**
     * gameServer：游戏服区
     * 脚本功能：设置游戏服区
     */
    public void TDSetGameServer(string gameServer)
    {
        if (account == null) return;
        account.SetGameServer(gameServer);
    }
    /**
     * level：角色等级
     * 脚本功能：设置角色等级
     */
    public void TDSetLevel(int level)
    {
        if (account == null) return;
        account.SetLevel(level);
    }

    /**
     * orderId：游戏内部订单ID
     * iapId：游戏内购买的道具ID
     * currencyAmount：充值金额
     * currencyType：充值金额类型 - CNY：人民币，USD：美元
     * virtualCurrencyAmount：充值游戏币等价数
     * paymentType：支付渠道 - Alipay：支付宝，Wechat：微信
     * 脚本功能：充值请求记录
     */
    public void TDOnChargeRequest(string orderId, string iapId, float currencyAmount, string currencyType,
                                    float virtualCurrencyAmount, string paymentType)
    {
        // Floor(x + 0.5) rounds both amounts to the nearest whole number, for example 6.5 becomes
        // 7 and 6.4 becomes 6.
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, Mathf.Floor(currencyAmount + 0.5f), currencyType,
                                           Mathf.Floor(virtualCurrencyAmount + 0.5f), paymentType);
    }
    /**
     * orderId：游戏内部订单ID
     * 脚本功能：充值成功
     */
    public void TDOnChargeSuccess(string orderId)
    {
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }
    /**
     * virtualCurrencyAmount：游戏虚拟币赠送数量
     * reason：游戏虚拟币赠送原因
     * 脚本功能：虚拟货币赠送
     */
    public void TDOnReward(double virtualCurrencyAmount, string reason)
    {
        TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
    }
    /**
     * item：道具名称
     * itemNumber：道具数量
     * priceInVirtualCurrency：道具单价
     * 脚本功能：购买道具记录
     */
    public void TDOnPurchase(string item, int itemNumber, int priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }
    /**
     * item：道具名称
     * itemNumber：道具数量
     * 脚本功能：使用道具记录
     */
    public void TDOnUse(string item, int itemNumber)
    {
        TDGAItem.OnUse(item, itemNumber);
    }
    /**
     * missionId：关卡Id
     * 脚本功能：关卡开始
     */
    public void TDOnBegin(string missionId)
    {
        TDGAMission.OnBegin(missionId);
    }
    /**
     * missionId：关卡Id
     * 脚本功能：关卡完成
     */
    public void TDOnCompleted(string missionId)
    {
        TDGAMission.OnCompleted(missionId);
    }
    /**
     * missionId：关卡Id
     * cause：开关卡失败原因
     * 脚本功能：关卡失败
     */
    public void TDOnFailed(string missionId, string cause)
    {
        TDGAMission.OnFailed(missionId, cause);
    }

    /**
     * 脚本功能：添加事件参数
     */
    public void AddEvent(string key, string value)
    {
        if (eventDic == null)
        {
            eventDic = new Dictionary<string, object>();
        }
        // Dictionary.Add throws on a repeated key, so each key may be added only once per event.
        eventDic.Add(key, value);
    }

    public void ClearEventDic()
    {
        if (eventDic == null) return;
        eventDic.Clear();
    }

    /**
     * key：事件名称
     * 脚本功能：事件触发
     */
    public void TDOnEvent(string key)
    {
        // Sends whatever parameters were added since the last event, or null if none were ever
        // added, then clears them so they apply to this one event only.
        TalkingDataGA.OnEvent(key, eventDic);
        ClearEventDic();
    }
}
