// Stand-in for the Umeng analytics SDK (Umeng.Analytics of the Umeng Unity plugin): every call is
// recorded in Calls and logged with Debug.Log; nothing is sent anywhere.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        private static readonly List<string> s_Calls = new List<string>();

        /// <summary>The calls made so far, e.g. "Event(ad_pld_call)".</summary>
        public static IReadOnlyList<string> Calls { get { return s_Calls; } }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Record("StartWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void Event(string eventId)
        {
            Record("Event", eventId);
        }

        public static void onPause()
        {
            Record("onPause");
        }

        public static void onResume()
        {
            Record("onResume");
        }

        public static void onKillProcess()
        {
            Record("onKillProcess");
        }

        private static void Record(string method, params object[] args)
        {
            string call = method + "(" + string.Join(", ", args.Select(a => System.Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
            s_Calls.Add(call);
            Debug.Log("Umeng.Analytics." + call);
        }
    }
}
