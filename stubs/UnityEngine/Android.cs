// Stand-in for the Unity engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass).
// Calls go by Java class name to small C# stand-ins of the device's Java side:
//  - com.unity3d.player.UnityPlayer.currentActivity: the game's activity with the ad plugin's
//    UInitReward(activity, adId, openId, placement, limit) and UShowReward(placement); a shown
//    rewarded ad reports back on the next frame with the message onAdClick(placement) to the
//    GameObject "SDKManager", as the plugin does through UnitySendMessage.
//  - com.kill.tool.AssetCopy: copyFile(asset, dest) copies a file of streamingAssetsPath;
//    GetPercent() is the copy's progress.
// Anything else throws AndroidJavaException, as a missing Java member does.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;

        internal AndroidJavaObject(string className) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { CallMethod(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Cast<ReturnType>(CallMethod(methodName, args)); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Cast<ReturnType>(JavaSide.CallStatic(m_ClassName, methodName, args)); }

        public FieldType GetStatic<FieldType>(string fieldName) { return Cast<FieldType>(JavaSide.GetStatic(m_ClassName, fieldName)); }

        /// <summary>
        /// Unity reads the named instance field of the Java object, but this stub has no instance
        /// fields and throws a NoSuchFieldError AndroidJavaException for every name.
        /// </summary>
        public FieldType Get<FieldType>(string fieldName) { throw JavaSide.Missing("field", m_ClassName, fieldName); }

        /// <summary>
        /// Unity's Dispose releases the JNI reference to the Java object; here the body is empty,
        /// so the object stays usable afterwards.
        /// </summary>
        public void Dispose() { }

        internal virtual object CallMethod(string methodName, object[] args) { throw JavaSide.Missing("method", m_ClassName, methodName); }

        static T Cast<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T) return (T)value;
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Unity throws when no Java class has this name; this stub accepts any name and fails only
        /// when a member is used.
        /// </summary>
        public AndroidJavaClass(string className) : base(className) { }
    }

    static class JavaSide
    {
        static readonly GameActivity s_Activity = new GameActivity();
        static float s_CopyPercent;

        internal static AndroidJavaException Missing(string kind, string className, string member)
        {
            return new AndroidJavaException("java.lang.NoSuch" + (kind == "field" ? "Field" : "Method") + "Error: no " + kind + " " + member + " in " + className);
        }

        internal static object GetStatic(string className, string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
                return s_Activity;
            throw Missing("field", className, field);
        }

        internal static object CallStatic(string className, string method, object[] args)
        {
            if (className == "com.kill.tool.AssetCopy")
            {
                if (method == "copyFile")
                    return CopyFile((string)args[0], (string)args[1]);
                if (method == "GetPercent")
                    return s_CopyPercent;
            }
            throw Missing("method", className, method);
        }

        static bool CopyFile(string asset, string dest)
        {
            s_CopyPercent = 0f;
            string source = Path.Combine(Application.streamingAssetsPath, asset);
            if (!File.Exists(source))
                return false;
            string folder = Path.GetDirectoryName(dest);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.Copy(source, dest, true);
            s_CopyPercent = 1f;
            return true;
        }

        sealed class GameActivity : AndroidJavaObject
        {
            object[] m_RewardSetup;

            public GameActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

            internal override object CallMethod(string methodName, object[] args)
            {
                if (methodName == "UInitReward")
                {
                    m_RewardSetup = args;
                    return null;
                }
                if (methodName == "UShowReward")
                {
                    string placement = Convert.ToString(args[0]);
                    PlayerLoop.Post(() => UnitySendMessage("SDKManager", "onAdClick", placement));
                    return null;
                }
                return base.CallMethod(methodName, args);
            }

            static void UnitySendMessage(string objectName, string methodName, string message)
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null)
                    Debug.LogWarning("SendMessage: object " + objectName + " not found!");
                else
                    go.SendMessage(methodName, message);
            }
        }
    }
}
