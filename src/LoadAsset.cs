/*
 * Wraps one asynchronous Resources load. LoadAsync starts the request from AssetName and
 * AssetType, IsDone and GetAsset then poll it, and AddListener collects the listeners that should
 * hear about the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadAsset
{
    public ResourceRequest Request;
    public string AssetName;
    public System.Type AssetType;
    public bool IsDone
    {
        get
        { return (this.Request != null) && (this.Request.isDone); }
    }
    public object GetAsset
    {
        get
        {
            return this.Request == null ? null : Request.asset; 
        }
    }
    public List<IResourceListener> Listeners;
    public void LoadAsync()
    {
        Request = Resources.LoadAsync(AssetName, AssetType);
    }

    public void AddListener(IResourceListener listener)
    {
        // The list is created on first use, so Listeners stays null until a listener is added, and
        // a listener that is already present is not added again.
        if (this.Listeners == null)
        {
            this.Listeners = new List<IResourceListener>();
        }
        if(this.Listeners.Contains(listener))
        { return; }
        this.Listeners.Add(listener);
    }
}
