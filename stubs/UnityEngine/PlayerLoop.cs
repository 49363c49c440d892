// Stand-in for the Unity engine's player loop: the caller (the start program, a test) runs the
// game one frame at a time with RunFrame().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float due;

            public Invocation(MonoBehaviour owner, string method, float due)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
            }
        }

        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static bool s_InEndOfFrame;
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_TimedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> s_Posted = new List<Action>();

        // Set by Application.Quit(); the program that runs the frames stops when it sees it.
        public static bool QuitRequested { get; set; }

        // One frame: time advances by 1/Application.targetFrameRate (30 when unset), then
        // Start for new behaviours, Update, coroutines and invokes, LateUpdate, end-of-frame
        // coroutines, and the objects destroyed during the frame go.
        public static void RunFrame()
        {
            int rate = Application.targetFrameRate;
            Time.Advance(1f / (rate > 0 ? rate : 30));

            Action[] posted = s_Posted.ToArray();
            s_Posted.Clear();
            foreach (Action a in posted)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Running && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Messages.Send(mb, "Start", false, null);
                }
            }
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            s_InEndOfFrame = true;
            RunCoroutines(true);
            s_InEndOfFrame = false;
            RunDestroys();
            Input.EndFrame();
        }

        // The device going to the background (true) or coming back (false): the messages
        // OnApplicationFocus and OnApplicationPause go to every behaviour, in Unity's order.
        public static void SetPaused(bool paused)
        {
            if (paused)
            {
                SendToAll("OnApplicationFocus", false);
                SendToAll("OnApplicationPause", true);
            }
            else
            {
                SendToAll("OnApplicationPause", false);
                SendToAll("OnApplicationFocus", true);
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.IsAlive && mb.m_GameObject.activeInHierarchy)
                    Messages.Send(mb, message, arg != null, arg);
        }

        // Runs an action at the start of the next frame (device callbacks).
        internal static void Post(Action action) { s_Posted.Add(action); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
                s_TimedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!s_PendingDestroys.Contains(obj))
                s_PendingDestroys.Add(obj);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Running && mb.m_Started)
                    Messages.Send(mb, message, false, null);
        }

        // A coroutine that waits for another one that ends in this pass goes on in the same pass.
        static void RunCoroutines(bool endPhase)
        {
            HashSet<Coroutine> stepped = new HashSet<Coroutine>();
            bool progressed = true;
            while (progressed)
            {
                progressed = false;
                foreach (Coroutine c in s_Coroutines.ToArray())
                {
                    if (c.m_Done || stepped.Contains(c)) continue;
                    if (!c.m_Owner.IsAlive || !c.m_Owner.m_GameObject.activeInHierarchy)
                    {
                        c.m_Done = true;
                        continue;
                    }
                    if (!c.IsReady(endPhase)) continue;
                    stepped.Add(c);
                    c.Step();
                    progressed = true;
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv) || Time.time < inv.due) continue;
                s_Invokes.Remove(inv);
                if (inv.owner.IsAlive)
                    Messages.Send(inv.owner, inv.method, false, null);
            }
        }

        static void RunDestroys()
        {
            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.time < s_TimedDestroys[i].Value) continue;
                ScheduleDestroy(s_TimedDestroys[i].Key, 0f);
                s_TimedDestroys.RemoveAt(i);
            }
            // OnDestroy may destroy more; those go in the same frame.
            while (s_PendingDestroys.Count > 0)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in batch)
                    o.DestroyNow();
            }
        }
    }
}
