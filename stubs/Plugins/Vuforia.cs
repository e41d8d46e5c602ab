// Stands in for the Vuforia AR engine and its sample DefaultTrackableEventHandler: datasets load their target names, the camera never sees a target.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static readonly CameraDevice Instance = new CameraDevice();
        FocusMode focus;

        /// <summary>
        /// This always succeeds here. In Vuforia, the call returns false when the device camera
        /// does not support the requested mode.
        /// </summary>
        public bool SetFocusMode(FocusMode mode) { focus = mode; return true; }
    }

    public class TrackerManager
    {
        public static readonly TrackerManager Instance = new TrackerManager();
        readonly ObjectTracker objectTracker = new ObjectTracker();
        readonly StateManager stateManager = new StateManager();

        public T GetTracker<T>() where T : Tracker { return objectTracker as T; }
        public StateManager GetStateManager() { return stateManager; }
    }

    public class StateManager
    {
        // 已激活数据集里仍存活的识别目标
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            return tracker.active.SelectMany(d => d.behaviours).Where(b => b != null).ToList();
        }
    }

    public abstract class Tracker
    {
        protected bool running;
        public bool Start() { running = true; return true; }
        public void Stop() { running = false; }
    }

    public class ObjectTracker : Tracker
    {
        internal readonly List<DataSet> active = new List<DataSet>();

        public DataSet CreateDataSet() { return new DataSet(); }

        // 激活时为每个目标建一个带 TrackableBehaviour 的对象
        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet.names == null || active.Contains(dataSet)) return false;
            active.Add(dataSet);
            foreach (var n in dataSet.names)
            {
                var tb = new GameObject(n).AddComponent<TrackableBehaviour>();
                tb.TrackableName = n;
                dataSet.behaviours.Add(tb);
            }
            return true;
        }
    }

    public class DataSet
    {
        internal List<string> names;
        internal readonly List<TrackableBehaviour> behaviours = new List<TrackableBehaviour>();

        // 读数据集 .xml 里的 <ImageTarget name="...">; .dat 须在旁边
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            // storageType is ignored, so path is always checked exactly as given. Vuforia resolves
            // the path against app storage or bundled assets unless the type is STORAGE_ABSOLUTE.
            if (!File.Exists(path) || !File.Exists(Path.ChangeExtension(path, ".dat"))) return false;
            try
            {
                names = XDocument.Load(path).Descendants("ImageTarget").Select(e => (string)e.Attribute("name")).Where(n => n != null).ToList();
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogError("DataSet.Load " + path + ": " + e.Message);
                return false;
            }
        }
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public string TrackableName { get; internal set; }
    }

    // 运行时关掉目标自身的渲染
    public class TurnOffBehaviour : MonoBehaviour
    {
        void Awake()
        {
            var r = GetComponent<Renderer>();
            if (r != null) Destroy(r);
        }
    }
}

// 项目加了 showOrHide; 摄像头从未识别到目标, 所以不会收到找到/丢失事件
public class DefaultTrackableEventHandler : MonoBehaviour
{
    public GameObject showOrHide;
}
