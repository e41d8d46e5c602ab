/*
 * Makes sure the files listed in a folder's files.txt exist in local storage, then runs the
 * callbacks that were queued for it. CheckExtractResource queues the caller's callback and picks a
 * path. If there is no local list yet, it looks for a packaged list first. Otherwise
 * OnUpdateResource fetches the server list and downloads missing or changed files one at a time,
 * each on its own DownSet thread. The coroutine polls downloadFiles each frame until the thread
 * reports back, while downloadProgress tracks the fraction done per server URL. Both collections
 * are shared with the threads and are guarded by a lock on downloadProgress.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using LuaFramework;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Local paths whose download thread has finished, whether it succeeded or failed. IsDownOK
    /// reads it and DownSet adds to it, always under the downloadProgress lock.
    /// </summary>
    List<string> downloadFiles = new List<string>();
    /// <summary>
    /// Callbacks and their arguments, waiting for Finished. They run in the order they were added.
    /// </summary>
    List<KeyValuePair<Action<object[]> ,object[]>> paramsGet = new List<KeyValuePair<Action<object[]>, object[]>>();
    /// <summary>
    /// Maps a server folder URL to the fraction of its file list handled so far, from 0 to 1. While
    /// a key is present, an update for that URL is running. The key is removed once every file is
    /// counted.
    /// </summary>
    public ConcurrentDictionary<string, float> downloadProgress = new ConcurrentDictionary<string, float>();   // 下载线程也在写

    /// <summary>
    /// Keeps the device screen awake and caps rendering at 30 frames per second.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
    }



    /// <summary>
    /// The callback is queued before any work starts, so it runs only when that work reaches
    /// Finished. A failed update ends without calling Finished, so the callback stays queued. With
    /// checkUpdate false and a local list present, the update coroutine finishes at once without
    /// contacting the server.
    /// </summary>
    public void CheckExtractResource(string ABPath, Action<object[]> doth = null,object[] sended =null,bool checkUpdate = true)
    {
        if (doth != null)
        {
            paramsGet.Add(new KeyValuePair<Action<object[]>, object[]>(doth,sended));
        }
        bool isExists = Directory.Exists(Util.DataPath+ABPath) && File.Exists(Util.DataPath + ABPath + "/files.txt");
        if (isExists)
        {
            StartCoroutine(OnUpdateResource(ABPath, checkUpdate));
            return;
        }
        StartCoroutine(OnExtractResource(ABPath));
    }



    void Update()
    {

    }

    /// <summary>
    /// When the packaged files.txt can be read, the callbacks run with no download. Otherwise it
    /// falls back to the full server update.
    /// </summary>
    IEnumerator OnExtractResource(string ABPath)
    {
        string dataPath = Util.DataPath + ABPath;  //数据目录
        string resPath = Util.AppContentPath() + ABPath;//游戏包资源目录
        string url = resPath + "files.txt";
        string pathc = dataPath + "files.txt";
        Debug.Log(url);
        Debug.Log(pathc);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {

            Debug.Log("文件存在！");
            Finished(ABPath);
            yield break;
        }
        StartCoroutine(OnUpdateResource(ABPath));
    }

    /// <summary>
    /// Drains every queued callback, not only those for ABpath. Each entry is removed after it is
    /// invoked, so a callback that queues a new one will also see it run in this same loop.
    /// </summary>
    void Finished(string ABpath)
    {
        while (paramsGet.Count > 0)
        {
            paramsGet[0].Key.Invoke(paramsGet[0].Value);
            paramsGet.Remove(paramsGet[0]);
        }
    }

    /// <summary>
    /// True only if every listed file that lies under the data folder exists and is non-empty.
    /// Lines outside the folder are ignored, and a missing list counts as not downloaded.
    /// </summary>
    public bool CheckIsDowned(string ABPath)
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

            FileInfo fl = new FileInfo(localfile);
            // An empty file is taken as a broken download. It is deleted so the next update sees
            // it as missing and fetches it again.
            if (fl.Length == 0)
            {
                fl.Delete();
                return false;
            }

        }
        return true;
    }



    public void DownloadImage(string ABPath,string ImgName)
    {
        if (string.IsNullOrEmpty(ImgName))
        {
            return;
        }
        StartCoroutine(DownLoadImgSet(ABPath,ImgName));
    }

    /// <summary>
    /// Does nothing if the image already exists locally. Otherwise it downloads the image on a
    /// thread with a count of 1, so that single file moves its URL's progress straight to 1.
    /// </summary>
    IEnumerator DownLoadImgSet(string ABPath,string ImgName)
    {
        string dataPath = Util.DataPath + ABPath;  //数据目录

        string localfile = dataPath + ImgName;

        if (File.Exists(localfile))
        {
            yield break;
        }
        if (!Directory.Exists(dataPath)) Directory.CreateDirectory(dataPath);

        string url = AppConst.WebUrl + ABPath;

        DownSet downSet = new DownSet(localfile, url + ImgName, 1, url, this);
        new Thread(new ThreadStart(downSet.Receive)).Start();
        // Waits frame by frame until the thread adds this path to downloadFiles.
        while (!IsDownOK(localfile))
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Needs each list line in the form path|md5; the md5 part is read only when a local copy
    /// exists.
    /// </summary>
    IEnumerator OnUpdateResource(string ABPath, bool cheackUPdate = true)
    {
        string resPath = Util.AppContentPath() + ABPath;  //游戏包资源目录
        string dataPath = Util.DataPath + ABPath;  //数据目录
        if (!cheackUPdate && File.Exists(dataPath + "files.txt"))
        {
            Finished(ABPath);
            yield break;
        }
        string url = AppConst.WebUrl + ABPath;
        string random = DateTime.Now.ToString("yyyymmddhhmmss");//加载的时间
        // The current time is appended as a query value, so the URL changes between runs.
        string filePath = url + "files.txt" + "?v=" + random;
        Debug.LogWarning("LoadUpdate---->>>" + filePath);
        WWW www = new WWW(filePath);
        yield return www;
        if (www.error != null)
        {
            OnUpdateFailed(string.Empty);
            yield break;
        }
 
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
     
        // The new list is saved before any file is fetched, so CheckIsDowned and LoadSource judge
        // completeness against it.
        File.WriteAllBytes(dataPath + "files.txt", www.bytes);
        string[] files = www.text.Split('\n');
        // A key already present means another update for this URL is in progress, so this one
        // stops without running callbacks.
        if (downloadProgress.ContainsKey(url))
        {
            yield break;
        }
        // Progress starts at one file's share, for example 1/17 when the list splits into 17
        // lines.
        lock (downloadProgress)
        downloadProgress[url] = 1.0f/files.Length;

        for (int i = 0; i < files.Length; i++)
        {
            if (string.IsNullOrEmpty(files[i])) continue;

            string[] keyValue = files[i].Split('|');
            string filePath1 = keyValue[0];
            string localfile = (dataPath + filePath1).Trim();
            if (!IsUnderFolder(dataPath, localfile))
            {
                Debug.LogWarning("Skip entry outside data path: " + filePath1);
                continue;
            }
            string ab = (resPath + filePath1).Trim();
        
            string path = Path.GetDirectoryName(localfile);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string FileUrl = url + filePath1 + "?v=" + random;
            bool needDownload = false;
            // A copy shipped in the app content path is never downloaded.
            if (File.Exists(ab))
            {
                needDownload = false;
            }
            else
            {
                needDownload = !File.Exists(localfile);
                if (!needDownload)
                {
                    string remoteMd5 = keyValue[1].Trim();
                    string localMd5 = Util.md5file(localfile);
                    needDownload = !remoteMd5.Equals(localMd5);
                    if (needDownload)
                    {
                        // The stale copy is removed before it is downloaded again.
                        File.Delete(localfile);
                    }
                }
            }

            // A skipped file still counts as one file: with n = 17 and progress 2/17, (17 × 2/17 +
            // 1) / 17 = 3/17.
            if (!needDownload)
            lock (downloadProgress)
            {
                //download progress
                float progress = files.Length * downloadProgress[url] + 1;   // 一次进来，  0*0.23529+1 /17   17文件数量 index 进度 像ios下载那种 哪个先安装好就先下哪个
                progress = progress / files.Length;
                downloadProgress[url] = progress;
                // Rounding absorbs float drift; when the count reaches n, the URL is taken out of
                // the progress map.
                if (Mathf.RoundToInt(progress * files.Length) == files.Length)
                {
                    downloadProgress.TryRemove(url, out _);
                }
            }
            if (needDownload)
            {
                Debug.Log(FileUrl);

                // Files are fetched in sequence, because the coroutine waits for each thread
                // before it moves on.
                DownSet downSet = new DownSet(localfile, FileUrl, files.Length, url,this);
                new Thread(new ThreadStart(downSet.Receive)).Start();

                while (!IsDownOK(localfile))
                {
                    yield return new WaitForEndOfFrame();
                }
                // A failed thread deletes its file but still marks it finished, so a missing file
                // here is how failure is detected.
                if (!File.Exists(localfile))   // 下载失败
                {
                    downloadProgress.TryRemove(url, out _);
                    OnUpdateFailed(localfile);
                    yield break;
                }
            }
        }
        yield return new WaitForEndOfFrame();//  就是wait一个单位

        Finished(ABPath);
    }

    /// <summary>
    /// Downloads one URL to one local path on a worker thread. Count is the number of lines in the
    /// list, used to turn byte progress into a share of the whole folder.
    /// </summary>
    private class DownSet
    {
        public GameManager manager;
        string flieUrl;
        string localfile;
        public int buffsize = 1024 * 4;
        

         HttpWebRequest request;
        public float Count = 0;

        string UrlKey;

        public bool isDownLoading = false;
        public DownSet(string getfile, string fileUrl, float getCount, string keyUrl,GameManager getManger)
        {
            flieUrl = fileUrl;
            request = (HttpWebRequest)(WebRequest.Create(fileUrl));
            localfile = getfile;
            Count = getCount;
            UrlKey = keyUrl;

            manager = getManger;
            // Clears any earlier finished mark for this path, so IsDownOK waits for this new
            // download rather than an old one.
            lock (manager.downloadProgress) manager.downloadFiles.Remove(localfile);   // 新的下载：等它下完
        }


        /// <summary>
        /// FileMode.Create truncates any existing file before the download starts.
        /// </summary>
        public void Receive()
        {
            string fileNameExt = this.localfile;
            int length = 0;

            FileStream outputStream = new FileStream(fileNameExt, FileMode.Create);

            Stream myStream = null;
          
   

            float oldProgress = 0;
            float progress = 0;
            float oldCount = 0;
            float newCount = 0;
            try
            {
            
                long countLength = request.GetResponse().ContentLength;//以8s计算时间
                byte[] buffer = new byte[buffsize];
                // The download threads and the main thread share downloadProgress and downloadFiles.
                lock (manager.downloadProgress)
                if (manager.downloadProgress.ContainsKey(UrlKey))
                {
                    // oldCount is the progress when this file starts, and newCount is one file's
                    // share above it. With Count 17 and progress 2/17, that gives (2 + 1) / 17 =
                    // 3/17.
                    newCount = Count * manager.downloadProgress[UrlKey] + 1;
                    newCount = newCount / Count;
                    oldCount = manager.downloadProgress[UrlKey];
                }
                DateTime startTime = DateTime.Now;
                request.AddRange(0, countLength);

                myStream = request.GetResponse().GetResponseStream();
                length = myStream.Read(buffer, 0, buffsize);
                progress = oldProgress / countLength;
                Log.Debug("线程 正在接收 " + length + "/" + localfile);
                while (length > 0)
                {
                    lock (manager.downloadProgress)
                    if (manager.downloadProgress.ContainsKey(UrlKey))
                    {
                        oldProgress += length;
                        progress = oldProgress / countLength;
                        // Moves progress between the two values in step with the bytes received,
                        // so halfway through the file gives 2.5/17.
                        manager.downloadProgress[UrlKey] = oldCount + (newCount - oldCount) * progress;
                    }
                    outputStream.Write(buffer, 0, length);
                    
                    length = myStream.Read(buffer, 0, buffsize);
                }
                outputStream.Close();
                myStream.Close();
                Log.Debug("耗时：" + (DateTime.Now - startTime).Minutes + "分" + (DateTime.Now - startTime).Seconds + "秒");


           
            }
            catch(Exception es)
            {
                Debug.LogError(es.Message);
                outputStream.Close();
                myStream?.Close();
                File.Delete(fileNameExt);   // 没下完的文件不留
            }
            // Runs after success and after failure alike, so the file is counted and marked
            // finished either way and the waiting coroutine is released.
            newCount = Count * oldCount + 1;
            newCount = newCount / Count;
            isDownLoading = false;
            lock (manager.downloadProgress)
            {
            manager.downloadProgress[UrlKey] = newCount;
            Debug.Log("线程 结束!"+UrlKey+"进度："+ newCount);
            // Adding the path here is what makes IsDownOK return true.
            manager.downloadFiles.Add(localfile);
            if (manager.downloadProgress.ContainsKey(UrlKey)&& Mathf.RoundToInt(newCount * Count) == (int)Count)
            {
                manager.downloadProgress.TryRemove(UrlKey, out _);
            }
            }
        }
        public void SetCountNew() 
        { 
        
        }
    }



    void OnUpdateFailed(string file)
    {
    }
    /// <summary>
    /// Takes the shared lock because worker threads add to downloadFiles.
    /// </summary>
    bool IsDownOK(string file)
    {
        lock (downloadProgress) return downloadFiles.Contains(file);
    }

    /// <summary>
    /// A separator is appended to the root so that "/data/ab" does not accept "/data/abc/x". Both
    /// paths are made absolute first, so entries that use ".." to leave the folder fail the ordinal
    /// prefix test.
    /// </summary>
    private static bool IsUnderFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// 资源初始化结束
    /// </summary>
    public void OnResourceInited()
    {
        OnInitialize();
    }

    private void OnInitialize()
    {
    }
}
