/*
 * Runs the game headless: BuildScene creates the start objects, then Main steps the player loop
 * one frame at a time and runs typed lines between frames. A background thread only moves stdin
 * lines into a concurrent queue, and only the main thread runs them against game objects.
 * RunCommand drives NGUI by sending UICamera events to objects found by path, and its return value
 * holds later lines back. Show prints the active panels as paths with label texts.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using UnityEngine;

// The start: what Unity's player does for this game. It builds the start scene's objects, then runs
// the player loop until the game quits. Lines on standard input are the touch screen.
public static class GameStart
{
    public static void BuildScene()
    {
        GameObject appMain = new GameObject("AppMain");
        appMain.AddComponent<TalkingDataManager>();

        // AudioTools looks its sources up in Awake, so they exist before it.
        GameObject audio = new GameObject("AudioTools");
        for (int i = 0; i < 9; i++)
        {
            AddSource(audio, "SoundSource" + i);
        }
        AddSource(audio, "MusicSource");
        audio.AddComponent<AudioTools>();

        new GameObject("SDKManager").AddComponent<SDKManager>();
        new GameObject("AdmobManager").AddComponent<AdmobManager>();
        new GameObject("UmengAndroidLifeCycleCallBack").AddComponent<UmengAndroidLifeCycleCallBack>();
        appMain.AddComponent<AppMain>();
    }

    static void AddSource(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.AddComponent<AudioSource>();
    }

    // Runs one typed line; returns the game seconds to wait before the next one.
    public static float RunCommand(string line)
    {
        // The split keeps at most three parts, so the last part keeps its spaces: "type Root/Input
        // hello world" gives parts[2] "hello world". A missing argument throws
        // IndexOutOfRangeException, which Main prints.
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return 0;
        }
        switch (parts[0])
        {
            case "click":
                UICamera.Notify(Find(parts[1]), "OnClick", null);
                break;
            case "drag":
                GameObject item = Find(parts[1]);
                UICamera.hoveredObject = Find(parts[2]);
                UICamera.Notify(item, "OnDragStart", null);
                // The drag delta is the target's world position minus the item's, cut to x and y.
                UICamera.Notify(item, "OnDrag", (Vector2)(UICamera.hoveredObject.transform.position - item.transform.position));
                UICamera.Notify(item, "OnDragEnd", null);
                break;
            case "type":
                Find(parts[1]).GetComponent<UIInput>().value = parts.Length > 2 ? parts[2] : "";
                break;
            case "wait":
                // Invariant culture parses "0.5" the same in every locale, and bad text throws
                // FormatException.
                return float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
        return 0;
    }

    static GameObject Find(string path)
    {
        // GameObject.Find skips inactive objects, so a node inside a hidden panel fails here.
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no active object at " + path);
        }
        return go;
    }

    // The screen: the active panels' nodes, with their label texts.
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
        {
            // A walk starts only at a panel with no panel above it, so nested panels are printed
            // inside their root's walk and not twice.
            if (panel.transform.parent == null || panel.transform.parent.GetComponentInParent<UIPanel>() == null)
            {
                ShowNode(panel.transform, panel.name, sb);
            }
        }
        return sb.ToString();
    }

    static void ShowNode(Transform t, string path, StringBuilder sb)
    {
        // An inactive node hides its whole subtree from the output.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        UILabel label = t.GetComponent<UILabel>();
        sb.AppendLine(label != null ? path + " \"" + label.text + "\"" : path);
        foreach (Transform child in t)
        {
            ShowNode(child, path + "/" + child.name, sb);
        }
    }

    public static void Main()
    {
        BuildScene();
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
        });
        // Because it is a background thread, the reader does not keep the process alive after Main
        // returns.
        reader.IsBackground = true;
        reader.Start();

        float waitUntil = 0;
        while (true)
        {
            PlayerLoop.RunFrame();
            string line;
            // Once the game has quit there is nothing left to wait for: the lines already typed
            // run on its last screen.
            while ((Time.time >= waitUntil || PlayerLoop.QuitRequested) && lines.TryDequeue(out line))
            {
                try
                {
                    // A return of 0 sets waitUntil to now, so the next line runs in the same
                    // frame, while "wait 2" holds later lines for 2 game seconds. A failed command
                    // leaves waitUntil unchanged.
                    waitUntil = Time.time + RunCommand(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            if (PlayerLoop.QuitRequested)
            {
                break;
            }
            // Math.Max stops a zero or negative target rate from dividing by zero: a rate of 30
            // sleeps 33 ms, and -1 sleeps 1000 ms.
            Thread.Sleep(1000 / Math.Max(1, Application.targetFrameRate));
        }
    }
}
