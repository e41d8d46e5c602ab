/*
 * Collects a phone number, verification code, nickname and a password typed twice to register an
 * account, then logs in with the new details. Start finds the inputs and buttons by name and hooks
 * the child and guardian buttons, which open the Head_Choice picker with isChild set to match.
 * Init subscribes to the phone-check and registration replies, and OnReceiveData routes them. A
 * code request stamps ValueSet.sendCodeTime. The phone-check reply either records the phone for
 * registration or clears the stamp. A successful registration saves phone, password and wxID to
 * PlayerPrefs and then sends a password login.
 */
using DotaMsgData;
using UnityEngine;
using UnityEngine.UI;
public class InfoInput : UIBase, INotifier
{
    [SerializeField] InputField mCode, mName, mPass, mAgain, mPhone;
    [SerializeField] Button mSure, Child, mGuardian, mSendCode;
    GuaidOrChild mGuaidOrChild;
    [SerializeField] Button[] checkChild, checkGuaid;
    [SerializeField] Head_Choice mHead_Self;
    public const string mSetHead = "SetHead";
    [SerializeField] enum GuaidOrChild
    {
        Guardian,
        Child
    }
    void Start()
    {
        // Inspector values for these fields are overwritten by name lookups under
        // BackGround/Panel, so the hierarchy must keep the Phone, Code, Name, Pass, Again, Sure,
        // Child and Guardian names.
        Transform panel = transform.Find("BackGround").Find("Panel");
        mPhone = Methods.GetInputField(panel, "Phone");
        mCode = Methods.GetInputField(panel, "Code");
        mName = Methods.GetInputField(panel, "Name");
        mPass = Methods.GetInputField(panel, "Pass");
        mAgain = Methods.GetInputField(panel, "Again");
        mSure = Methods.GetButton(panel, "Sure");
        Child = Methods.GetButton(panel, "Child");
        mGuardian = Methods.GetButton(panel, "Guardian");
        // The main Child button passes true, so the head picker opens after selection. The extra
        // checkChild buttons call Child_Click without it and only change the selection.
        Child.onClick.AddListener(() => { Child_Click(true); });
        // Choosing guardian opens the head picker at once with isChild false, with no confirmation
        // dialog.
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
   
    void SetHead() {
        mGuardian.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/卡通头像" + ValueSet.Head_Self) as Sprite;
    }
    public override void OnShow()
    {
    }
    public override void ClearInput()
    {
        mCode.text = "";
        mName.text = "";
        mPass.text="";
        mAgain.text = "";
        mPhone.text = "";
    }
    void SendCode_Click()
    {
        // The phone must be non-empty and exactly 11 characters long. The value -1 in sendCodeTime
        // means no request is pending. Otherwise a new request is refused until 60 seconds of
        // Time.time have passed. Example: sent at 100 s, a press at 130 s gives 30 < 60 and is
        // refused, while a press at 161 s is sent.
        if (string.IsNullOrEmpty(mPhone.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入电话号码");
            return;
        }
        if (mPhone.text.Length != 11)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的电话号码");
            return;
        }
        if (ValueSet.sendCodeTime != -1 && Time.time - ValueSet.sendCodeTime < 60)
        {
            Singleton<MessageTip>.Instance.Show("1min内只能发送一次");
            return;
        }
        Register_Req getReq = new Register_Req();
        getReq.phoneNum = mPhone.text;
        byte[] sendData = YouKe.Data.Serialization.Serialize(getReq);
        GameServerMgr.GetInstance().StartCorSend(sendData, (uint)Enum_NetCmdData.Req_Register);
        // The stamp is set only after the send. Failure paths in the reply handlers reset it to
        // -1, so the user can ask again at once.
        ValueSet.sendCodeTime = Time.time;
    }
    void mSure_Click()
    {
        // The phone field is not checked here because the request takes its number from
        // ValueSet.PhoneNumRegiter.
        if (string.IsNullOrEmpty(mPass.text) || string.IsNullOrEmpty(mAgain.text) || string.IsNullOrEmpty(mCode.text) || string.IsNullOrEmpty(mName.text))
        {
            Singleton<MessageTip>.Instance.Show("请填写完整");
            return;

        }
        if (!string.Equals(mPass.text, mAgain.text))
        {
            Singleton<MessageTip>.Instance.Show("两次输入的密码不一致");
            return;

        }
        if (!ValueSet.JudgeString(mName.text, 10))
        {
            Singleton<MessageTip>.Instance.Show("昵称超过长度限制\r\n(中文昵称字数限制5个，\r\n非中文字符限制10个)");
            return;
        }
        Register_InfoReq getReq = new Register_InfoReq();
        // Uses the number recorded when the phone-check reply succeeded, not the current phone
        // field, so editing the field afterwards does not change which number is registered.
        getReq.PhoneGet = ValueSet.PhoneNumRegiter;
        getReq.CodeGet = mCode.text;
        getReq.Name = mName.text;
        getReq.Pass = mPass.text;
        getReq.wxID = ValueSet.tempInfo1.wxID;
        // The character is always Icy, and the head is the one last picked into Head_Self.
        getReq.Charactor = YouKe.Data.StaticValue.Charactor.Icy.ToString();
        getReq.headSet =  ValueSet.Head_Self;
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
    /// The first time, while the Child button's Not marker is active, a confirmation dialog is
    /// shown. Confirming swaps the Yes and Not markers on both buttons. Once Child is selected,
    /// later clicks skip the dialog. In both paths the head picker opens only when isSetHead is
    /// true.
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
    }
    public override string UIName()
    {
        return "UI/InfoInput";
    }

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_ExistPhone, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_RegisterInfo, this);
    }

    public override void OnDestroy()
    {
        // Returns early when the GameServerMgr instance is already gone, so destroying the panel
        // does not call into a null manager.
        if (GameServerMgr.GetInstance() == null) return;
        GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_ExistPhone, this);
        GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_RegisterInfo, this);
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId) {
            case (uint)Enum_NetCmdData.Res_ExistPhone:
            Res_isExistPhone(param1 as Register_Res);
            break;
        case (uint)Enum_NetCmdData.Res_RegisterInfo:
            Req_RegisterRes(param1 as Register_InfoRes);
            break;
        }
    }
    /// <summary>
    /// On success the decision waits for the tip to close. The Register_Ret_Read code records the
    /// phone for registration, and any other code clears the rate-limit stamp. On failure the
    /// detail is shown and the stamp is cleared at once.
    /// </summary>
    void Res_isExistPhone(Register_Res getRes)
    {
        if (getRes.ret == (int)Enum_ResType.Ret_Success)
        {
            Singleton<MessageTip>.Instance.Show(getRes.detail, () =>
            {
            
                if (getRes.msgCode == (uint)Register_Res.Ret_MessageCode.Register_Ret_Read)
                {
                    ValueSet.PhoneNumRegiter = mPhone.text;
                }
                else
                {
                    ValueSet.sendCodeTime = -1;
                }
            });
           
        }
        else
        {
            Singleton<MessageTip>.Instance.Show(getRes.detail);
            ValueSet.sendCodeTime = -1;
        }
    }
    void Req_RegisterRes(Register_InfoRes getRes)
    {
        // The phone and password are saved before the message is shown because the login request
        // in the callback reads them back from PlayerPrefs. Temp_Login is replaced with a fresh
        // object holding only the phone and character.
        if (getRes.ret == (int)Enum_ResType.Ret_Success)
        {
            PlayerPrefs.SetString("prefeb_phoneNum", mPhone.text);
            PlayerPrefs.SetString("prefeb_pass",mPass.text);
            PlayerPrefs.SetString("prefeb_wxid", ValueSet.tempInfo1.wxID);
            ValueSet.Temp_Login = new PlayerLoginInfoGet();
            ValueSet.Temp_Login.PhoneNum = mPhone.text;
            ValueSet.Temp_Login.Charactor = YouKe.Data.StaticValue.Charactor.Icy.ToString();
        }
        Singleton<MessageTip>.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == (int)Enum_ResType.Ret_Success)
            {
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
               
                // After the user closes the message, sends a password login with the saved phone
                // and password plus this device's identifier.
                Login_Req getReq = new Login_Req();
                getReq.PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum");
                getReq.Pass = PlayerPrefs.GetString("prefeb_pass");
                //服务器针对多客户端的问题
                getReq.DeviceId = SystemInfo.deviceUniqueIdentifier;
                byte[] sendData = YouKe.Data.Serialization.Serialize(getReq);
                GameServerMgr.GetInstance().StartCorSend(sendData, (uint)Enum_NetCmdData.Req_PasswordLogin);
                ValueSet.sendCodeTime = -1;
            }
            else
            {
                ValueSet.sendCodeTime = -1;
            }
        });

    }
}
