using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helper: the tests run with their own temporary PERSISTENT_DATA_PATH, set before the game reads
// it, and drive the game as the start does, behind the title screen's licence check.
public static class TestEnv
{
    [ModuleInitializer]
    internal static void SetPaths()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("TEMPORARY_CACHE_PATH", Path.Combine(dir, "cache"));
    }

    // Whether the start quit on the licence check before the tests went on behind it, and the
    // title screen's diamond label as the start left it.
    public static bool QuitOnLicence;
    public static string TitleDiamondText;
    static bool started;

    // Builds the scene as the start does and runs it to the title screen, once per test run.
    public static void StartGame()
    {
        if (started)
        {
            return;
        }
        started = true;
        GameStart.BuildScene();
        for (int i = 0; i < 300 && !PlayerLoop.QuitRequested; i++)
        {
            PlayerLoop.RunFrame();
        }
        QuitOnLicence = PlayerLoop.QuitRequested;
        GameObject label = GameObject.Find("UIRoot/LoginUI/TR/Panel/Button/Label");
        TitleDiamondText = label != null ? label.GetComponent<UILabel>().text : null;
        PlayerLoop.QuitRequested = false;
    }

    // Runs the player loop for the given seconds of game time.
    public static void Run(float seconds)
    {
        float end = Time.time + seconds;
        do
        {
            PlayerLoop.RunFrame();
        } while (Time.time < end);
    }

    public static void Click(string path)
    {
        GameStart.RunCommand("click " + path);
        PlayerLoop.RunFrame();
    }

    // The title screen, opened again behind the licence check when a game has closed it.
    public static void OpenTitle()
    {
        if (LoginUI.Instance.transform == null)
        {
            LoginUI.Instance.Open();
            PlayerLoop.QuitRequested = false;
        }
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    // A message that PopWordUI shows now.
    public static bool Popped(string text)
    {
        foreach (UILabel label in GameObject.Find("UIRoot/PopWordUI").GetComponentsInChildren<UILabel>())
        {
            if (label.text == text) return true;
        }
        return false;
    }
}
