// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in a `key<TAB>type<TAB>value` file. Draws and plays nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>Loaded from Player.PrefsPath at the first access, written there by Save (and Player.Quit).</summary>
    public static class PlayerPrefs
    {
        internal static string path;
        static SortedDictionary<string, object> store;

        internal static void Open(string file)
        {
            path = file;
            store = null;
        }

        internal static SortedDictionary<string, object> Store
        {
            get
            {
                if (store == null)
                {
                    store = new SortedDictionary<string, object>(StringComparer.Ordinal);
                    foreach (string[] p in (path != null && File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        CultureInfo inv = CultureInfo.InvariantCulture;
                        store[Regex.Unescape(p[0])] = p[1] == "int" ? int.Parse(p[2], inv) : p[1] == "float" ? (object)float.Parse(p[2], inv) : Regex.Unescape(p[2]);
                    }
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Store[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Store[key] = value ?? "";
        }

        public static void Save()
        {
            // With no file set, values stay only in memory and nothing is written, whereas Unity's
            // Save writes them to its own storage.
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Store.Select(p => Escape(p.Key) + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                + (p.Value is string s ? Escape(s) : ((IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture))));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }
    }
}
