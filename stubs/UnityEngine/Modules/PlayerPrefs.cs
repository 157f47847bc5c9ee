// Stand-in for UnityEngine's PlayerPrefs (the engine is not on this machine): keys kept in playerprefs.json in Application.persistentDataPath, written on every change; written for this project, not the engine's source.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Player preferences: int, float and string values by key. A key holds one type; reading it
    /// as another type gives the default. The file is
    /// {"key": {"type": "int"|"float"|"string", "value": ...}, ...}. It is read again whenever
    /// Application.persistentDataPath has changed since it was read.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private enum Kind
        {
            Int,
            Float,
            String
        }

        private struct Entry
        {
            public Kind kind;
            public int intValue;
            public float floatValue;
            public string stringValue;
        }

        private static readonly Dictionary<string, Entry> s_Entries = new Dictionary<string, Entry>();
        private static string s_LoadedFrom;

        static PlayerPrefs()
        {
            Engine.Resetting += Forget;
        }

        private static void Forget()
        {
            s_Entries.Clear();
            s_LoadedFrom = null;
        }

        private static string FilePath(string folder)
        {
            return Path.Combine(folder, FileName);
        }

        private static Dictionary<string, Entry> Entries
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (s_LoadedFrom != folder)
                {
                    Load(folder);
                }
                return s_Entries;
            }
        }

        private static void Load(string folder)
        {
            s_Entries.Clear();
            s_LoadedFrom = folder;
            string path = FilePath(folder);
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
                if (root == null)
                {
                    return;
                }
                foreach (KeyValuePair<string, JsonNode> pair in root)
                {
                    JsonObject item = pair.Value as JsonObject;
                    if (item == null || item["type"] == null || item["value"] == null)
                    {
                        continue;
                    }
                    string type = item["type"].GetValue<string>();
                    JsonNode value = item["value"];
                    Entry entry = new Entry();
                    if (type == "int")
                    {
                        entry.kind = Kind.Int;
                        entry.intValue = value.GetValue<int>();
                    }
                    else if (type == "float")
                    {
                        entry.kind = Kind.Float;
                        entry.floatValue = value.GetValue<float>();
                    }
                    else if (type == "string")
                    {
                        entry.kind = Kind.String;
                        entry.stringValue = value.GetValue<string>();
                    }
                    else
                    {
                        continue;
                    }
                    s_Entries[pair.Key] = entry;
                }
            }
            catch (System.Exception exception) when (exception is JsonException || exception is System.InvalidOperationException || exception is System.FormatException)
            {
                Debug.LogWarning("PlayerPrefs: " + path + " could not be read (" + exception.Message + "); starting empty.");
                s_Entries.Clear();
            }
        }

        private static void Write()
        {
            string folder = s_LoadedFrom;
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, Entry> pair in s_Entries)
            {
                JsonObject item = new JsonObject();
                switch (pair.Value.kind)
                {
                    case Kind.Int:
                        item["type"] = "int";
                        item["value"] = pair.Value.intValue;
                        break;
                    case Kind.Float:
                        item["type"] = "float";
                        item["value"] = float.IsFinite(pair.Value.floatValue) ? pair.Value.floatValue : 0f;
                        break;
                    default:
                        item["type"] = "string";
                        item["value"] = pair.Value.stringValue ?? "";
                        break;
                }
                root[pair.Key] = item;
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath(folder), root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetInt(string key, int value)
        {
            Entries[key] = new Entry { kind = Kind.Int, intValue = value };
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Entries[key] = new Entry { kind = Kind.Float, floatValue = value };
            Write();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            Entry entry;
            return Entries.TryGetValue(key, out entry) && entry.kind == Kind.Float ? entry.floatValue : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Entries[key] = new Entry { kind = Kind.String, stringValue = value ?? "" };
            Write();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Entry entry;
            return Entries.TryGetValue(key, out entry) && entry.kind == Kind.String ? entry.stringValue : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Entries.ContainsKey(key);
        }

        /// <summary>Removes every key and empties the file.</summary>
        public static void DeleteAll()
        {
            Entries.Clear();
            Write();
        }

        /// <summary>Writes the keys to the file (every change already does).</summary>
        public static void Save()
        {
            if (Entries != null)
            {
                Write();
            }
        }
    }
}
