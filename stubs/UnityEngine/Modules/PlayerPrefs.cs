// Stand-in for UnityEngine's PlayerPrefs (the engine is not on this machine): keys kept in playerprefs.json in Application.persistentDataPath, written on every change; written for this project, not the engine's source.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Player preferences: int and string values by key. A key holds one type; reading it as
    /// another type gives the default. The file is
    /// {"key": {"type": "int"|"string", "value": ...}, ...}. It is read when PlayerPrefs is first
    /// used and again at every engine reset (each scene load starts with one).
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private enum Kind
        {
            Int,
            String
        }

        private struct Entry
        {
            public Kind kind;
            public int intValue;
            public string stringValue;
        }

        private static readonly Dictionary<string, Entry> s_Entries = new Dictionary<string, Entry>();

        static PlayerPrefs()
        {
            Load();
            Engine.Resetting += Load;
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static void Load()
        {
            s_Entries.Clear();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (KeyValuePair<string, JsonNode> pair in JsonNode.Parse(File.ReadAllText(path)).AsObject())
            {
                JsonNode value = pair.Value["value"];
                s_Entries[pair.Key] = pair.Value["type"].GetValue<string>() == "int"
                    ? new Entry { kind = Kind.Int, intValue = value.GetValue<int>() }
                    : new Entry { kind = Kind.String, stringValue = value.GetValue<string>() };
            }
        }

        private static void Write()
        {
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, Entry> pair in s_Entries)
            {
                JsonObject item = new JsonObject();
                if (pair.Value.kind == Kind.Int)
                {
                    item["type"] = "int";
                    item["value"] = pair.Value.intValue;
                }
                else
                {
                    item["type"] = "string";
                    item["value"] = pair.Value.stringValue;
                }
                root[pair.Key] = item;
            }
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetInt(string key, int value)
        {
            s_Entries[key] = new Entry { kind = Kind.Int, intValue = value };
            Write();
        }

        public static void SetString(string key, string value)
        {
            s_Entries[key] = new Entry { kind = Kind.String, stringValue = value };
            Write();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Entry entry;
            return s_Entries.TryGetValue(key, out entry) && entry.kind == Kind.String ? entry.stringValue : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return s_Entries.ContainsKey(key);
        }

        /// <summary>Removes every key and empties the file.</summary>
        public static void DeleteAll()
        {
            s_Entries.Clear();
            Write();
        }

        /// <summary>Writes the keys to the file: every change already has, so there is nothing left to do.</summary>
        public static void Save()
        {
        }
    }
}
