using UnityEngine;

public class UrlSet : MonoBehaviour
{
    [SerializeField]
    private string urlLoacal;
    [SerializeField]
    private string urlFar;
    [SerializeField]
    private bool isLocal;
    // Use this for initialization
    void Awake()
    {
        // Set in Awake so Sendlink is chosen before any Start in the scene reads it.
        GameServerMgr.GetInstance().Sendlink = isLocal ? urlLoacal : urlFar;
    }

    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
