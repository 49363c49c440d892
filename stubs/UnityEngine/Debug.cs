// Stand-in for the Unity engine's Debug log: messages go to standard error and to
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            string text = message != null ? message.ToString() : "Null";
            string prefix = type == LogType.Error ? "Error: " : type == LogType.Warning ? "Warning: " : "";
            Console.Error.WriteLine(prefix + text);
            string stack = type == LogType.Error ? new System.Diagnostics.StackTrace(2, false).ToString() : "";
            Raise(text, stack, type);
        }

        static void Raise(string condition, string stackTrace, LogType type)
        {
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in a log handler: " + e);
            }
        }
    }
}
