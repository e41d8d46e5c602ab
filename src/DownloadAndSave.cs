/*
 * Loads asset bundles through WWW, caches them by URL, and downloads raw files with
 * UnityWebRequest into Util.DataPath. loadAB reports progress to MessageTip and passes the bundle
 * and the caller's key to an optional callback. Unload releases every cached bundle and empties
 * the cache. Update keeps pushing the progress of the latest WWW load until it reaches 1. Both
 * loaders return IEnumerator and must be driven as coroutines.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using LuaFramework;

public class DownloadAndSave : Singleton<DownloadAndSave>
{

    WWW getLoad = null;

    /// <summary>
    /// Unload(true) also destroys objects already loaded from each bundle. Null entries are
    /// skipped.
    /// </summary>
    public void Unload()
    {
        foreach(var m in pathAndAB)
        {
            if(m.Value!=null)
            m.Value.Unload(true);
        }

        pathAndAB.Clear();
    }

    public Dictionary<string, AssetBundle> pathAndAB = new Dictionary<string, AssetBundle>();
    public IEnumerator loadAB(string url,Action<AssetBundle,string> Do = null,string key = "")
    {
        // On a cache hit the callback runs at once and no download starts.
        if (pathAndAB.ContainsKey(url))
        {
            if (Do != null)
            {
                Do(pathAndAB[url],key);
            }

            yield break;
        }

        url = Uri.EscapeUriString(url);
        WWW load = new WWW(url);
        getLoad = load;
        loadStartTime = Time.time;
        yield return load;

        if (!(load.isDone))
        {
            Debug.Log("进度：" + load.progress);
            Singleton<MessageTip>.Instance.ShowLoadProess(load.progress);
        }

        if (load.isDone)
        {
            Singleton<MessageTip>.Instance.ShowLoadProess(1);
            if (!string.IsNullOrEmpty(load.error))
            {
                Debug.Log(load.error + ":" + url);

            }
            else
            {
                // Another load for the same URL may have finished while this one waited. The
                // bundle it cached is reused instead of reading this download's bundle.
                if (pathAndAB.ContainsKey(url))
                {
                    if (Do != null)
                    {
                        Do(pathAndAB[url], key);
                    }

                    yield break;
                }

                try
                {
                    var bundle = load.assetBundle;

                    // If the download yields no bundle, a cached bundle whose name appears in the
                    // URL is used instead. With several matches, the last one enumerated wins.
                    // With no match, null is cached and passed to the callback.
                    if (bundle == null)
                    {
                        foreach (var m in pathAndAB)
                        {
                            if (m.Value != null && url.Contains(m.Value.name))
                            {
                                bundle = m.Value;
                            }
                        }

                    }

                    
                        pathAndAB[url] = bundle;

                        if (Do != null)
                        {
                            Do(bundle, key);
                        }

                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }

            }

        }
    }

    float loadStartTime = -1;
    void Update()
    {
        if (getLoad != null)
        {
            Singleton<MessageTip>.Instance.ShowLoadProess(getLoad.progress);

            // Clearing the field stops Update from reporting once this load reaches full progress.
            if (getLoad.progress == 1)
            {
                getLoad = null;
            }
        }
    }

    public IEnumerator mDownloadAndSave(string url, string name, Action<bool, string> Finish = null)
    {
        url = Uri.EscapeUriString(url);
        string progress = string.Empty;
        bool IsDown = false;
        UnityWebRequest www = UnityWebRequest.Get(url);

        // The request has not been sent yet at this point. Sending happens at the yield inside the
        // loop.
        if (www.isNetworkError)
        {
            Debug.Log("error:" + www.error);
        }

        while (!www.isDone)
        {
            Debug.Log(www.downloadProgress);
            // For example, a downloadProgress of 0.42 gives "42%".
            progress = ((int)(www.downloadProgress * 100) % 100) + "%";
            if (Finish != null)
            {
                Finish(IsDown, progress);
            }
            // Yielding the send operation waits for the whole request, so the loop body normally
            // runs once and reports the progress seen before sending.
            yield return www.SendWebRequest();
        }

        if (www.isDone)
        {
            progress = "100%";


            // The second value passed to Finish is the data path, not a percentage.
            progress = Util.DataPath;
            byte[] getdata = www.downloadHandler.data;
            // Short-circuiting means SaveAssets runs only when there was no network or HTTP error.
            // The result is true only if saving also succeeds.
            IsDown = !www.isNetworkError && !www.isHttpError && SaveAssets(Util.DataPath, name, getdata);


            if (Finish != null)
            {
                Finish(IsDown, progress);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Writes the bytes to path//name only when no file exists there. An existing file is left
    /// untouched and still counts as success. Any exception while creating or writing the file
    /// returns false.
    /// </summary>
    public bool SaveAssets(string path, string name, byte[] bytes)
    {
        FileInfo t = new FileInfo(path + "//" + name);
        if (!t.Exists)
        {
            FileStream f = null;
            try
            {
                f = t.Create();
                f.Write(bytes, 0, bytes.Length);
                f.Close();
                f.Dispose();
                return true;
            }
            catch
            {
                if (f != null) f.Close();
                return false;
            }
        }

        return true;
    }
}
