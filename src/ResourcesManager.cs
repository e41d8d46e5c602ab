/*
 * Each path is requested from disk once: Load starts work only on the first call for a path, later
 * calls only add listeners, and GetAsset returns null until that load is done.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 异步加载 Resources 下的资源, 每个路径一条 LoadAsset, 加载完缓存并回调监听者.
/// </summary>
public class ResourcesManager : Singleton<ResourcesManager>
{
    Dictionary<string, LoadAsset> assets = new Dictionary<string, LoadAsset>();

    public void Load(string path, System.Type type, IResourceListener listener)
    {
        LoadAsset load;
        if (!assets.TryGetValue(path, out load))
        {
            // The type from the first call is kept; a later call with another type reuses this
            // load.
            load = new LoadAsset { AssetName = path, AssetType = type };
            assets.Add(path, load);
            load.LoadAsync();
        }
        // 已加载完的路径下一帧回调
        if (listener != null)
            load.AddListener(listener);
    }

    public object GetAsset(string path)
    {
        LoadAsset load;
        return assets.TryGetValue(path, out load) && load.IsDone ? load.GetAsset : null;
    }

    void Update()
    {
        // Iterates a copy because a callback may call Load and add new paths.
        foreach (LoadAsset load in new List<LoadAsset>(assets.Values))
        {
            if (!load.IsDone || load.Listeners == null || load.Listeners.Count == 0)
                continue;
            List<IResourceListener> listeners = load.Listeners;
            // Listeners are detached before they are called, so each one is called once.
            load.Listeners = null;
            foreach (IResourceListener l in listeners)
                l.OnLoaded(load.AssetName, load.GetAsset);
        }
    }
}
