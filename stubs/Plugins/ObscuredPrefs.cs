// Stand-in for the Anti-Cheat Toolkit plug-in (CodeStage.AntiCheat.ObscuredTypes): ObscuredPrefs kept through PlayerPrefs, not obscured.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>PlayerPrefs under the same keys: a bool is an int 0/1, a Color the string "r;g;b;a".</summary>
    public static class ObscuredPrefs
    {
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static void Save() { PlayerPrefs.Save(); }

        /// <summary>A missing or unreadable key reads as a zero Color.</summary>
        public static Color GetColor(string key)
        {
            string[] parts = PlayerPrefs.GetString(key).Split(';');
            float[] c = new float[4];
            for (int i = 0; parts.Length == 4 && i < 4; i++)
            {
                float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]);
            }
            return new Color(c[0], c[1], c[2], c[3]);
        }

        public static void SetColor(string key, Color value)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            PlayerPrefs.SetString(key, value.r.ToString("R", inv) + ";" + value.g.ToString("R", inv) + ";"
                + value.b.ToString("R", inv) + ";" + value.a.ToString("R", inv));
        }
    }
}
