/// <summary>
/// Class for load and save data by json.
/// </summary>
using Assets.Scripts.Common;
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Data files manager.
/// </summary>
public class DataFilesLoader<T>
{
    /// <summary>
    /// Base name with no extension. It is used both for
    /// "&lt;persistentDataPath&gt;/GameDataResources/&lt;name&gt;.json" and for the resource path
    /// "GameDataResources/&lt;name&gt;".
    /// </summary>
    private string _fileName;
    private T _data;

    private EnumJsonSerializer serializer;

    /// <summary>
    /// Loading happens in the constructor, so Data holds the loaded value, or default(T), as soon
    /// as construction returns.
    /// </summary>
    public DataFilesLoader(string fileName, bool createNewIfNotExist = true)
    {
        _fileName = fileName;
        LoadExisting();
    }

    public T Data
    {
        get { return _data; }
    }

    /// <summary>
    /// The shown code only ever sets this to true, and only when UpdateData actually writes a
    /// changed file.
    /// </summary>
    public bool HasUpdate { get; set; }

    /// <summary>
    /// Updates the data.
    /// </summary>
    public void UpdateData(object data)
    {
        // For a reference T, null clears Data and writes nothing.
        _data = (T)data;

        if (_data != null)
        {
            UpdateData();
        }
    }

    /// <summary>
    /// Load data asynchronously.
    /// </summary>
    public void Load(Action callback)
    {
    }

    /// <summary>
    /// Loads existing file.
    /// </summary>
    private void LoadExisting()
    {       
        // The persistent file comes first. When it is missing or empty, the bundled resource text
        // is used.
        string content = LoadFromFileSystem();
        if (string.IsNullOrEmpty(content))
        {
            content = LoadFromResources();
        }

        // Stored text is encrypted JSON: it is AES-decrypted and then deserialized. If that fails
        // for the persistent file, the catch swaps in the resource text.
        try
        {
            if (!string.IsNullOrEmpty(content))
            {
                if (serializer == EnumJsonSerializer.NEWTONSOFT)
                    _data = SerializeFactory<NewtonSoftSerializer>.Deserialize<T>(AES.Decrypt(content));
                else
                    _data = SerializeFactory<NewtonSoftSerializer>.Deserialize<T>(AES.Decrypt(content));
            }
        }
        catch
        {
            content = LoadFromResources();
        }

        // This second pass parses whatever content now holds. After a success it parses the same
        // text again, and after a failure it parses the resource text. An exception here is not
        // caught, so it leaves the constructor.
        if (!string.IsNullOrEmpty(content))
        {
            if (serializer == EnumJsonSerializer.NEWTONSOFT)
                _data = SerializeFactory<NewtonSoftSerializer>.Deserialize<T>(AES.Decrypt(content));
            else
                _data = SerializeFactory<NewtonSoftSerializer>.Deserialize<T>(AES.Decrypt(content));
        }
    }

    /// <summary>
    /// Loads from filesystem.
    /// </summary>
    private string LoadFromFileSystem()
    {
        var filePath = string.Format("{0}/GameDataResources/{1}.json", Application.persistentDataPath, _fileName);

        if (File.Exists(filePath))
        {
            return File.ReadAllText(filePath);
        }

        return string.Empty;
    }

    /// <summary>
    /// Loads from resources.
    /// </summary>
    private string LoadFromResources()
    {
        // Resources paths take no extension. A missing asset gives an empty string, not null.
        var filePath = string.Format("GameDataResources/{0}", _fileName);

        var asset = Resources.Load(filePath) as TextAsset;
        if (asset != null)
        {
            return asset.text;
        }

        return string.Empty;
    }

    /// <summary>
    /// Updates the data.
    /// </summary>
    public void UpdateData()
    {
        string filePath;
        // In the editor the write goes into the project's Resources folder, which changes the
        // bundled default. In a build it goes to the persistent data folder, and the folder is
        // created if needed.
        if (Application.isEditor)
        {
            filePath = string.Format("{0}/Resources/GameDataResources/{1}.json", Application.dataPath, _fileName);
        }
        else
        {
            var directoryPath = Application.persistentDataPath + "/GameDataResources";

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            filePath = string.Format("{0}/{1}.json", directoryPath, _fileName);
        }

        var fileContent = SerializeData();

        var existedFile = LoadFromFileSystem();

        if (string.IsNullOrEmpty(existedFile))
        {
            existedFile = LoadFromResources();
        }

        // The new encrypted text is compared with the stored text, persistent first and then
        // resource. The write is skipped, and HasUpdate is left as is, only when the two strings
        // match exactly.
        if (string.Equals(fileContent, existedFile))
        {
            return;
        }
        HasUpdate = true;
        File.WriteAllText(filePath, fileContent);
    }

    /// <summary>
    /// Serializes to JSON and then AES-encrypts it, which is the same format LoadExisting decrypts.
    /// </summary>
    public string SerializeData()
    {
        if (serializer == EnumJsonSerializer.NEWTONSOFT)
            return AES.Encrypt(SerializeFactory<NewtonSoftSerializer>.Serialize(_data));
        else
            return AES.Encrypt(SerializeFactory<NewtonSoftSerializer>.Serialize(_data));
    }
}
