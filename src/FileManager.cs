/*
 * Reads and writes plain, unencrypted text or JSON files through the NewtonSoft serializer
 * factory. Note that the string Save takes (content, path), while the generic Save takes (path,
 * content).
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Manager uses for save and load files from filesystem.
/// </summary>
public class FileManager : MonoBehaviour
{
    public string Load(string filepath)
    {
        // A missing file throws FileNotFoundException instead of returning empty text.
        if(!File.Exists(filepath))
        {
            throw new FileNotFoundException();
        }

        return File.ReadAllText(filepath);
    }

    public T Load <T> (string filepath)
    {
        return SerializeFactory < NewtonSoftSerializer >.Deserialize<T>(Load(filepath));
    }

    public void Save(string fileContent, string filepath)
    {
        var dirPath = Path.GetDirectoryName(filepath);

        // Missing parent folders are created first, so a save into a new folder succeeds.
        if(!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }

        File.WriteAllText(filepath, fileContent);
    }

    public void Save <T> (string filepath, T fileContent)
    {
        var res = SerializeFactory < NewtonSoftSerializer >.Serialize(fileContent);
        Save(res, filepath);
    }

    public T LoadFromResource <T> (string filepath)
    {
        // Resources paths take no extension.
        var tas = Resources.Load(filepath) as TextAsset;
        return SerializeFactory < NewtonSoftSerializer >.Deserialize <T>(tas.text);
    }
}
