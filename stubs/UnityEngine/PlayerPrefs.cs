// Stand-in for the Unity engine's PlayerPrefs: kept in the JSON file "playerprefs.txt" in
// Application.persistentDataPath, read on first use (again when that folder changes) and
// written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (s_Values == null || s_File != file)
                    Load(file);
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // This stub writes the file on every change. Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        // {"ints": {...}, "floats": {...}, "strings": {...}}
        public static void Save()
        {
            Dictionary<string, object> values = Values;
            using (FileStream stream = File.Create(s_File))
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                WriteGroup<int>(w, "ints", values, (k, v) => w.WriteNumber(k, v));
                WriteGroup<float>(w, "floats", values, (k, v) => w.WriteNumber(k, v));
                WriteGroup<string>(w, "strings", values, (k, v) => w.WriteString(k, v));
                w.WriteEndObject();
            }
        }

        static void WriteGroup<T>(Utf8JsonWriter w, string group, Dictionary<string, object> values, System.Action<string, T> write)
        {
            w.WriteStartObject(group);
            foreach (KeyValuePair<string, object> pair in values)
                if (pair.Value is T)
                    write(pair.Key, (T)pair.Value);
            w.WriteEndObject();
        }

        static void Load(string file)
        {
            s_File = file;
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    JsonElement group;
                    if (doc.RootElement.TryGetProperty("ints", out group))
                        foreach (JsonProperty p in group.EnumerateObject())
                            s_Values[p.Name] = p.Value.GetInt32();
                    if (doc.RootElement.TryGetProperty("floats", out group))
                        foreach (JsonProperty p in group.EnumerateObject())
                            s_Values[p.Name] = p.Value.GetSingle();
                    if (doc.RootElement.TryGetProperty("strings", out group))
                        foreach (JsonProperty p in group.EnumerateObject())
                            s_Values[p.Name] = p.Value.GetString();
                }
            }
            catch (JsonException e)
            {
                Debug.LogError("PlayerPrefs: can't read " + file + ": " + e.Message);
            }
        }
    }
}
