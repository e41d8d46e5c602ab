/*
 * Registers itself with GameServerMgr as the receiver for Resp_Testid in Awake and removes that
 * registration in OnDestroy, so both calls must keep the same id and instance. Clicking the button
 * schedules Test to repeat about 30 times per second.
 */
using UnityEngine;
using YouKe.Data;
using UnityEngine.UI;

public class TestSend : MonoBehaviour, INotifier
{
    [SerializeField]
    Text mText;
    [SerializeField]
    Button mButton;

    long Count;
    // Use this for initialization
    void Start()
    {
        mButton.onClick.AddListener(() =>
        {
            InvokeRepeating("Test", 0, 0.033333335f);
        });
    }
    void Test()
    {
    }

    
    void OnDestroy()
    {
        GameServerMgr.GetInstance().UnregisterNotifier((uint)cmdid.Resp_Testid, this);
       
    }
    void Awake()
    {
        GameServerMgr.GetInstance().RegisterNotifier((uint)cmdid.Resp_Testid, this);
   
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        new com.message.ProtobufSerializer();
    }






    // Update is called once per frame
    void Update()
    {

    }
}
