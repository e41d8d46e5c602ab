/*
 * Binds a phone number to an account. mGetCode requests a code with id 601 under the shared
 * 60-second ValueSet.sendCodeTime cooldown. mSure sends phone, code, password and the wxId from
 * ValueSet.Temp_Login as a Register_InfoReq with id 642. Init wires mGetCode and registers ids 801
 * and 842, and OnDestroy unregisters both. Id 801 replies report on the code request, and id 842
 * replies carry the bind result as a DefaultMsg.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class RegisterBindPhone : UIBase, INotifier
{
    [SerializeField]
    InputField mPhone;
    [SerializeField]
    InputField mPass;
    [SerializeField]
    InputField mAgain;
    [SerializeField]
    InputField mCode;
    [SerializeField]
    Button mBack;
    [SerializeField]
    Button mGetCode;
    [SerializeField]
    Button mSure;

    // Use this for initialization
    void Start()
    {
        // mSure is wired here, while mGetCode is wired in Init.
        mBack.onClick.AddListener(Back);
        mSure.onClick.AddListener(mSure_Click);
    }


    void mSure_Click()
    {
        // Only password, repeat and code must be non-empty. The phone text is sent as it stands.
        if (string.IsNullOrEmpty(mPass.text) ||
            string.IsNullOrEmpty(mAgain.text) ||
            string.IsNullOrEmpty(mCode.text)
            )
        {
            MessageTip.Instance.Show("请填写完整", null);
            return;
        }
        // Ordinal, case-sensitive comparison.
        if (!string.Equals(mPass.text, mAgain.text))
        {
            MessageTip.Instance.Show("两次输入的密码不一致", null);
            return;
        }


        // The wxId comes from ValueSet.Temp_Login, so that must already be filled when the user
        // confirms.
        byte[] dates = Serialization.Serialize(new DotaMsgData.Register_InfoReq
        {
            PhoneGet = mPhone.text,
            CodeGet = mCode.text,
            wxID = ValueSet.Temp_Login.wxId,
            Pass = mPass.text
        });
        GameServerMgr.GetInstance().StartCorSend(dates, 642);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(null);
    }

    public override string UIName()
    {
        return "UI/RegisterBindPhone";
    }

    public override void ClearInput()
    {
        mPhone.text = "";
        mPass.text = "";
        mAgain.text = "";
        mCode.text = "";
    }

    public override void Init()
    {
        mGetCode.onClick.AddListener(mNext_Click);
        GameServerMgr.GetInstance().RegisterNotifier(801, this);
        GameServerMgr.GetInstance().RegisterNotifier(842, this);
    }

    void mNext_Click()
    {
        if (string.IsNullOrEmpty(mPhone.text))
        {
            MessageTip.Instance.Show("请输入电话号码", null);
            return;
        }
        // An 11-character check only; the characters are not required to be digits.
        if (mPhone.text.Length != 11)
        {
            MessageTip.Instance.Show("请输入正确的电话号码", null);
            return;
        }
        // Uses the same shared timestamp as the other registration panels. With sendCodeTime 10
        // and Time.time 50, 40 < 60 and the request is refused.
        if (ValueSet.sendCodeTime != -1 &&
            Time.time - ValueSet.sendCodeTime < 60)
        {
            MessageTip.Instance.Show("1min内只能发送一次", null);
            return;
        }
        byte[] dates = Serialization.Serialize(new DotaMsgData.Register_Req
        {
            phoneNum = mPhone.text
        });
        GameServerMgr.GetInstance().StartCorSend(dates, 601);
        // The stamp is set on send; failure replies reset it to -1.
        ValueSet.sendCodeTime = Time.time;
    }

    void mBack_Click()
    {
        UIManager.Instance.HideUIPanel(UIName());
        UIManager.Instance.ShowUIPanel("UI/MainScene");
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
            return;
        GameServerMgr.GetInstance().UnregisterNotifier(801, this);
        GameServerMgr.GetInstance().UnregisterNotifier(842, this);
    }
    //账号验证返回
    void Res_isExistPhone(DotaMsgData.Register_Res getRes)
    {
        // On success, msgCode 1 stores the phone once the message is dismissed, and any other code
        // clears the cooldown. On failure the cooldown is cleared at once.
        if (getRes.ret == 1)
        {
            MessageTip.Instance.Show(getRes.detail, () =>
            {
                if (getRes.msgCode == 1)
                    ValueSet.PhoneNumRegiter = mPhone.text;
                else
                    ValueSet.sendCodeTime = -1;
            });
        }
        else
        {
            MessageTip.Instance.Show(getRes.detail, null);
            ValueSet.sendCodeTime = -1;
        }
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 801:
                Res_isExistPhone(param1 as DotaMsgData.Register_Res);
                break;
            case 842:
                DotaMsgData.DefaultMsg bindres = param1 as DotaMsgData.DefaultMsg;
                // ret 1 shows the bind-success tip; any other value shows the server's detail
                // text.
                if (bindres.ret == 1)
                    MessageTip.Instance.ShowBindOK();
                else
                    MessageTip.Instance.Show(bindres.detail, null);
                break;
        }
    }
}
