// Stand-in for the Unity engine's Object: the base of every engine object, with its life
// (fake null once destroyed), Destroy at the end of the frame, Instantiate as a deep copy of a
// hierarchy, and the scene-wide FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        int m_InstanceId = ++s_NextInstanceId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        // False once destroyed; a component also needs an object to live on.
        internal virtual bool IsAlive { get { return !m_Destroyed; } }

        // Loaded assets (prefabs) are not in the scene and may not be destroyed.
        internal virtual bool IsAsset { get { return false; } }

        public override int GetHashCode() { return m_InstanceId; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return CompareBaseObjects(this, other as Object);
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return !a.IsAlive;
            if (aNull) return !b.IsAlive;
            return ReferenceEquals(a, b);
        }

        // ---- destruction ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null || !CanDestroy(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null || !CanDestroy(obj)) return;
            obj.DestroyNow();
        }

        static bool CanDestroy(Object obj)
        {
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return false;
            }
            if (obj.IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return false;
            }
            return true;
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        // Keeps a root object (or a component's root object) through level loads: it then lies in
        // the scene "DontDestroyOnLoad" (GameObject.scene). A child object is not kept, as in Unity.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if ((object)go == null) return;
            if ((object)go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                go.m_KeptOnLoad = true;
        }

        // ---- scene queries ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type))
                return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindAll(typeof(T)))
                list.Add((T)o);
            return list.ToArray();
        }

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in GameObject.s_Scene.ToArray())
            {
                if (!go.IsAlive || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- instantiation ----

        public static Object Instantiate(Object original) { return Clone(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false); }

        static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject;
            if (source == null && original is Component)
                source = ((Component)original).gameObject;
            if (source == null)
            {
                // A plain asset (texture, material, ...): a field-for-field copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceId = ++s_NextInstanceId;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneNode(source, map, made);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);

            root.m_Name = source.m_Name + "(Clone)";
            Transform rt = root.transform;
            Transform st = source.transform;
            if (parent == null || worldPositionStays)
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
            }
            if (parent != null)
                rt.SetParent(parent, worldPositionStays);

            // Only now does the copy join the scene and start its life.
            foreach (GameObject go in made)
            {
                go.m_IsAsset = false;
                GameObject.s_Scene.Add(go);
            }
            root.RefreshSubtree();
            return map[original];
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(src.m_Name, true);
            made.Add(go);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components.ToArray())
                if (!(c is Transform))
                    map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in src.transform.m_Children.ToArray())
                CloneNode(child.gameObject, map, made).transform.Attach(go.transform);
            return go;
        }

        // Copies the component's own fields (those of the game's classes and of the engine's
        // component classes; not the engine's bookkeeping). Delegates and [NonSerialized] fields
        // keep the value the constructor gave them, as in Unity; references into the copied
        // hierarchy are pointed at the copy; arrays, lists and dictionaries are copied.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields are read by reflection whatever their access, so a private field
                    // without [SerializeField] is copied too; Unity's Instantiate copies only
                    // serialized fields and leaves the rest at the value the constructor gave
                    // them.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            if (src is Behaviour)
                ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (value is Array)
            {
                Array copy = (Array)((Array)value).Clone();
                if (copy.Rank == 1 && !type.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // A dictionary is copied entry for entry into a new one, with its entries not pointed
            // at the copy; Unity does not serialize dictionaries, so in a Unity clone such a field
            // keeps its initializer value, or null.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return type.GetConstructor(new Type[] { typeof(IDictionary<,>).MakeGenericType(type.GetGenericArguments()) }).Invoke(new object[] { value });
            // Any other reference, such as an instance of a plain [Serializable] class, is shared
            // by the original and the copy here; Unity gives the copy its own instance.
            return value;
        }
    }
}
