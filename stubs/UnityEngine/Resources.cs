// Stand-in for the Unity engine's Resources, TextAsset and AssetBundle. Resources.Load reads
// Application.dataPath/Resources: data files (.json, .bytes, .txt) are TextAssets, a .txt panel
// layout asked for as a GameObject is a prefab built from it, and art that is not in the
// repository comes back as a blank placeholder of the asked type.
//
// Layout format: one node a line, its path relative to the prefab root (parents implied; "."
// is the root), then the names of its components, e.g. "TR/Panel/Button1/Label UILabel".
// A leading '-' makes the node start inactive. '#' starts a comment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes;
            m_Name = name;
        }

        public byte[] bytes { get { return m_Bytes; } }

        // UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        public override string ToString() { return text; }
    }

    public class AssetBundle : Object
    {
        internal AssetBundle() { }

        public Object mainAsset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] s_DataExtensions = { ".json", ".bytes", ".txt" };
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Loaded.TryGetValue(key, out cached) && cached != null)
                return cached;
            Object asset = Find(path, type);
            if (asset != null)
                s_Loaded[key] = asset;
            return asset;
        }

        static Object Find(string path, Type type)
        {
            string baseName = Path.Combine(Application.dataPath, "Resources", path);
            string assetName = Path.GetFileName(path);
            string file = null;
            foreach (string ext in s_DataExtensions)
            {
                if (File.Exists(baseName + ext))
                {
                    file = baseName + ext;
                    break;
                }
            }

            // An untyped Load gives only a TextAsset, even for a layout file; Unity's untyped Load
            // returns whatever asset lies at the path, such as a prefab.
            if (type == typeof(Object) || type == typeof(TextAsset))
                return file != null ? new TextAsset(File.ReadAllBytes(file), assetName) : null;
            if (type == typeof(GameObject))
                return File.Exists(baseName + ".txt") ? BuildPrefab(baseName + ".txt", assetName) : null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Load<GameObject>(path);
                return prefab != null ? prefab.GetComponent(type) : null;
            }
            if (!typeof(Object).IsAssignableFrom(type) || type == typeof(AssetBundle))
                return null;
            // Art with no file comes back here as a blank object of the asked type; Unity's
            // Resources.Load returns null when nothing lies at the path.
            return Placeholder(type, assetName);
        }

        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Texture))
                type = typeof(Texture2D);
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (MemberAccessException)
            {
                return null;
            }
            o.m_Name = name;
            return o;
        }

        static GameObject BuildPrefab(string file, string rootName)
        {
            GameObject root = new GameObject(rootName, true);
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;

                string nodePath = words[0];
                bool inactive = nodePath.StartsWith("-");
                if (inactive) nodePath = nodePath.Substring(1);
                GameObject node = root;
                foreach (string part in nodePath.Split('/'))
                {
                    if (part.Length == 0 || part == ".") continue;
                    Transform child = node.transform.Find(part);
                    if (child == null)
                    {
                        GameObject go = new GameObject(part, true);
                        go.transform.Attach(node.transform);
                        child = go.transform;
                    }
                    node = child.gameObject;
                }
                if (inactive) node.m_ActiveSelf = false;

                for (int i = 1; i < words.Length; i++)
                {
                    Type t = ComponentType(words[i]);
                    if (t == null)
                        throw new FormatException(file + ":" + (n + 1) + ": unknown component '" + words[i] + "'");
                    node.AddComponent(t);
                }
            }
            return root;
        }

        // A component class by name: the global namespace first, then UnityEngine.
        static Type ComponentType(string name)
        {
            Type found;
            if (s_ComponentTypes.TryGetValue(name, out found))
                return found;
            foreach (string fullName in new[] { name, "UnityEngine." + name })
            {
                foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = asm.GetType(fullName);
                    if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        s_ComponentTypes[name] = t;
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
