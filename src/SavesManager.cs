/*
 * Typed wrapper over PlayerPrefs: int, float and string use native prefs, bool is stored as a
 * float 0 or 1, DateTime as its ToBinary value in a string, and any other type as JSON. Creating
 * an instance wipes all prefs when the stored version is below the static version, then records
 * the new version. Every Set saves to disk immediately.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class SavesManager {

    static int version = 1;

    public SavesManager() {
        // A missing version reads as 0, so a first run clears the prefs and then writes 1.
        var savedVersion = Get<int>("version", 0);

        if (savedVersion < version) {
            Clear();
            Set<int>("version", version);
        }
    }

    public void Set<T>(string key, T value) {


        if (typeof(T) == typeof(int)) {
            var data = Convert.ToInt32(value);
            PlayerPrefs.SetInt(key, data);
        } else if (typeof(T) == typeof(float)) {
            var data = Convert.ToSingle(value);
            PlayerPrefs.SetFloat(key, data);
        } else if (typeof(T) == typeof(bool)) {
            int boolNum = Convert.ToInt32(value);
            // true is saved as 1f and false as 0f; Get<bool> reads the value back as a float.
            PlayerPrefs.SetFloat(key, boolNum);
        } else if (typeof(T) == typeof(string)) {
            PlayerPrefs.SetString(key, value.ToString());
        } else if (typeof(T) == typeof(DateTime)) {
            var date = Convert.ToDateTime(value);
            PlayerPrefs.SetString(key, date.ToBinary().ToString());
        } else {

            string json = SerializeFactory<NewtonSoftSerializer>.Serialize(value);
            PlayerPrefs.SetString(key, json);
        }
        PlayerPrefs.Save();
    }

    public T Get<T>(string key) {

        object matchValue = null;

        if (typeof(T) == typeof(int)) {
            matchValue = PlayerPrefs.GetInt(key);
        } else if (typeof(T) == typeof(string)) {
            matchValue = PlayerPrefs.GetString(key);
        } else if (typeof(T) == typeof(float)) {
            matchValue = PlayerPrefs.GetFloat(key);
        } else if (typeof(T) == typeof(bool)) {
            matchValue = PlayerPrefs.GetFloat(key);
            // Any nonzero float reads as true.
            matchValue = Convert.ToBoolean(matchValue);
        } else if (typeof(T) == typeof(DateTime)) {

            // Throws if the stored text is not a whole number.
            long parsedDate = Convert.ToInt64(PlayerPrefs.GetString(key));

            matchValue = DateTime.FromBinary(parsedDate);

        } else {

            string json = PlayerPrefs.GetString(key, string.Empty);
            // Non-primitive values return straight from deserialization and skip the conversion
            // below.
            return SerializeFactory<NewtonSoftSerializer>.Deserialize<T>(json);
   

        }

        return (T)Convert.ChangeType(matchValue, typeof(T));
    }

    public T Get<T>(string key, T defaultValue) {
        // The default is used when the key is missing or the value read is null; for value types a
        // stored 0 or false is returned as it is.
        T key_value = HasKey(key) ? Get<T>(key) : defaultValue;
        return key_value != null ? key_value : defaultValue;
    }
 
    public bool HasKey(string key) {
        return PlayerPrefs.HasKey(key);
    }

    public void Clear() {
        // Deletes every PlayerPrefs key, including keys written outside this class.
        PlayerPrefs.DeleteAll();
    }
}
