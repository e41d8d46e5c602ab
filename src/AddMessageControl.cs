/*
 * On start it calls Unload on any existing DownloadAndSave singleton. If no MessageInit singleton
 * exists, it caps the frame rate at 30 and adds the manager components to this object. Otherwise
 * this duplicate object destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class AddMessageControl : MonoBehaviour, IResourceListener
{
    // Start is called before the first frame update
    void Start()
    {
        if (Singleton<DownloadAndSave>.Instance != null)
            Singleton<DownloadAndSave>.Instance.Unload();
        if (Singleton<MessageInit>.Instance == null)
        {
            Application.targetFrameRate = 30;
            gameObject.AddComponent<MessageInit>();
            gameObject.AddComponent<DownloadAndSave>();
            gameObject.AddComponent<LoadSource>();
            gameObject.AddComponent<GameManager>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
 
    }
    public void OnLoaded(string assetName, object asset)
    {
    }
}
