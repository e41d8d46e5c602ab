/*
 * Each frame it waits for the MessageInit singleton to exist, then opens one UI: MessageInit's
 * ShowUINow when ValueSet.MapSelect is "KJ", otherwise the "UI/MainScene_begin" panel.
 */
using UnityEngine;

public class InitShow : MonoBehaviour, IResourceListener
{
    /// <summary>
    /// Latches after the UI is opened, so later frames do nothing.
    /// </summary>
    bool load;
    private void Awake()
    {
    }
    private void OnEnable()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<MessageInit>.Instance != null && !load)
        {

            if (ValueSet.MapSelect == "KJ")
            {
                Debug.Log("ShowUINow");
                Singleton<MessageInit>.Instance.ShowUINow();
            }
            else
            {
                Debug.Log("_MainScene");
                Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene_begin");
            }
            load = true;
        }
    }
    public void OnLoaded(string assetName, object asset)
    {


    }

}
