/*
 * Gates entry to the next scene behind a video ad. If the current selection is already in
 * ValueSet.energyAD, it loads Scence1 at once; on Android it starts the ad through a Java class,
 * and on other platforms it loads Scence1 directly. ADEnd loads Scence1. With PlayADBegin set,
 * five seconds after start it calls MessageInit's BackKJ_1Syn once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    [Header("【下一个场景名称】")]
    [SerializeField]
    private string Scence1;
    [Header("【是否直接初始播放广告】")]
    public bool PlayADBegin = true;
    
    float timeCount;
    bool retu;
    public void ADLoad()
    {
        new AndroidJavaObject("com.qq.e.union.demo.VedioAD").Call("LoadAD");
    }

    private bool isGetted()
    {
        // A match needs both the serial and the child serial to equal the selected ones; an empty
        // data list gives false.
        foreach (DotaMsgData.Res_EnergyData mdata in ValueSet.energyAD.datas)
        {
            if (mdata.serial == ValueSet.SerialSelect && mdata.childSerial == ValueSet.ChildSerialSelect)
            {
                return true;
            }
        }
        return false;
    }
    void Start()
    {
        timeCount = Time.time;
        if (isGetted())
        {
            SceneManager.LoadScene(Scence1);
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if(PlayADBegin)
            ADLoad();
        }
        else
        {
            SceneManager.LoadScene(Scence1);
        }
    }
    void ReturnSet()
    {
        Singleton<MessageInit>.Instance.BackKJ_1Syn();
    }
    private void Update()
    {
        if (!PlayADBegin)
        {
            return;
        }
        // retu latches so ReturnSet runs only once, on the first frame at least 5 s after Start.
        if (Time.time - timeCount >= 5.0f && !retu)
        {
            retu = true;
            ReturnSet();
        }
    }
    private void ADError(string msg)
    {
        Debug.Log(msg);
    }
    private void ADEnd(string msg)
    {
        Debug.Log(msg);
        SceneManager.LoadScene(Scence1);
    }
    private void ADClose(string msg)
    {
        Debug.Log(msg);
    }
}
