/*
 * Singleton game core driven by AppMain: OnStart stores the host object and script, initializes
 * TimeControl and attaches GameStartLogic, after which Update advances AssetManager and then
 * GameManager each frame. Quit notifications go to an optional delegate, and update exceptions are
 * logged through an overridable handler.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

public class MainGame : Singleton<MainGame>
{
    public delegate void CallbackApplicationQuit();
    public CallbackApplicationQuit CallbackOnQuit;

    public GameObject MainObject { get; private set; }
    public AppMain MainScript { get; private set; }

    public void OnStart(GameObject p_mainObj, AppMain p_main)
    {
        MainObject = p_mainObj;
        MainScript = p_main;
        
        TimeControl.Instance.InitializeTimecontrol();
        MainObject.AddComponent<GameStartLogic>();
    }

    public void Update()
    {
        try
        {
            Singleton<AssetManager>.Instance.Update();

            // Runs only if the asset update did not throw; either failure is logged and ends this
            // frame's update.
            Singleton<GameManager>.Instance.Update();
        }
        catch (Exception e)
        {
            ExceptionProcessor(e);
        }
    }

    private void OnExitCallBack(bool ok)
    {
        // Only a true result closes the application.
        if (ok == true)
        {
            Application.Quit();
        }
    }

    public void OnApplicationQuit()
    {
        // Unset until some caller assigns it, and nothing runs then.
        if (null != CallbackOnQuit)
        {
            CallbackOnQuit();
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
    }

    protected virtual void ExceptionProcessor(Exception e)
    {
        Debug.LogError("[Application Update] " + e.Message + " " + e.StackTrace);
    }

    protected virtual void LateExceptionProcessor(Exception e)
    {
        Debug.LogError("[Application LateUpdate] " + e.Message + " " + e.StackTrace);
    }

    protected virtual void FixedExceptionProcessor(Exception e)
    {
        Debug.LogError("[Application FixedUpdate] " + e.Message + " " + e.StackTrace);
    }

    protected virtual void GUIExceptionProcessor(Exception e)
    {
        Debug.LogError("[Application OnGUI] " + e.Message + " " + e.StackTrace);
    }
}
