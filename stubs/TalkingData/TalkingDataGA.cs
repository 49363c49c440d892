// Stand-in for the TalkingData Game Analytics SDK's TalkingDataGA class (Unity plugin): every call is
// recorded in Calls and logged with Debug.Log; nothing is sent anywhere. Also holds the record shared
// by the other TDGA* stand-ins.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    private static readonly List<string> s_Calls = new List<string>();

    /// <summary>The calls made so far, e.g. "TDGAMission.OnBegin(3)".</summary>
    public static IReadOnlyList<string> Calls { get { return s_Calls; } }

    /// <summary>A fixed stand-in device id (the real SDK returns its own per-device id).</summary>
    public static string GetDeviceId()
    {
        return "TDGA-STANDIN-DEVICE";
    }

    public static void OnStart(string appId, string channelId)
    {
        Record("TalkingDataGA.OnStart", appId, channelId);
    }

    public static void OnEnd()
    {
        Record("TalkingDataGA.OnEnd");
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string text = parameters == null ? "null"
            : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + Format(p.Value))) + "}";
        Record("TalkingDataGA.OnEvent", actionId, text);
    }

    internal static void Record(string method, params object[] args)
    {
        string call = method + "(" + string.Join(", ", args.Select(Format)) + ")";
        s_Calls.Add(call);
        Debug.Log(call);
    }

    private static string Format(object value)
    {
        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
