// Stand-in for the Unity engine's GameObject: a named node with a Transform and components,
// an active state, Find over the scene, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        // Every live scene object, in creation order (prefab assets are not in it).
        internal static readonly List<GameObject> s_Scene = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_KeptOnLoad;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
                s_Scene.Add(this);
        }

        internal override bool IsAsset { get { return m_IsAsset; } }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        // The start scene is untitled (""); objects kept with DontDestroyOnLoad lie in "DontDestroyOnLoad".
        public SceneManagement.Scene scene
        {
            get
            {
                Transform t = m_Transform;
                while ((object)t.m_Parent != null)
                    t = t.m_Parent;
                return new SceneManagement.Scene(t.m_GameObject.m_KeptOnLoad ? "DontDestroyOnLoad" : "");
            }
        }

        // ---- active state ----

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
                RefreshSubtree();
        }

        // Brings the behaviours of this object and its children in line with their active state
        // (Awake, OnEnable, OnDisable).
        internal void RefreshSubtree()
        {
            if (m_IsAsset || m_Destroyed) return;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                    mb.UpdateState();
                if (m_Destroyed) return;
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf)
                    child.m_GameObject.RefreshSubtree();
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: '" + componentType + "' can't be added to '" + m_Name + "'.");
                return null;
            }
            // Unity adds the components named by RequireComponent first and refuses a second
            // DisallowMultipleComponent component; this stub checks no such attributes and always
            // adds the one type asked for.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
                mb.UpdateState();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T)
                    list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), includeInactive, list, true);
            return list.Count > 0 ? (T)(object)list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false);
            T[] result = new T[list.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (T)(object)list[i];
            return result;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Depth first, this object first; inactive objects only when asked for.
        bool Collect(Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return false;
            foreach (Component c in m_Components)
            {
                if (!type.IsInstanceOfType(c)) continue;
                list.Add(c);
                if (firstOnly) return true;
            }
            foreach (Transform child in m_Transform.m_Children)
                if (child.m_GameObject.Collect(type, includeInactive, list, firstOnly) && firstOnly)
                    return true;
            return false;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options); }

        void Send(string methodName, bool hasValue, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, hasValue, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Calls the method on every MonoBehaviour of an active object, enabled or not.
        bool Deliver(string methodName, bool hasValue, object value)
        {
            if (m_Destroyed || !activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.m_Destroyed)
                    received |= Messages.Send(mb, methodName, hasValue, value);
            }
            return received;
        }

        internal void CollectTree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectTree(list);
        }

        // ---- Find ----

        // "A" finds any active object named A; "A/B" any active B under an A; "/A/B" starts at a root.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in s_Scene)
            {
                if (go.m_Name != parts[parts.Length - 1] || go.m_Destroyed || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && (object)t != null && t.m_GameObject.m_Name == parts[i])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 && (!fromRoot || (object)t == null))
                    return go;
            }
            return null;
        }

        // ---- destruction ----

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            List<GameObject> all = new List<GameObject>();
            CollectTree(all);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour)
                        ((MonoBehaviour)c).RunEndCallbacks();
            foreach (GameObject go in all)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour)
                        ((MonoBehaviour)c).ReleaseRuntime();
                }
                s_Scene.Remove(go);
            }
            m_Transform.Detach();
        }

        internal void RemoveComponent(Component c)
        {
            m_Components.Remove(c);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only name is kept here, while Unity's Scene also gives members such as buildIndex, path and
    /// isLoaded.
    /// </summary>
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }
}
