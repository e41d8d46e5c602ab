/*
 * Runs the guardian settings panel. Init wires each button either to a panel switch (show the
 * target panel, hide this one) or to an action, points the ShareSDK auth callback here and
 * registers for server replies 826 and 831. Binding WeChat takes several steps: wxBtn_Click starts
 * authorization, OnAuthResultHandler passes a success to DealWithLogin, which keeps the account id
 * in WXIDSend and sends a bind request, and Res_BindWX later records that id and reruns OnShow.
 * Changing role sends command 626, and its outcome is handled in Res_ChangRole. Most handlers read
 * ValueSet.Temp_Login, so it must be set while this panel is in use.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using DotaMsgData;
using UnityEngine;
using System;
using YouKe.Data;
using cn.sharesdk.unity3d;

public class GurdiarSetting : UIBase, INotifier
{
    [SerializeField]
    private Button infoChild;//个人资料
    [SerializeField]
    private Button InfoGurdian;
    [SerializeField]
    private Button changepass;//修改密码
    [SerializeField]
    private Button changrole;//切换角色
    [SerializeField]
    private Button wxBtn;//微信登录按钮
    [SerializeField]
    private Button locksafe;//加锁
    [SerializeField]
    private Button locktime;//防沉迷时间
    [SerializeField]
    private Button cleartemp;//文件清理
    [SerializeField]
    private Button contactus;//联系我们
    [SerializeField]
    private Button back;//返回主页
    [SerializeField]
    private Button quitLogin;//退出登录
    [SerializeField]
    private Button phoneBtn;//手机登录按钮

    /// <summary>
    /// Set in Init from the ResourcesManager object. authHandler is assigned with =, so it holds
    /// just one handler, and OnShow assigns it again each time the panel appears.
    /// </summary>
    ShareSDK ssdk;

    public override void Init()
    {
        ssdk = ResourcesManager.Instance.GetComponent<ShareSDK>();
        ssdk.authHandler = OnAuthResultHandler;   // 验证授权结果

        // The child-profile and lock-time buttons require a family; without one a tip is shown and
        // this panel stays open.
        infoChild.onClick.AddListener(() =>{
            if (!ValueSet.Temp_Login.HaveFamily)
            {
                MessageTip.Instance.Show("请先成立家族");
                return;
            }
            UIManager.Instance.ShowUIPanel("UI/InfoMyChild");
            UIManager.Instance.HideUIPanel(UIName());
        });
        phoneBtn.onClick.AddListener(() =>{
            UIManager.Instance.ShowUIPanel("UI/RegisterBindPhone");
            UIManager.Instance.HideUIPanel(UIName());
        });
        locktime.onClick.AddListener(() =>{
            if (ValueSet.Temp_Login.HaveFamily)
            {
                UIManager.Instance.ShowUIPanel("UI/SetLockTime");
                UIManager.Instance.HideUIPanel(UIName());
            }
            else
            {
                MessageTip.Instance.Show("请先成立家族");
            }
        });
        back.onClick.AddListener(BackSet);
        locksafe.onClick.AddListener(() => {
            locksafe_Click();
        });
        InfoGurdian.onClick.AddListener(() => {
            UIManager.Instance.ShowUIPanel("UI/InfoGurdiar");
            UIManager.Instance.HideUIPanel(UIName());
        });
        cleartemp.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/SetFile");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        changepass.onClick.AddListener(() =>{
            UIManager.Instance.ShowUIPanel("UI/ChangPass");
            UIManager.Instance.HideUIPanel(UIName());
        });
        // Quit logout and role change use named methods; the remaining buttons only switch panels
        // or open the contact window, which OnHide closes again.
        quitLogin.onClick.AddListener(quitLogin_Click);
        contactus.onClick.AddListener(() => { MessageTip.Instance.showContacUS(); });
        changrole.onClick.AddListener(changrole_Click);
        wxBtn.onClick.AddListener(wxBtn_Click);
        // The ids match the two cases in OnReceiveData, and OnDestroy unregisters the same two.
        GameServerMgr.GetInstance().RegisterNotifier(826, this);
        GameServerMgr.GetInstance().RegisterNotifier(831, this);

	}


    /// <summary>
    /// Clears the remembered credentials and the temp login, then goes to the account-choice panel.
    /// After this Temp_Login is null, so locksafe_Click, OnShow and DealWithLogin must not run
    /// until a new login sets it.
    /// </summary>
    private void quitLogin_Click()
    {
        //退出登录的时候清除记住的账号和密码信息
        ValueSet.clearPrefb();
        ValueSet.reLogin = false;
        ValueSet.Temp_Login = null;//临时登录记录也不应存在
        ValueSet.TempUserId = "";
        Singleton<UIManager>.Instance.ShowUIPanel("UI/ChooseUserGuest");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    /// <summary>
    /// Closes the contact window that the contactus button may have opened, together with this
    /// panel.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        //隐藏联系客服ui窗口
        MessageTip.Instance.HideContacUS();
    }

    /// <summary>
    /// Back always returns to the LoginedMain panel. Update also hands this method to UpdateSet on
    /// every frame.
    /// </summary>
    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.ShowUIPanel("UI/LoginedMain");
        UIManager.Instance.HideUIPanel(UIName());
    }

    /// <summary>
    /// Builds the bind buttons from the login method. A WeChat login shows only the phone button,
    /// and a phone login shows the WeChat button only when WeChat is installed. A bound account
    /// shows "AlreadyBind" with the button disabled. Temp_Login must be non-null here.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        if (ssdk!=null)
        {
            ssdk.authHandler = OnAuthResultHandler;   // 验证授权结果
        }
        if (ValueSet._loginMethod == ValueSet.loginMethod.wx)//微信登录
        {
            wxBtn.gameObject.SetActive(false);//隐藏微信登录按钮
            phoneBtn.gameObject.SetActive(true);
            if (!string.IsNullOrEmpty(ValueSet.Temp_Login.PhoneNum))//如果已经绑定手机
            {
                // Only the Button component is disabled, not its GameObject, so the AlreadyBind
                // label stays visible while clicks stop.
                phoneBtn.enabled = false;//隐藏按钮背景图
                phoneBtn.transform.Find("AlreadyBind").gameObject.SetActive(true);//已绑定
                phoneBtn.transform.Find("txt").gameObject.SetActive(false);
            }
            else
            {
                phoneBtn.enabled = true;
                phoneBtn.transform.Find("AlreadyBind").gameObject.SetActive(false);
                phoneBtn.transform.Find("txt").gameObject.SetActive(true);
            }
        }
        else
        {
            // Installation is checked only on the non-WeChat path. Without WeChat both bind
            // buttons are hidden, so there is nothing to bind from here.
            bool installedWX = ValueSet.IsInstallApp();
            if (!installedWX) //如果没有安装微信那
            {
                wxBtn.gameObject.SetActive(false);//隐藏微信登录按钮
                phoneBtn.gameObject.SetActive(false);//隐藏手机绑定按钮
            }
            else
            {
                wxBtn.gameObject.SetActive(true);
                phoneBtn.gameObject.SetActive(false);//隐藏手机绑定按钮
                if (!string.IsNullOrEmpty(ValueSet.Temp_Login.wxId))//如果已经绑定微信
                {
                    // Unlike the phone button, the Image is also disabled here, so the WeChat
                    // background disappears and only the AlreadyBind label shows.
                    wxBtn.enabled = false;
                    wxBtn.image.enabled = false;
                    wxBtn.transform.Find("AlreadyBind").gameObject.SetActive(true);//已绑定
                }
                else
                {
                    wxBtn.enabled = true;
                    wxBtn.image.enabled = true;
                    wxBtn.transform.Find("AlreadyBind").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// This only starts authorization; the result comes back later through OnAuthResultHandler.
    /// </summary>
    private void wxBtn_Click()
    {
        ssdk.Authorize(PlatformType.WeChat);
    }

    /// <summary>
    /// This is a field because Res_BindWX runs when the server reply arrives and copies this value
    /// into the login records. A second bind before that reply overwrites it.
    /// </summary>
    string WXIDSend = "";//获取到的外部账户用户id
    /// <summary>
    /// The account id is read under a key that depends on the platform: userID on Android and
    /// openid on iPhone. On any other platform WXIDSend keeps its earlier value, and that value is
    /// sent if it is non-empty.
    /// </summary>
    private void DealWithLogin(Hashtable result)
    {
        if (result == null || result.Count == 0)
            return;
        if (Application.platform == RuntimePlatform.Android)
        {
            string nickName = result["nickname"].ToString();
            WXIDSend = result["userID"].ToString();//获取外部账户唯一id作用发送给服务器
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string nickName = result["nickname"].ToString();
            WXIDSend = result["openid"].ToString();//获取外部账户唯一id作用发送给服务器
        }
        if (string.IsNullOrEmpty(WXIDSend))
        {
            return;
        }
        // Pairs the external id with the current user's id; the reply is handled in Res_BindWX on
        // command 831.
        byte[] msg = Serialization.Serialize(new Req_BindWX()
        {
            WXID = WXIDSend,
            UserID = ValueSet.Temp_Login.IdGet
        });
        GameServerMgr.GetInstance().StartCorSend(msg, 631u);
    }

    /// <summary>
    /// 验证授权回调  
    /// </summary>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            if ((result != null) && (result.Count > 0))
                Log.Debug("authorize success !" + "Platform :" + type + "result count:" + result.Count);
            else
                Log.Debug("authorize success !" + "Platform :" + type);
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

    /// <summary>
    /// With no lock password set, the set-lock panel opens; with one, SetLockAgain opens instead.
    /// </summary>
    private void locksafe_Click()
    {
        if (string.IsNullOrEmpty(ValueSet.Temp_Login.LockPass))
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/SetLock");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/SetLockAgain");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
    }

    /// <summary>
    /// The request is sent from the tip's confirm callback, and only when
    /// ValueSet.IsSmall_ChangRole is true; otherwise confirming sends nothing.
    /// </summary>
    void changrole_Click()
    {
        MessageTip.Instance.ShowChangRole(() =>
        {
            if (ValueSet.IsSmall_ChangRole)
            {
                byte[] msg = Serialization.Serialize(new Req_ChangRole()
                {
                    roleID = ValueSet.Temp_Login.IdGet,
                    roleHead = ValueSet.Head_Self,
                });
                GameServerMgr.GetInstance().StartCorSend(msg, 626u);
            }
        });
    }
    /// <summary>
    /// Unregistering is skipped when GetInstance returns null.
    /// </summary>
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(826, this);
        GameServerMgr.GetInstance().UnregisterNotifier(831, this);
    }

    public override string UIName()
    {
        return "UI/GurdiarSetting";
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(BackSet);
    }

    /// <summary>
    /// The tip shows the server's detail text. Its callback calls Relogin(true) only when ret
    /// equals 1.
    /// </summary>
    void Res_ChangRole(DefaultMsg getRes)
    {
        MessageTip.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == 1)
            {
                ValueSet.Relogin(true);
            }
        });
    }

    /// <summary>
    /// Replies are dropped while this panel is hidden, so a reply that arrives after leaving the
    /// panel changes nothing here.
    /// </summary>
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (!isShow())
        {
            return;
        }
        switch (cmdId)
        {
            case 826:
                {
                    // param1 is cast with as, so a payload of another type reaches the handler as
                    // null.
                    Res_ChangRole(param1 as DefaultMsg);
                }
                break;
            case 831:
                {
                    Res_BindWX(param1 as DefaultMsg);
                }
                break;
        }
    }

    /// <summary>
    /// 微信帐户绑定
    /// </summary>
    /// <param name="getRes"></param>
    private void Res_BindWX(DefaultMsg getRes)
    {
        MessageTip.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == 1)
            {
                ValueSet.Temp_Login.wxId = WXIDSend;
                if (ValueSet.getLoginUserInfo() != null)
                {
                    ValueSet.getLoginUserInfo().wxId = WXIDSend;
                }
                OnShow();
            }
        });
    }

}
