// Stand-in for GooglePlayDownloader (Google Play OBB Downloader plugin): finds the app's expansion files in the "obb" folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
    /// <summary>The app's expansion folder. It holds only this app's files, as the device's Android/obb/&lt;package&gt; does.</summary>
    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "obb");
    }

    /// <summary>The main.&lt;version&gt;.&lt;package&gt;.obb file in the folder (the newest version), or null when there is none.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        return FindObb(expansionFilePath, "main");
    }

    /// <summary>The patch.&lt;version&gt;.&lt;package&gt;.obb file in the folder (the newest version), or null when there is none.</summary>
    public static string GetPatchOBBPath(string expansionFilePath)
    {
        return FindObb(expansionFilePath, "patch");
    }

    static string FindObb(string folder, string kind)
    {
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return null;
        string best = null;
        long bestVersion = -1;
        foreach (var file in Directory.GetFiles(folder, kind + ".*.obb"))
        {
            // kind.<version code>.<package name>.obb
            var parts = Path.GetFileName(file).Split('.');
            long version;
            if (parts.Length < 4 || !long.TryParse(parts[1], out version)) continue;
            if (version > bestVersion)
            {
                bestVersion = version;
                best = file;
            }
        }
        return best;
    }
}
