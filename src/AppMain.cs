/*
 * Unity entry component that keeps one persistent host object alive across scene loads and
 * forwards its lifecycle callbacks to the game. Awake records the instance behind Singleton, Start
 * hands this object to MainGame and then initializes TimerManager, and each Update drives MainGame
 * before TimerManager. Quit and pause events pass straight to MainGame, a finished level load goes
 * to the current GameManager scene, and scene loading and delayed callbacks run as coroutines on
 * this component.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using UnityEngine;

/*
 * 游戏入口
 * 
 * */
public class AppMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and null until that runs, so Singleton must not be read any earlier.
    /// </summary>
    private static AppMain sInstance = null;

    public static AppMain Singleton { get { return sInstance; } }

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 25;

        GameObject.DontDestroyOnLoad(this.gameObject);

        sInstance = this;
    }

    void Start()
    {
        float TargetRatio = 1280f / 720f;
        float ratio = (float)Screen.width / (float)Screen.height;
        // Start runs after Awake, so this 30 replaces the 25 set there.
        Application.targetFrameRate = 30;
        
        MainGame.Instance.OnStart(this.gameObject, this);

        TimerManager.Instance.Init();
    }

    void OnEnable()
    {
        Application.logMessageReceived += this.HandleLog;
    }

    //Called when the object becomes disabled and inactive. 
    void OnDisable()
    {
        Application.logMessageReceived -= this.HandleLog;
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
    }

    /*
     *  在销毁掉所有游戏物体的时候被调用
     * 
     */
    void OnDestroy()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        // Null when no scene is active, and the load callback is skipped then.
        if (GameManager.Instance.CurScene != null)
        {
            GameManager.Instance.CurScene.OnLevelLoadEnd(level);
        }
    }

    public void LoadLevelAsync(string name)
    {
        StartCoroutine(LoadLevelAsynchroniusly(name));
    }

    IEnumerator LoadLevelAsynchroniusly(string name)
    {
        AsyncOperation async = Application.LoadLevelAsync(name);

        // The operation is yielded only while Unity reports a level load in progress; either way
        // the coroutine ends there.
        if (Application.isLoadingLevel)
        {
            yield return async;
        }
    }

    /*
     *  每帧被调用一次，场景构建好以后这个方法就开始被调用。
     * 
     */
    void Update()
    {
        try
        {
            MainGame.Instance.Update();
            TimerManager.Instance.OnUpdate();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
            // An exception from MainGame.Update skips TimerManager.OnUpdate for this frame.
            return;
        }
    }

    /*
     *  程序退出时调用
     * 
     */
    void OnApplicationQuit()
    {
        MainGame.Instance.OnApplicationQuit();
    }

    void OnApplicationPause(bool pause)
    {
        MainGame.Instance.OnApplicationPause(pause);
    }

    public void Invoketmp(System.Action callback, float timeSecond)
    {
        StartCoroutine(Invoke_Impl(callback, timeSecond));
    }

    IEnumerator Invoke_Impl(System.Action callback, float timeSecond)
    {
        // WaitForSeconds counts scaled time, so a time scale of zero holds the callback back.
        yield return new WaitForSeconds(timeSecond);

        callback();
    }
}
