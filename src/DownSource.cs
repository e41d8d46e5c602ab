using UnityEngine;

public class DownSource : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DownAndSave();
    }


    void DownAndSave()
    {
    }

    /// <summary>
    /// Logs only when show is true, which mDownloadAndSave passes only after saving.
    /// </summary>
    void showDown(bool show, string progress)
    {
        if (show)
        {
            Debug.Log(progress);
        }

    }


    // Update is called once per frame
    void Update()
    {

    }
}
