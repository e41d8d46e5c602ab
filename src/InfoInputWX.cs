/*
 * Registers an account keyed by ValueSet.tempInfo1.wxID. Only a nickname and a head are collected,
 * with the same child/guardian selection and Head_Choice picker as the phone-based form. Init
 * wires the back button and subscribes to the same two replies, but phone-check replies go to a
 * handler with an empty body. A successful registration saves wxID to PlayerPrefs, resets
 * Temp_Login around it, sends a login keyed by wxID and shows the Login panel.
 */
using DotaMsgData;
using UnityEngine;
using UnityEngine.UI;
public class InfoInputWX : UIBase, INotifier
{
    [SerializeField] InputField   mName;
    [SerializeField] Button mSure, Child, mGuardian, mSendCode;
    GuaidOrChild mGuaidOrChild;
    [SerializeField] Button[] checkChild, checkGuaid;
    [SerializeField] Head_Choice mHead_Self;
    [SerializeField] Button mBack;
    public const string mSetHead = "SetHead";
    [SerializeField] enum GuaidOrChild
    {
        Guardian,
        Child
    }
    void Start()
    {
        // Fields are looked up by child name under BackGround/Panel and overwrite any inspector
        // values, so those names must stay as they are.
        Transform panel = transform.Find("BackGround").Find("Panel");
        mName = Methods.GetInputField(panel, "Name");
        mSure = Methods.GetButton(panel, "Sure");
        Child = Methods.GetButton(panel, "Child");
        mGuardian = Methods.GetButton(panel, "Guardian");
        // The main Child button opens the head picker after selection, and Guardian opens it
        // directly with isChild false. The checkChild and checkGuaid buttons only change the
        // selection.
        Child.onClick.AddListener(() => { Child_Click(true); });
        mGuardian.onClick.AddListener(() => { mGuardian_Click(); mHead_Self.isChild = false; mHead_Self.gameObject.SetActive(true); });
        mSure.onClick.AddListener(mSure_Click);
        OnShow();
        foreach (Button item in checkChild)
        {
            item.onClick.AddListener(() => { Child_Click(); });
        }
        foreach (Button item in checkGuaid)
        {
            item.onClick.AddListener(mGuardian_Click);
        }
    }
    void SetHead()
    {
        mGuardian.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/卡通头像" + ValueSet.Head_Self) as Sprite;
    }
    public override void OnShow()
    {
        base.OnShow();
    }
    public override void ClearInput()
    {
        mName.text = "";
    }
    /// <summary>
    /// Only the nickname is checked. The request carries the name, wxID, the fixed Icy character
    /// and Head_Self, with no phone, code or password.
    /// </summary>
    void mSure_Click()
    {
        if ( string.IsNullOrEmpty(mName.text))
        {
            Singleton<MessageTip>.Instance.Show("请填写完整");
            return;

        }
        if (!ValueSet.JudgeString(mName.text, 10))
        {
            Singleton<MessageTip>.Instance.Show("昵称超过长度限制\r\n(中文昵称字数限制5个，\r\n非中文字符限制10个)");
            return;
        }
        Register_InfoReq getReq = new Register_InfoReq();
        getReq.Name = mName.text;
        getReq.wxID = ValueSet.tempInfo1.wxID;
        getReq.Charactor = YouKe.Data.StaticValue.Charactor.Icy.ToString();
        getReq.headSet = ValueSet.Head_Self;
        Log.Debug(getReq.Area);
        byte[] sendData = YouKe.Data.Serialization.Serialize(getReq);
        GameServerMgr.GetInstance().StartCorSend(sendData, (uint)Enum_NetCmdData.Req_RegisterInfo);
    }
    void mGuardian_Click()
    {
        if (Child == null) return;
        mGuaidOrChild = GuaidOrChild.Guardian;
    }
    /// <summary>
    /// Shows the confirmation dialog only while the Child button's Not marker is active. Confirming
    /// swaps the markers on both buttons. The head picker opens only when isSetHead is true.
    /// </summary>
    void Child_Click(bool isSetHead = false)
    {
        mGuaidOrChild = GuaidOrChild.Child;
        if (Child.transform.Find("Not").gameObject.activeSelf)
        {

            Singleton<MessageTip>.Instance.ShowChoice_RigterUser(() =>
            {
                Child.transform.Find("Not").gameObject.SetActive(false);
                Child.transform.Find("Yes").gameObject.SetActive(true);
                mGuardian.transform.Find("Not").gameObject.SetActive(true);
                mGuardian.transform.Find("Yes").gameObject.SetActive(false);
                if (isSetHead)
                {
                    mHead_Self.isChild = true;
                    mHead_Self.gameObject.SetActive(true);
                }
            });
        }
        else
        {
            if (isSetHead)
            {
                mHead_Self.isChild = true;
                mHead_Self.gameObject.SetActive(true);
            }
        }
    }
    void mBack_Click()
    {
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
    }

    void Update()
    {
        UpdateSet(null);
    }
    public override string UIName()
    {
        // This panel registers under "UI/RegisterWX", not its class name, and the HideUIPanel call
        // in Req_RegisterRes relies on that string.
        return "UI/RegisterWX";
    }

    public override void Init()
    {
        // mBack is wired here to the base Back method, so the back button works once Init has run.
        mBack.onClick.AddListener(Back);
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_ExistPhone, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_RegisterInfo, this);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null) return;
        GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_ExistPhone, this);
        GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_RegisterInfo, this);
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case (uint)Enum_NetCmdData.Res_ExistPhone:
                Res_isExistPhone(param1 as Register_Res);
                break;
            case (uint)Enum_NetCmdData.Res_RegisterInfo:
                Req_RegisterRes(param1 as Register_InfoRes);
                break;
        }
    }
    void Res_isExistPhone(Register_Res getRes)
    {
    }
    void Req_RegisterRes(Register_InfoRes getRes)
    {
        // wxID is saved before the message is shown because the login request in the callback
        // reads it back from PlayerPrefs.
        if (getRes.ret == (int)Enum_ResType.Ret_Success)
        {
            PlayerPrefs.SetString("prefeb_wxid", ValueSet.tempInfo1.wxID);
            ValueSet.Temp_Login = new PlayerLoginInfoGet();
            ValueSet.Temp_Login.wxId = ValueSet.tempInfo1.wxID;
            ValueSet.Temp_Login.Charactor = YouKe.Data.StaticValue.Charactor.Icy.ToString();
        }
        Singleton<MessageTip>.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == (int)Enum_ResType.Ret_Success)
            {
                Singleton<UIManager>.Instance.HideUIPanel(UIName());

                Login_Req getReq = new Login_Req();
                // The login is keyed only by wxID and the device identifier, yet it uses the same
                // Req_PasswordLogin command as the phone flow.
                getReq.wxID = PlayerPrefs.GetString("prefeb_wxid");
                //服务器针对多客户端的问题
                getReq.DeviceId = SystemInfo.deviceUniqueIdentifier;
                byte[] sendData = YouKe.Data.Serialization.Serialize(getReq);
                GameServerMgr.GetInstance().StartCorSend(sendData, (uint)Enum_NetCmdData.Req_PasswordLogin);
               // The Login panel is shown right after this one is hidden, while the login reply is
               // still pending.
               Singleton<UIManager>.Instance.ShowUIPanel("UI/Login");
                ValueSet.sendCodeTime = -1;
               
            }
            else
            {
                ValueSet.sendCodeTime = -1;
            }
        });

    }
}
