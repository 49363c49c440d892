// Stand-in for the Unity engine's Application, Screen and SystemInfo: a fixed Android device
// with a 1280x720 screen. The data folders come from the environment (PERSISTENT_DATA_PATH,
// TEMPORARY_CACHE_PATH) or lie under the user's local data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }

        // The stand-in's own package id: never the game's, so the title screen's licence check fails.
        public static string identifier { get { return "com.example.standin"; } }
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return Folder("PERSISTENT_DATA_PATH", "files"); } }
        public static string temporaryCachePath { get { return Folder("TEMPORARY_CACHE_PATH", "cache"); } }

        static string Folder(string variable, string name)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path))
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(local))
                    local = Path.GetTempPath();
                path = Path.Combine(local, identifier, name);
            }
            Directory.CreateDirectory(path);
            return path;
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        // There are no scenes: loading one is done at once and unloads nothing; OnLevelWasLoaded(index)
        // reaches every behaviour at the start of the next frame. A level name gets the next index
        // when first loaded (0 is the start scene).
        static readonly System.Collections.Generic.List<string> s_Levels = new System.Collections.Generic.List<string> { "" };

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            int level = s_Levels.IndexOf(levelName);
            if (level < 0)
            {
                level = s_Levels.Count;
                s_Levels.Add(levelName);
            }
            PlayerLoop.Post(() => PlayerLoop.SendToAll("OnLevelWasLoaded", level));
            return new AsyncOperation();
        }

        // Asks the program that runs the frames to stop (PlayerLoop.QuitRequested) and sends
        // OnApplicationQuit to every behaviour; the process goes on.
        public static void Quit()
        {
            if (PlayerLoop.QuitRequested) return;
            PlayerLoop.QuitRequested = true;
            PlayerLoop.SendToAll("OnApplicationQuit", null);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Android device"; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
    }
}
