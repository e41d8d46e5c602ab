// Stands in for the device-gallery screenshot plug-in: a saved picture is copied into a "Pictures" folder under persistentDataPath.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static IEnumerator SaveExisting(string path, bool log = false)
    {
        if (!File.Exists(path))
        {
            Debug.LogError("ScreenshotManager: no file " + path);
            yield break;
        }
        string dir = Application.persistentDataPath + "/Pictures";
        Directory.CreateDirectory(dir);
        string to = dir + "/" + Path.GetFileName(path);
        File.Copy(path, to, true);
        if (log) Debug.Log("ScreenshotManager saved " + to);
        yield return null;
    }
}
