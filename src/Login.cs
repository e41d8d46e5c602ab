/*
 * Login panel. Init finds the controls and registers for the login reply. Login_Req sends the
 * phone, password and device id. Req_DefaultRes acts on the reply: it saves the credentials to
 * PlayerPrefs, stores the login info in ValueSet.Temp_Login, and opens the next panel based on
 * family and child count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using UnityEngine.Networking;
using DotaMsgData;
using YouKe.Data;
using DG.Tweening;

public class Login : UIBase, INotifier

{
    [SerializeField]Button mBack;
    [SerializeField]Button mNext;
    [SerializeField]Button mForget;
    //获取登录名
    [SerializeField]InputField mPhone;
    //获取密码
    [SerializeField]InputField mPass;
    //初始化操作
    public override void Init()
    {
        // Finds every control by hierarchy path, replacing whatever the serialized fields held, so
        // renaming BackGround/Panel children breaks the lookups.
        Transform parent = transform.Find("BackGround").Find("Panel");
        mBack = transform.GetButton("Back");
        mNext = parent.GetButton("Next");
        mPhone = parent.GetInputField("Phone");
        mPass = parent.GetInputField("Pass");
        mForget = parent.Find("Forget").GetButton("Forget");
        mBack.onClick.AddListener(BackSet);
        mForget.onClick.AddListener(
            () => { Singleton<UIManager>.Instance.HideUIPanel(UIName()); Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginFoget"); });
        mNext.onClick.AddListener(Login_Req);

        //监听网络函数
        GameServerMgr.GetInstance().RegisterNotifier(CmdID.TEACHSING_RES_LOGIN, this);


    }
    //彈出后置空清理工作
    public override void OnShow()
    {
        base.OnShow();
    }
    //點擊返回按鈕
    protected override void BackSet()
    {
        // Back always goes to MainScene.
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
    }
    //點擊確認按鈕
    private void Login_Req()
    {
        //检验数据正确性
        if (string.IsNullOrEmpty(mPhone.text)
            || string.IsNullOrEmpty(mPass.text))
        {
            // The request is sent only when both fields are non-empty.
            Singleton<MessageTip>.Instance.Show("请填写电话和密码", null, -1f);
            return;
        }
        //发送数据
        DotaMsgData.Login_Req loginMsg = new DotaMsgData.Login_Req();
        loginMsg.PhoneGet = mPhone.text;
        loginMsg.Pass = mPass.text;
        // The device identifier is sent along with the credentials.
        loginMsg.DeviceId = SystemInfo.deviceUniqueIdentifier;
        GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(loginMsg), CmdID.TEACHSING_REQ_LOGIN);
    }
    //清理输入
    public override void ClearInput()
    {
        // Clears only the password; the phone number stays for the next attempt.
        base.ClearInput();
        mPass.text = "";
    }

    //销毁时候运用
    public override void OnDestroy()
    {
        // If the manager is already gone, unregistering is skipped.
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        //注销网络监听
        GameServerMgr.GetInstance().UnregisterNotifier(CmdID.TEACHSING_RES_LOGIN, this);
    }
    //返回页面编码
    public override string UIName()
    {
        return "UI/Login";
    }
    void Start()
    {



    }
    void Update()
    {
        UpdateSet(BackSet);
    }
    //收到消息
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == (uint)CmdID.TEACHSING_RES_LOGIN)
        {
            Req_DefaultRes(param1 as Res_Login);
        }
    }
    //返回默认值
    void Req_DefaultRes(Res_Login get)
    {
        // A reply is ignored while the panel is fully transparent.
        if (canvasGroup.alpha == 0)
        {
            return;
        }
        // Only ret 1 logs in. For ret -2 the phone and password are saved but the panel stays open
        // and no tip appears; any other ret shows detail as a tip.
        if (get.ret == 1)
        {
            //保存电话号码
            PlayerPrefs.SetString("prefeb_phoneNum", mPhone.text);
            //保存密码
            PlayerPrefs.SetString("prefeb_pass", mPass.text);
            //微信登录时候的
            PlayerPrefs.SetString("prefeb_wxid", "");
            ValueSet.Temp_Login = get.playerLoginInfoGet;
            Singleton<UIManager>.Instance.HideUIPanel(UIName());

            // Routing: without a family the user goes to FamilyInterface; with one or two children
            // to the matching chooser; with zero or three or more children straight to
            // LoginedMain.
            if(!ValueSet.Temp_Login.HaveFamily)
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/FamilyInterface");
            }
            else if (ValueSet.Temp_Login.childs.Count == 1)
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/ChooseUser");
            }
            else if (ValueSet.Temp_Login.childs.Count == 2)
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/ChooseUserTwoChild");
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
            }
        }
        else if (get.ret == -2)
        {
            //保存电话号码
            PlayerPrefs.SetString("prefeb_phoneNum", mPhone.text);
            //保存密码
            PlayerPrefs.SetString("prefeb_pass", mPass.text);
            //微信登录时候的
            PlayerPrefs.SetString("prefeb_wxid", "");
        }
        else
        {
            Singleton<MessageTip>.Instance.Show(get.detail, null, -1f);
        }
    }
}
