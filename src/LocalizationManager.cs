/*
 * Reads and writes per-language text files kept in a project folder, each line holding a key and
 * its text joined by '_'. LoadLocalizationFiles turns every .txt file there into a
 * LocalizatonModel keyed by file name. AddNewKey adds one key to every model, and SaveKeyToFiles
 * then rewrites each file from its model, so adding a key is a load, modify and save round trip
 * across all languages. The MonoBehaviour part keeps a single persistent instance and passes
 * language codes on to LeanLocalization.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lean.Localization;
using SmartLocalization;
using UnityEngine;

[System.Serializable]
public class LocalizatonModel
{
    public Languages language;
    public Dictionary<string, string> dictionary = new Dictionary<string, string>();

    public LocalizatonModel(List<string> fileLines, Languages languageName)
    {
        if (dictionary != null)
        {
            dictionary.Clear();
        }
        foreach (var line in fileLines)
        {
            // The key is the text before the last '_', as keys such as WRONG_MOVE hold underscores.
            // A duplicate key throws from Dictionary.Add.
            if (line.Contains("_"))
            {
                // Example: 'WRONG_MOVE_Wrong move' gives key 'WRONG_MOVE' and text 'Wrong move'; a
                // '_' inside the text would move the split there instead. Lines without any '_'
                // are skipped.
                int separatorIndex = line.LastIndexOf('_');
                dictionary.Add(line.Substring(0, separatorIndex), line.Substring(separatorIndex + 1));
            }
        }
        language = languageName;
    }

    public LocalizatonModel()
    {
    }

    /// <summary>
    /// Leaves an existing key's text untouched; only a key not yet present gets defaultValue.
    /// </summary>
    public void AddNewKey(string key, string defaultValue = "")
    {
        if (!dictionary.ContainsKey(key))
        {
            dictionary.Add(key, defaultValue);
        }
    }

    /// <summary>
    /// Overwrites the text of an existing key, and otherwise adds the key with this text.
    /// </summary>
    public void UpdateValue(string key, string value)
    {
        if (dictionary.ContainsKey(key))
        {
            dictionary[key] = value;
        }
        else
        {
            AddNewKey(key, value);
        }
    }
}

public class LocalizationManager : MonoBehaviour
{
    private static string patchToLocalizationFilesFolder =
        "Assets/Localization_MG/LocalizationFiles/";

    public static LocalizationManager ins;
    public const string USER_LANGUAGE = "USER_LANGUAGE";

    public LanguageManager langManager;
    public string currentLanguage = "uk";

    public LeanLocalization leanLocalization;

    void Start()
    {
        // A later duplicate destroys itself, so only the first instance stays reachable through
        // ins across scene loads.
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else Destroy(this.gameObject);

        langManager = LanguageManager.Instance;
    }

    public static void AddNewKey(string newKeyName, string newKeyDefaultValue)
    {
        var localizationFiles = LoadLocalizationFiles();
        // add new key to all files
        foreach (KeyValuePair<string, LocalizatonModel> fileNameText in localizationFiles)
        {
            // Keys already present keep their text in every language file; only files lacking the
            // key receive the default.
            if (fileNameText.Value != null)
            {
                fileNameText.Value.AddNewKey(newKeyName, newKeyDefaultValue);
            }
            else
            {
                var newLocalizatonModel = new LocalizatonModel();
                newLocalizatonModel.AddNewKey(newKeyName, newKeyDefaultValue);
                localizationFiles[fileNameText.Key] = newLocalizatonModel;
            }
        }
        //save files
        SaveKeyToFiles(localizationFiles);
    }

    public static void SaveKeyToFiles(Dictionary<string, LocalizatonModel> lm)
    {
        foreach (KeyValuePair<string, LocalizatonModel> fileInfo in lm)
        {
            // The target file name comes from the model's language enum name, not from the key in
            // lm. Each file is replaced whole, with one 'key_value' line per dictionary entry.
            var filename =
                string.Format("{0}/{1}.txt", patchToLocalizationFilesFolder, fileInfo.Value.language);
            List<string> text = new List<string>();
            if (fileInfo.Value.dictionary != null)
            {
                foreach (KeyValuePair<string, string> s in fileInfo.Value.dictionary)
                {
                    text.Add(string.Format("{0}_{1}", s.Key, s.Value));
                }
            }
            File.WriteAllLines(filename, text.ToArray()); // write
        }
    }

    public void SelectLanguage(string langCode)
    {
        Debug.Log("select language: " + langCode);
        leanLocalization.SetCurrentLanguage(langCode);
    }

    public static Dictionary<string, LocalizatonModel> LoadLocalizationFiles()
    {
        var dict = new Dictionary<string, LocalizatonModel>();
        // The folder path is relative, so Directory.GetFiles resolves it against the process
        // working directory.
        string[] filesList = Directory.GetFiles(patchToLocalizationFilesFolder, "*.txt");
        foreach (string filename in filesList)
        {
            string[] temp = filename.Split('/');
            string fileName = temp[temp.Length - 1];

            fileName = fileName.Replace(".txt", string.Empty);
            // The file name without '.txt' must parse as a Languages member, or Enum.Parse throws;
            // it also becomes the dictionary key, so 'X.txt' is stored under 'X'.
            dict.Add(fileName,
                new LocalizatonModel(File.ReadAllLines(filename).ToList<string>(), (Languages) System.Enum.Parse(
                    typeof(Languages), fileName)));
            Debug.Log("filename" + fileName);
        }
        return dict;
    }
}
