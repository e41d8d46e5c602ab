/*
 * Loads one Vuforia dataset from a server and attaches a prefab copy to one named target. Start
 * sets continuous autofocus and runs setPath, which caches the .dat and .xml files locally unless
 * both are already present. setPath then waits for the ObjectTracker, loads and activates the
 * dataset, and calls ConfigTrackable to fit the target's object with handlers and the prefab copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using System.IO;
using LuaFramework;
public class SetTar : MonoBehaviour
{
    [SerializeField]
    string ulr;
    [SerializeField]
    string path;
    [SerializeField]
    string xmlName;
    [SerializeField]
    GameObject pre;
    [SerializeField]
    private string trackName;
    /// <summary>
    /// Root of the local cache, always ending in a slash. Mobile and most platforms use
    /// persistentDataPath plus the lower-cased app name. The macOS editor uses a folder of that
    /// name beside Assets; for example, dataPath "/p/Proj/Assets" gives "/p/Proj/&lt;app&gt;/".
    /// </summary>
    string DataPath
    {
        get
        {
            string game = AppConst.AppName.ToLower();
            if (Application.isMobilePlatform)
            {
                return Application.persistentDataPath + "/" + game + "/";
            }
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                int i = Application.dataPath.LastIndexOf('/');
                return Application.dataPath.Substring(0, i + 1) + game + "/";
            }
            // Outside mobile and the macOS editor, data goes to the app's persistent data folder.
            return Application.persistentDataPath + "/" + game + "/";
        }
    }
    /// <summary>
    /// 取得数据存放目录
    /// </summary>
    private string AppContentPath()
    {
        // Stays empty on every platform other than iPhone and Android.
        string path = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                path = Application.dataPath + "/Raw/";
                break;
            case RuntimePlatform.Android:
                path = "jar:file://" + Application.dataPath + "!/assets/";
                break;
        }
        return path;
    }
    /// <summary>
    /// Only Update sets it, on the first frame TrackerManager.Instance is non-null.
    /// </summary>
    private bool inited;
    IEnumerator setPath()
    {

        // Example: ulr "U", path "ar" and xmlName "set" give "U/ar/set.dat", and outfile becomes
        // DataPath + "/ar/set.dat", with a doubled slash because DataPath already ends in one.
        string setPathStr = ulr+ "/" + path + "/" + xmlName + ".dat";
        string outfile = DataPath + "/" + path + "/" + xmlName + ".dat";

        // The cache is judged by both files; a dataset that failed to load is deleted below.
        if (!File.Exists(outfile) || !File.Exists(Path.ChangeExtension(outfile, ".xml")))
        {
            //文件夹是否存在
            string dir = Path.GetDirectoryName(outfile);
            if (!Directory.Exists(dir)) //判断是否存在文件夹，如果不存在则创建
            {
                System.IO.Directory.CreateDirectory(dir);
            }
            var www = new WWW(setPathStr);
            yield return www;
            // isDone is true after yield even on failure, so a failed download is not written.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(outfile, www.bytes);
            }
            // The same names are reused for the .xml, so after this block outfile names the .xml
            // file that the dataset is loaded from.
            setPathStr = ulr + "/" + path + "/" + xmlName + ".xml";
            outfile = DataPath + "/" + path + "/" + xmlName + ".xml";
            www = new WWW(setPathStr);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(outfile, www.bytes);
            }
            // Yielding 0 waits one frame before the tracker is queried.
            yield return 0;
        }
        else
        {
            // Vuforia loads a dataset by its .xml path and expects the .dat beside it, so only the
            // .xml path is needed here.
            outfile = DataPath + "/" + path + "/" + xmlName + ".xml";
        }
        ObjectTracker mtracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        // Polls at each end of frame until Vuforia has created the ObjectTracker, with no limit on
        // the wait.
        while (mtracker == null)
        {
            yield return new WaitForEndOfFrame();
            mtracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        }
        DataSet dataSet = mtracker.CreateDataSet();
        if (dataSet.Load(outfile, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
        {
            // The tracker is stopped while the dataset is activated, then restarted so the new
            // targets start being tracked.
            mtracker.Stop();
            mtracker.ActivateDataSet(dataSet);
            mtracker.Start();
        }
        else
        {
            // A broken or missing file: the cache is dropped, so the next run fetches it again.
            File.Delete(outfile);
            File.Delete(Path.ChangeExtension(outfile, ".dat"));
        }
        // ConfigTrackable runs in both branches, so after a failed load it sees only trackables
        // already registered by other datasets.
        ConfigTrackable();
    }
    void LoadDataSet()
    {
        StartCoroutine(setPath());
    }
    void Start()
    {
        
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        LoadDataSet();
    }
    void ConfigTrackable()
    {
        var trackables = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
        foreach (var trackable in trackables)
        {
            // Every trackable with this name is fitted, and each gets its own handler,
            // TurnOffBehaviour and prefab copy.
            if (trackable.TrackableName == trackName)
            {
                trackable.gameObject.name = trackName;

                trackable.gameObject.AddComponent<DefaultTrackableEventHandler>().showOrHide = this.gameObject;

                trackable.gameObject.AddComponent<TurnOffBehaviour>();
                var OBJ = Instantiate(pre);
                // Setting the parent keeps the world pose, so local position and rotation are
                // reset afterwards to put the copy on the target's origin.
                OBJ.transform.parent = trackable.gameObject.transform;
                OBJ.transform.localPosition = Vector3.zero;
                OBJ.transform.localRotation = Quaternion.identity;
                // Ensures the copy is active even when pre is stored inactive.
                OBJ.gameObject.SetActive(true);

            }
        }
    }
    private void Update()
    {
        if (!inited && (TrackerManager.Instance != null))
        {
            inited = true;
        }
    }
}
