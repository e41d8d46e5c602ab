/*
 * Waits until every file listed in a folder's local files.txt exists, then loads a named asset
 * bundle and hands it to the caller. It loads from the packaged content path when a packaged list
 * is readable, and from local storage otherwise. Loading goes through DownloadAndSave.loadAB, and
 * the result is routed back through a callback stored under the folder and bundle name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LuaFramework;
using UnityEngine;
using UnityEngine.Networking;
public class LoadSource : Singleton<LoadSource>
{//得到是否下载完成
    /// <summary>
    /// Same list walk as GameManager.CheckIsDowned, but without the empty-file check, so a
    /// zero-length file counts as present.
    /// </summary>
    private bool checkIsDone(string ABPath)
    {
        string dataPath = Util.DataPath + ABPath;
        if (!File.Exists(dataPath + "files.txt"))
        {
            return false;
        }

        string[] strFile = File.ReadAllLines(dataPath + "files.txt");
        for (int i = 0; i < strFile.Length; i++)
        {
            if (string.IsNullOrEmpty(strFile[i]))
                continue;

            string filePath = strFile[i].Split('|')[0];
            string localfile = (dataPath + filePath).Trim();
            if (!IsUnderFolder(dataPath, localfile))
                continue;
            if (!File.Exists(localfile))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsUnderFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }
    //while循环判断是否下载完成，是：loadset 不是，再次尝试
    IEnumerator checkDid(string abPath, string abName, Action<AssetBundle> dothing = null)
    {
        // Checks once a second until the local list is complete.
        bool did = false; while (!checkIsDone(abPath))
        {
            yield return new WaitForSeconds(1);
        }
        yield return StartCoroutine(judgeRoad(abPath, abName, (get) =>
        {
            did = true;
            dothing?.Invoke(get);
        }));

        // did is set only when the loaded bundle reaches the callback. Until then the load is
        // retried every 0.1 seconds.
        while (!did)
        {
            yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine(judgeRoad(abPath, abName, (get) =>
            {
                did = true;
                dothing?.Invoke(get);
            }));
        }
    }

    public void loadSource(string abPath, string abName, Action<AssetBundle> dothing = null)
    {
        StartCoroutine(checkDid(abPath, abName, dothing));
    }



    /// <summary>
    /// Keyed by folder plus bundle name. A later request for the same bundle replaces the earlier
    /// callback.
    /// </summary>
    Dictionary<string, Action<AssetBundle>> doget = new Dictionary<string, Action<AssetBundle>>();
    IEnumerator judgeRoad(string abPath, string abName, Action<AssetBundle> dothing = null)
    {

        string dataPath = Util.AppContentPath() + abPath + "files.txt";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dataPath = "file://" + Util.AppContentPath() + abPath + "files.txt";
        }
        Log.Debug("load-1:" + dataPath);
        WWW wwwflie = new WWW(dataPath);
        yield return wwwflie;
        // If no packaged list is readable, the bundle is read from the local data folder instead.
        if (!string.IsNullOrEmpty(wwwflie.error))
        {
            dataPath = "file://" + Util.DataPath + "/" + abPath + abName;
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                dataPath = "file://" + Util.AppContentPath() + abPath + abName;
            else
                dataPath = Util.AppContentPath() + abPath + abName;
        }
        wwwflie.Dispose();
        if (dothing != null)
        {

            doget[abPath + abName] = dothing;
        }
        yield return StartCoroutine(DownloadAndSave.Instance.loadAB(dataPath, GetedAB, abPath + abName));

    }

    /// <summary>
    /// Looks up the callback stored under keyGet by judgeRoad and passes it the bundle.
    /// </summary>
    void GetedAB(AssetBundle ab, string keyGet)
    {
        if (doget != null)
        {
            doget[keyGet](ab);
        }

    }




    void Update()
    {



    }

}
