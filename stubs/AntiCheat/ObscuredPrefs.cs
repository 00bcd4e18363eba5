// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (Anti-Cheat Toolkit): typed values stored obscured through UnityEngine.PlayerPrefs under the same keys.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each value is kept in PlayerPrefs as a string: base64 of the UTF-8 text "type tag + ':' + value"
    /// XOR-ed with a fixed key. A value read back with another type than it was stored with, or one
    /// that is not obscured, gives the default.
    /// </summary>
    public static class ObscuredPrefs
    {
        static readonly byte[] cryptoKey = Encoding.UTF8.GetBytes("p7#Qe!v2Lx9$kR4m");

        public static void SetInt(string key, int value) { Store(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            var s = Read(key, 'i');
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value) { Store(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            var s = Read(key, 'f');
            return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetLong(string key, long value) { Store(key, 'l', value.ToString(CultureInfo.InvariantCulture)); }

        public static long GetLong(string key, long defaultValue = 0L)
        {
            long v;
            var s = Read(key, 'l');
            return s != null && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Store(key, 's', value ?? ""); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Read(key, 's') ?? defaultValue;
        }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

        /// <summary>ObscuredPrefs share PlayerPrefs' store, so this clears every plain pref too.</summary>
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }

        public static void Save() { PlayerPrefs.Save(); }

        static void Store(string key, char type, string text)
        {
            PlayerPrefs.SetString(key, Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(type + ":" + text))));
        }

        /// <summary>The stored text of the key if it holds a value of that type, else null.</summary>
        static string Read(string key, char type)
        {
            if (!PlayerPrefs.HasKey(key)) return null;
            var stored = PlayerPrefs.GetString(key, null);
            if (string.IsNullOrEmpty(stored)) return null;
            string plain;
            try { plain = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored))); }
            catch (FormatException) { return null; }
            return plain.Length >= 2 && plain[0] == type && plain[1] == ':' ? plain.Substring(2) : null;
        }

        static byte[] Xor(byte[] data)
        {
            var result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) result[i] = (byte)(data[i] ^ cryptoKey[i % cryptoKey.Length]);
            return result;
        }
    }
}
