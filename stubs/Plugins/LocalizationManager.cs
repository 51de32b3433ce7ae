// Stand-in for the I2 Localization plug-in (I2.Loc): LocalizationManager reading the languages and terms from Resources/Languages.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Languages.txt is tab-separated: a row "Term" + language names, a row "Code" + their codes,
    /// then a row per term. The first language is current at start.
    /// </summary>
    public static class LocalizationManager
    {
        static List<string> names, codes;
        static Dictionary<string, string[]> terms;
        static int current;

        public static string CurrentLanguage
        {
            get { Load(); return names.Count > 0 ? names[current] : ""; }
            set { Load(); Select(names.IndexOf(value)); }
        }

        /// <summary>Setting a code selects its language; an unknown or empty code changes nothing.</summary>
        public static string CurrentLanguageCode
        {
            get { Load(); return codes.Count > 0 ? codes[current] : ""; }
            set { Load(); Select(string.IsNullOrEmpty(value) ? -1 : codes.FindIndex(c => string.Equals(c, value, StringComparison.OrdinalIgnoreCase))); }
        }

        public static List<string> GetAllLanguages() { Load(); return new List<string>(names); }
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true) { Load(); return names.Contains(Language); }

        /// <summary>The term's text in the current language; null for an unknown term.</summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = false)
        {
            Load();
            string[] row;
            return Term != null && terms.TryGetValue(Term, out row) ? (current < row.Length ? row[current] : "") : null;
        }

        static void Select(int index)
        {
            if (index >= 0 && index < names.Count && index != current)
            {
                current = index;
                Debug.Log("[Localization] language " + names[current]);
            }
        }

        static void Load()
        {
            if (terms != null)
            {
                return;
            }
            names = new List<string>();
            codes = new List<string>();
            terms = new Dictionary<string, string[]>();
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages.txt");
            foreach (string[] cells in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(c => c.Length > 1))
            {
                string[] rest = cells.Skip(1).ToArray();
                if (cells[0] == "Term")
                {
                    names.AddRange(rest);
                }
                else if (cells[0] == "Code")
                {
                    codes.AddRange(rest);
                }
                else
                {
                    terms[cells[0]] = rest;
                }
            }
        }
    }
}
