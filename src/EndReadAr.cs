/*
 * Reports an AR detection once. Each frame it looks for a Renderer among its children, inactive
 * ones included. When that renderer is enabled at least 0.5 s after Start, it calls MessageInit's
 * EndLoadLevelAr and stops checking.
 */
using UnityEngine;
using Vuforia;

public class EndReadAr : MonoBehaviour
{
    private Renderer finded;
    private float timeBegin;
    private bool Sended;
    void Start()
    {
        timeBegin = Time.time;
    }
    private void OnEnable()
    {
    }
    public void DealWithArRead()
    {
        Debug.Log("Getted AR!!!");
        Singleton<MessageInit>.Instance.EndLoadLevelAr();
    }
    // Update is called once per frame
    void Update()
    {
        if(Sended)
        {
            return;
        }
        if (finded == null)
        {
            finded = GetComponentInChildren<Renderer>(true);
        }
        if (finded != null && finded.enabled && Time.time - timeBegin >= 0.5f)
        {
            DealWithArRead();
            Sended = true;
        }
    }
}
