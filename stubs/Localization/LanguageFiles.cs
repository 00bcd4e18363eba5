// Stand-in for the translation data of Lean Localization and Smart Localization: the game's language files read from Resources.
//
// File format: one file a language at the Resources path "Languages/<LanguageName>" (e.g.
// Resources/Languages/English.txt), read as a TextAsset. Each line is `key = value`: the key is
// everything before the first '=', the value everything after it, both trimmed (keys may hold
// spaces and underscores; values may hold '='). Blank lines and lines starting with '#' are
// skipped; in a value, \n stands for a line break. A later line with the same key wins.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean.Localization
{
    internal static class LanguageFiles
    {
        const string Folder = "Languages";
        const string PreferredDefault = "English";

        static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();
        static string loadedFrom;

        /// <summary>"English" if that file exists, else the first language file, else null.</summary>
        internal static string DefaultLanguage
        {
            get
            {
                var names = Resources.LoadAll<TextAsset>(Folder).Select(a => a.name).ToList();
                if (names.Contains(PreferredDefault)) return PreferredDefault;
                return names.FirstOrDefault();
            }
        }

        /// <summary>The key/text table of a language, or null when there is no file for it.</summary>
        internal static Dictionary<string, string> Get(string language)
        {
            if (string.IsNullOrEmpty(language)) return null;
            if (loadedFrom != Resources.Root)
            {
                tables.Clear();
                loadedFrom = Resources.Root;
            }
            Dictionary<string, string> table;
            if (tables.TryGetValue(language, out table)) return table;
            var asset = Resources.Load<TextAsset>(Folder + "/" + language);
            table = asset == null ? null : Parse(asset.text);
            tables[language] = table;
            return table;
        }

        static Dictionary<string, string> Parse(string text)
        {
            var table = new Dictionary<string, string>();
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                var key = line.Substring(0, eq).Trim();
                if (key.Length == 0) continue;
                table[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
            return table;
        }
    }
}
