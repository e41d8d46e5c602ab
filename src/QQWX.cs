/*
 * Runs a WeChat login through ShareSDK and the game server. A click, allowed only when
 * ValueSet.CheckAgree is true, authorizes with WeChat. The auth callback pulls an id from the
 * result and sends it as a register request's phoneNum. The server's ResLoginWXID reply comes back
 * through INotifier. Res_WXID then either opens the WeChat info-input screen or sends a login
 * request. The ID field carries the id from the callback to the reply.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;
using UnityEngine.UI;
using DotaMsgData;
using UnityEngine.SceneManagement;
using YouKe.Data;
public class QQWX : MonoBehaviour, INotifier
{

    [SerializeField]
    Button WxBtn;
    [SerializeField]
    ShareSDK ssdk;
    [SerializeField]
    PlatformType mPlatformType;

    bool isUserGet;
    string Name;
    string ID;
    void Start()
    {
        // The ShareSDK component on the ResourcesManager singleton replaces any inspector value,
        // and it has to be set before setWXListen below attaches the handler.
        ssdk = Singleton<ResourcesManager>.Instance.GetComponent<ShareSDK>();

        setWXListen();
        WxBtn.onClick.AddListener(() => WX_Click());
        // Paired with UnregisterNotifier in OnDestroy, so replies stop reaching this object once
        // it is gone.
        GameServerMgr.GetInstance().RegisterNotifier(CmdID.ResLoginWXID, this);
    }
    public void setWXListen()
    {
        if (ssdk != null)
        {
            ssdk.authHandler = OnAuthResultHandler;
        }
    }

    private void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
            return;

        GameServerMgr.GetInstance().UnregisterNotifier(CmdID.ResLoginWXID, this);
    }

    void WX_Click()
    {
        // Without agreement the click does nothing and sets no login method.
        if (ValueSet.CheckAgree==false)
        {
            return;
        }
        ValueSet._loginMethod = ValueSet.loginMethod.wx;
        // Set before authorizing because DealWithLogin reads mPlatformType on iOS to pick where
        // the id lives.
        mPlatformType = PlatformType.WeChat;
        ssdk.Authorize(mPlatformType);

        // In the Windows editor a register request with a fixed phoneNum goes out straight away,
        // and that value is kept in ID so the reply's handling stores it.
        if (Application.platform == RuntimePlatform.WindowsEditor) {

            var msg = new Register_Req();
            msg.phoneNum = "FAFAFAFAFAFAFAFFAFA";
            byte[] send = Serialization.Serialize(msg);
            
            ID = msg.phoneNum;
             GameServerMgr.GetInstance().StartCorSend(send, CmdID.ReqRegisterPhone);

        }
    }
    void Update()
    {



     
    }

    /// <summary>
    /// Logs the user info on success. The auth info it logs is always the QQ one, whatever type is
    /// passed.
    /// </summary>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            Log.Debug("get user info result :");

            Log.Debug(MiniJSON.jsonEncode(result));

            // Requests the QQ auth info from ShareSDK and logs it as JSON.
            Log.Debug("AuthInfo:" + MiniJSON.jsonEncode(ssdk.GetAuthInfo(PlatformType.QQ)));
            Log.Debug("Get userInfo success !Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {

            MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            MonoBehaviour.print("cancel !");
        }
    }


    /// <summary>
    /// The id field depends on the platform: Android uses userID. iOS uses openid, nested under
    /// credential for platforms other than WeChat. On other platforms, Name and ID keep their
    /// previous values. Without result data nothing is sent.
    /// </summary>
    void DealWithLogin(System.Collections.Hashtable result)
    {
        if (result == null || result.Count == 0)
            return;
        if (Application.platform == RuntimePlatform.Android)
        {
            Name = result["nickname"].ToString();
            ID = result["userID"].ToString();
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Name = result["nickname"].ToString();
            if (mPlatformType == PlatformType.WeChat)
            {
                ID = result["openid"].ToString();
            }
            else
            {
                ID = (result["credential"] as System.Collections.Hashtable)["openid"].ToString();
            }
        }
        // Runs on every platform with usable data. Elsewhere the id sent is whatever ID already
        // held.
        var send = new Register_Req();
        send.phoneNum = ID;
        var sendData = Serialization.Serialize(send);

        GameServerMgr.GetInstance().StartCorSend(sendData, CmdID.ReqRegisterPhone);
    }
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            
            if (result != null && result.Count > 0)
                Log.Debug("authorize success !" + "Platform :" + type + "result:" + MiniJSON.jsonEncode(result));
            else
                Log.Debug("authorize success !" + "Platform :" + type);
            // An empty or null result still reaches DealWithLogin, which returns without sending.
            DealWithLogin(result);
        }
        else if (state == ResponseState.Fail)
        {

            MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            MonoBehaviour.print("cancel !");
        }
    
}
    void Res_WXID(DefaultMsg get)
    {
        // ret 1 clears the pending phone, password and code, keeps the WeChat id, and switches
        // from the main scene to the WeChat info-input screen. Stored phone and password are
        // blanked.
        if (get.ret == 1)
        {
            ValueSet.tempInfo1.phone = null;
            ValueSet.tempInfo1.pass = null;
            ValueSet.tempInfo1.code = null;
            ValueSet.tempInfo1.wxID = ID;

            Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit._InfoInputWX);
            Singleton<UIManager>.Instance.HideUIPanel(UIDefinit._MainScene);
            PlayerPrefs.SetString("prefeb_wxid", ID);
            PlayerPrefs.SetString("prefeb_phoneNum", "");
            PlayerPrefs.SetString("prefeb_pass", "");
        }
        else if (get.ret == 0)
        {

            // ret 0 reads the stored phone and password before they are blanked below, so this
            // request still carries the earlier values. Any other ret value does nothing.
            Login_Req msg = new Login_Req();
            msg.PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum");
            msg.Pass = PlayerPrefs.GetString("prefeb_pass");
            msg.wxID = ID;
            PlayerPrefs.SetString("prefeb_wxid", ID);
            PlayerPrefs.SetString("prefeb_phoneNum", "");
            PlayerPrefs.SetString("prefeb_pass", "");
            // The device identifier goes out with the login request.
            msg.DeviceId = SystemInfo.deviceUniqueIdentifier;
            byte[] sendData = Serialization.Serialize(msg);
            GameServerMgr.GetInstance().StartCorSend(sendData, CmdID.ReqLogin);
        }
    }

    #region INotifier Members

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Other command ids are ignored, since only ResLoginWXID is registered.
        if ((CmdID)cmdId == CmdID.ResLoginWXID)
        {
            Res_WXID(param1 as DefaultMsg);

        }
    }

    #endregion
}
