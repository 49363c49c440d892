/*
 * Callback delegate signatures for timers, events, UI input and asset loading, alongside enums for
 * logic steps, asset results and asset types, and the Life interface for reading and setting an
 * ELifeState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region EventCallBack

public delegate void TimerTickCallback(Timer timer);
public delegate void EventWithBool(bool pMsg);
public delegate void EventWithInt(int pMsg);
public delegate void EventWithIntAndInt(int pMsg, int pIndex);
public delegate void EventWithIntAndBool(int pMsg, bool pIsTrue);
public delegate void EventWithLong(long pMsg);
public delegate void EventWithVector3(Vector3 pMsg);
public delegate void EventWithString(string pMsg);
public delegate void EventWithNoArgs();
public delegate void EventWithTransform(Transform pMsg);
/// <summary>
/// The params array lets callers pass any number of arguments boxed into object[], so a handler
/// must check their count and types itself.
/// </summary>
public delegate void EventWithParams(params System.Object[] pArgs);
public delegate void EventWithIntList(List<int> pMsg);
public delegate void EventWithLongList(List<long> pMsg);
public delegate void ResourceLoadFinish(System.Object param);                //一个资源加载完成后的回调
public delegate void ResourceLoadProgress(object param, float progress);                      //场景加载进度
public delegate void UILoadFinish();                                          //加载完界面
public delegate void StringGetBack(string info);
public delegate void BoolDelegate(GameObject go, bool state);
public delegate void VoidDelegate(GameObject go);
public delegate void AssetLoadFinish(int resid, object param);
public delegate void ModelLoadFinish(GameObject model, int objmodelid, string name);        //传入的减载完成后的回调，给玩家自己的
public delegate void EffectLoadFinish(GameObject effect, int objeffectid);                       //传入的减载完成后的回调，给玩家自己的
public delegate void ActionIntBack(int id);
public delegate void ActionBoolBack(bool b);
public delegate void SceneLoadFinish();
public delegate void ObjectLoadProgress(float progress);                                    //对象加载进度
public delegate void AssetLoadProgress(int resid, object param, float progress);              //资源加载进度
public delegate void CallBackObjPool();
public delegate void HandlerEvent(object param);
public delegate void CommonResLoadFinish();
/// <summary>
/// These three share the leading EAssetType and name and the trailing resid and param, differing
/// only in the middle value: a float progress, a WWW, or a loaded UnityEngine.Object.
/// </summary>
public delegate void LoadLocalProgress(EAssetType type, string name, float progress, int resid, System.Object param);
public delegate void LoadLocalAssetCallback(EAssetType type, string name, WWW www, int resid, System.Object param);
public delegate void LoadLocalResourceCallback(EAssetType type, string name, UnityEngine.Object obj, int resid, System.Object param);
#endregion


/// <summary>
/// Logic_Null is -1, so Logic_Login is 0 and the default value; Logic_Max, at 3, counts the real
/// steps.
/// </summary>
public enum eLogicStep
{
    Logic_Null = -1,
    Logic_Login,
    Logic_Main,
    Logic_Battle,
    Logic_Max
}

/// <summary>
/// Scuess is 0, so a zeroed EAssetCode reads as success rather than Error.
/// </summary>
public enum EAssetCode
{
    Scuess,
    Error,
}

/// <summary>
/// Txt is 0 and Max 17; AssetDataEnd sits at 10, between Icon and Version.
/// </summary>
public enum EAssetType 
{
    Txt,
    Lua,
	UI,
    Music,
    Sound,
    Effect,
    Model,
    Animation,
    Scene,
    Icon,
    AssetDataEnd,
    Version,
    Texture,
    Movie,
    Font,
    Other,
    Atlas,
    Max,
}

/// <summary>
/// Life pairs a setter and a getter over ELifeState; the interface itself requires no storage.
/// </summary>
public interface Life
{
    void setLifeState(ELifeState state);
    ELifeState getLifeState();
}
