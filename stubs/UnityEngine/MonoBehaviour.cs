// Stand-in for the Unity engine's MonoBehaviour: the lifecycle messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awakened;   // Awake was called (the object was active in the scene)
        internal bool m_Running;    // OnEnable was called and OnDisable not since
        internal bool m_Started;    // Start was called
        bool m_EndCalled;           // OnDisable/OnDestroy were called on destruction

        internal override void OnEnabledChanged() { UpdateState(); }

        // Calls Awake, OnEnable or OnDisable as the object's state now asks for.
        internal void UpdateState()
        {
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_IsAsset) return;
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awakened)
            {
                m_Awakened = true;
                PlayerLoop.s_Behaviours.Add(this);
                Messages.Send(this, "Awake", false, null);
                if (m_Destroyed || m_GameObject.m_Destroyed) return;
                active = m_GameObject.activeInHierarchy;
            }
            bool run = m_Awakened && active && m_Enabled;
            if (run && !m_Running)
            {
                m_Running = true;
                Messages.Send(this, "OnEnable", false, null);
            }
            else if (!run && m_Running)
            {
                m_Running = false;
                Messages.Send(this, "OnDisable", false, null);
                if (!m_GameObject.activeInHierarchy)
                    StopAllCoroutines();
            }
        }

        internal void RunEndCallbacks()
        {
            if (m_EndCalled) return;
            m_EndCalled = true;
            if (m_Running)
            {
                m_Running = false;
                Messages.Send(this, "OnDisable", false, null);
            }
            if (m_Awakened)
                Messages.Send(this, "OnDestroy", false, null);
        }

        internal void ReleaseRuntime()
        {
            m_Running = false;
            StopAllCoroutines();
            CancelInvoke();
            PlayerLoop.s_Behaviours.Remove(this);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!IsAlive || IsAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            PlayerLoop.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
                routine.m_Done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines)
                if (c.m_Owner == this && c.m_Routine == routine)
                    c.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines)
                if (c.m_Owner == this)
                    c.m_Done = true;
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            if (!Messages.Has(GetType(), methodName))
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            PlayerLoop.s_Invokes.Add(new PlayerLoop.Invocation(this, methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            PlayerLoop.s_Invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }

        /// <summary>
        /// isDone is fixed at true and progress at 1 here, while a Unity AsyncOperation reports its
        /// real progress and finishes only when the work is done; a coroutine that yields one here
        /// simply resumes on the next frame.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    // A running coroutine: a stack of enumerators (yielding an IEnumerator runs it nested) and
    // what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Wait m_Wait;
        int m_WaitFrame;
        bool m_WaitInEndPhase;
        float m_WaitUntil;
        object m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal bool IsReady(bool endPhase)
        {
            if (m_Wait == Wait.EndOfFrame)
                return endPhase && (m_WaitFrame < Time.frameCount || !m_WaitInEndPhase);
            if (endPhase)
                return false;
            bool later = m_WaitFrame < Time.frameCount;
            switch (m_Wait)
            {
                case Wait.Seconds: return later && Time.time >= m_WaitUntil;
                case Wait.Routine: return ((Coroutine)m_WaitFor).m_Done;
                case Wait.Operation: return later && ((AsyncOperation)m_WaitFor).isDone;
                default: return later;
            }
        }

        internal void Step()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0)
                {
                    m_Done = true;
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    m_Done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)y);
                    continue;
                }
                SetWait(y);
                return;
            }
        }

        void SetWait(object y)
        {
            m_WaitFrame = Time.frameCount;
            m_WaitInEndPhase = PlayerLoop.s_InEndOfFrame;
            m_WaitFor = y;
            if (y is WaitForSeconds)
            {
                m_Wait = Wait.Seconds;
                m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
            else if (y is Coroutine) m_Wait = Wait.Routine;
            else if (y is AsyncOperation) m_Wait = Wait.Operation;
            else m_Wait = Wait.NextFrame;
        }
    }

    // Finds and calls message methods (Update, OnClick, ...) of any visibility by name.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // The methods with that name and at most one parameter, from the most derived class
        // that declares any.
        static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName))
                s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found))
                return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                List<MethodInfo> list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        list.Add(m);
                if (list.Count > 0)
                {
                    found = list.ToArray();
                    break;
                }
            }
            byName[name] = found;
            return found;
        }

        internal static bool Has(Type type, string name) { return Find(type, name).Length > 0; }

        // Calls the message on the behaviour; a method that returns IEnumerator runs as a
        // coroutine. Exceptions are logged, as Unity does. Returns whether a method was found.
        internal static bool Send(MonoBehaviour mb, string name, bool hasArg, object arg)
        {
            MethodInfo[] methods = Find(mb.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo method = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                bool fits = hasArg
                    ? ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))
                    : ps.Length == 0;
                if (fits)
                {
                    method = m;
                    break;
                }
            }
            if (method == null)
                method = methods[0];
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type pt = parameters[0].ParameterType;
                object value = hasArg ? arg : null;
                if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
                args = new object[] { value };
            }
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator && mb.IsAlive && mb.m_GameObject.activeInHierarchy)
                    mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message);
            }
            return true;
        }
    }
}
