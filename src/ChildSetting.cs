/*
 * Settings panel reached from the logged-in main panel. Most buttons swap it for another panel,
 * while changing role and binding WeChat talk to the server. Init takes the ShareSDK component
 * from the ResourcesManager object and points its auth handler here. A successful WeChat
 * authorization goes through DealWithLogin, which stores the platform id in WXIDSend and sends a
 * bind request as command 631; the 831 reply copies that id into the login data on success. A role
 * change sends 626, and the 826 reply triggers a relogin on success.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

public class ChildSetting : UIBase, INotifier
{
    /// <summary>
    /// Holds the WeChat id between sending the bind request and handling its reply; Res_BindWX
    /// writes it into the login records only when ret is 1.
    /// </summary>
    private string WXIDSend="";
    [SerializeField]
    private Button back;
    [SerializeField]
    private Button InfoSelf;
    [SerializeField]
    private Button quitLogin;
    [SerializeField]
    private Button changrole;
    [SerializeField]
    private Button changPass;
    [SerializeField]
    private Button WxBtn;
    [SerializeField]
    private Button contactus;
    [SerializeField]
    private Button cleartemp;
    [SerializeField]
    private Button phoneBtn;
    ShareSDK ssdk;
    protected override void BackSet()
    {
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {
        ssdk = Singleton<ResourcesManager>.Instance.GetComponent<ShareSDK>();
        // ShareSDK reports every authorization result through this one handler, so WeChat results
        // reach OnAuthResultHandler.
        ssdk.authHandler = OnAuthResultHandler;
        contactus.onClick.AddListener(() =>
        {
            Singleton<MessageTip>.Instance.showContacUS();
        });
        phoneBtn.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/RegisterBindPhone");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        cleartemp.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/SetFile");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        back.onClick.AddListener(BackSet);
        quitLogin.onClick.AddListener(() =>
        {
            ValueSet.reLogin = false;
            Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        changPass.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/ChangPass");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        InfoSelf.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoMyChild");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        changrole.onClick.AddListener(changrole_Click);
        // Both registrations are removed in OnDestroy; replies only take effect while the panel is
        // shown.
        GameServerMgr.GetInstance().RegisterNotifier(826, this);
        GameServerMgr.GetInstance().RegisterNotifier(831, this);
        WxBtn.onClick.AddListener(wxBtn_Click);
    }
    public override void OnHide()
    {
        base.OnHide();
        Singleton<MessageTip>.Instance.HideContacUS();
    }

    void wxBtn_Click()
    {
        ssdk.Authorize(PlatformType.WeChat);
    }
    void changrole_Click()
    {
        Singleton<MessageTip>.Instance.ShowChangRole(() =>
        {
            // The request is sent only when IsSmall_ChangRole is false; otherwise confirming the
            // dialog sends nothing.
            if(!ValueSet.IsSmall_ChangRole)
            {
                byte[] buffer = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_ChangRole
                {
                    roleID = ValueSet.Temp_Login.IdGet,
                    roleHead = ValueSet.Head_Self
                });
                GameServerMgr.GetInstance().StartCorSend(buffer, 626);
            }
        });
    }
    public override void OnDestroy()
    {
        // With no GameServerMgr instance, both unregister calls are skipped.
        if (GameServerMgr.GetInstance() == null)
            return;
        GameServerMgr.GetInstance().UnregisterNotifier(826, this);
        GameServerMgr.GetInstance().UnregisterNotifier(831, this);
    }
    void DealWithLogin(Hashtable result)
    {
        // A null or empty result leaves nothing to read, so no bind request is made.
        if (result == null || result.Count == 0)
            return;
        // The id key depends on the platform: userID on Android, openid on iPhone. On any other
        // platform WXIDSend keeps its previous value, and if that is empty the check below returns
        // without sending.
        if (Application.platform == RuntimePlatform.Android)
        {
            string name = result["nickname"].ToString();
            WXIDSend = result["userID"].ToString();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string name = result["nickname"].ToString();
            WXIDSend = result["openid"].ToString();
        }
        if (string.IsNullOrEmpty(WXIDSend)) return;
        byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_BindWX
        {
            WXID = WXIDSend,
            UserID = ValueSet.Temp_Login.IdGet
        });
        GameServerMgr.GetInstance().StartCorSend(sendData, 631);
    }
    public override void OnShow()
    {
        base.OnShow();
        // The ShareSDK component comes from a shared singleton, so reassigning the handler on
        // every show makes auth results come back to this panel again.
        if (ssdk != null)
            ssdk.authHandler = OnAuthResultHandler;
        // Without a stored WeChat id, the WeChat bind button is offered; once an id is bound, the
        // phone bind button is shown in its place.
        if(string.IsNullOrEmpty(ValueSet.Temp_Login.wxId))
        {
            WxBtn.gameObject.SetActive(true);
            phoneBtn.gameObject.SetActive(false);
        }
        else
        {
            WxBtn.gameObject.SetActive(false);
            phoneBtn.gameObject.SetActive(true);
        }
    }
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Only a success reaches DealWithLogin; fail and cancel results are printed and nothing is
        // sent.
        if (state == ResponseState.Success)
        {
            if (result != null && result.Count > 0)
            {
                Log.Debug("authorize success !Platform :" + type + "result:" + MiniJSON.jsonEncode(result));
            }
            else
            {
                Log.Debug("authorize success !Platform :" + type);
            }

            DealWithLogin(result);
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }
    public override string UIName()
    {
        return "UI/ChildSetting";
    }

    [SerializeField]
    void Start()
    {

    }

    void Update()
    {
        UpdateSet(BackSet);
    }
    void Res_ChangRole(DotaMsgData.DefaultMsg getRes)
    {
        Singleton<MessageTip>.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == 1)
            {
                ValueSet.Relogin(true);
            }
        });
    }
    void Res_BindWX(DotaMsgData.DefaultMsg getRes)
    {
        Singleton<MessageTip>.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == 1)
            {
                // Both the temporary login record and the stored user info get the new id, so
                // OnShow hides the WeChat button the next time the panel opens.
                ValueSet.Temp_Login.wxId = WXIDSend;
                if (ValueSet.getLoginUserInfo() != null)
                {
                    ValueSet.getLoginUserInfo().wxId = WXIDSend;
                }
            }
        });
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies are dropped while the panel is not shown, so a reply that arrives after leaving
        // the panel has no effect.
        if (isShow() == false)
        {
            return;
        }
        switch (cmdId)
        {
            case 826:
                {
                    Res_ChangRole(param1 as DotaMsgData.DefaultMsg);
                    break;
                }
            case 831:
                {
                    Res_BindWX(param1 as DotaMsgData.DefaultMsg);
                    break;
                }
        }
    }
}
