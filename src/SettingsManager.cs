/*
 * Stores typed settings in ObscuredPrefs. Int, float, long and string use the matching prefs call,
 * bool is kept as a float of 0 or 1, DateTime is kept as the string of its ToBinary value, and any
 * other type is kept as JSON from the Newtonsoft serializer. Each Set saves at once. The
 * constructor wipes all stored prefs when the saved version is below the current one, then records
 * the new version.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SettingsManager : ISettingsManager, IManager 
{
	/// <summary>
	/// Raising this number clears every saved key the next time the manager is constructed.
	/// </summary>
	private int version = 22;
	public SettingsManager()
	{
		var savedVersion = Get<int>("version", 0);
		if (savedVersion < version)
		{
			Clear();
			Set("version",version);
		}
	}
	public void Set <T> (string key, T value)
	{
		if (typeof(T) == typeof(int))
		{
			var intVal = Convert.ToInt32(value);
			ObscuredPrefs.SetInt (key, intVal);
		} 
		else if (typeof(T) == typeof(float))
		{
			var floatVal = Convert.ToSingle(value);
			ObscuredPrefs.SetFloat (key, floatVal);
		} 
		else if (typeof(T) == typeof(long))
		{
			var longVal = Convert.ToInt64(value);
			ObscuredPrefs.SetLong(key, longVal);
		}
		else if (typeof(T) == typeof(bool))
		{
			// True becomes 1 and false becomes 0, written with SetFloat. Get reads the value with
			// GetFloat and converts any nonzero value to true.
			var boolVal = Convert.ToInt32(value);
			ObscuredPrefs.SetFloat(key, boolVal);
		}
		else if (typeof(T) == typeof(string))
		{
			ObscuredPrefs.SetString(key, value.ToString());
		}
		else if (typeof(T) == typeof(DateTime))
		{
			DateTime date = Convert.ToDateTime(value);
			ObscuredPrefs.SetString(key, date.ToBinary().ToString());
		}
		else
		{
			var objStr = SerializeFactory<NewtonSoftSerializer>.Serialize(value);
			ObscuredPrefs.SetString (key,objStr);
		}

		ObscuredPrefs.Save();
	}



	public T Get <T> (string key)
	{
		object obj = null;
		if (typeof(T) == typeof(int))
			obj = ObscuredPrefs.GetInt(key);
		else if (typeof(T) == typeof(string))
			obj = ObscuredPrefs.GetString(key);
		else if (typeof(T) == typeof(float))
			obj = ObscuredPrefs.GetFloat(key);
		else if (typeof(T) == typeof(long))
		{
			obj = ObscuredPrefs.GetLong(key);
		}
		else if (typeof(T) == typeof(bool))
		{
			obj = ObscuredPrefs.GetFloat(key);
			obj = Convert.ToBoolean(obj);
		}
		else if (typeof(T) == typeof(DateTime))
		{
			// Reverses the ToBinary encoding used by Set, so the stored string must be numeric.
			long binaryDate =  Convert.ToInt64(ObscuredPrefs.GetString(key));
			obj = DateTime.FromBinary(binaryDate);
		
		}
		else
		{
			var objStr =  ObscuredPrefs.GetString (key, string.Empty);
			return  SerializeFactory<NewtonSoftSerializer>.Deserialize<T>(objStr);
		}
		
		return (T)Convert.ChangeType(obj, typeof(T));
	}
	
	public T Get <T> (string key, T defaultValue)
	{
		// The default is returned when the key is missing, or when the stored value comes back as
		// null.
		var val = HasKey(key) ? Get<T>(key) : defaultValue;
		return val != null ? val : defaultValue;
	}

	public bool HasKey (string key)
	{
		return ObscuredPrefs.HasKey (key);
	}

	public void Clear ()
	{
		ObscuredPrefs.DeleteAll ();
	}
}
