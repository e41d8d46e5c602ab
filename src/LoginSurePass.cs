/*
 * Final step of the password reset: it takes a verification code and a new password entered twice.
 * It sends them as a Register_InfoReq under command 605, together with the phone number that
 * LoginFoget left in ValueSet.PhoneNumRegiter, and on reply 805 shows the server's message.
 * Closing that message returns to UI/Login only when the reply has ret 1; Back returns to
 * UI/LoginFoget. The notifier is registered in Init and removed in OnDestroy.
 */
using DG.Tweening;
using DotaMsgData;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class LoginSurePass : UIBase ,INotifier
{
    [SerializeField]
    InputField mCode,mPass,mPassAgain;
    [SerializeField]
    Button mNext,mBack;

    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginFoget");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
    public override void Init()
    {
        Transform panel = transform.Find("BackGround").Find("Panel");
        mCode = Methods.GetInputField(panel, "Code");
        mPass = Methods.GetInputField(panel, "Pass");
        mPassAgain = Methods.GetInputField(panel, "PassAgain");
        mNext = Methods.GetButton(panel, "Next");
        mBack = Methods.GetButton(transform, "Back");
        mBack.onClick.AddListener(BackSet);
        mNext.onClick.AddListener(mNext_Click);

        GameServerMgr.GetInstance().RegisterNotifier(805, this);
    }

    void mNext_Click()
    {
        // All three fields must be non-empty before the passwords are compared.
        if (string.IsNullOrEmpty(mPass.text) || string.IsNullOrEmpty(mPassAgain.text) || string.IsNullOrEmpty(mCode.text))
        {
            Singleton<MessageTip>.Instance.Show("请填写完整");
            return;
        }
        // The comparison is ordinal, so case and trailing spaces count: "abc" and "abc " do not
        // match.
        if (!string.Equals(mPass.text, mPassAgain.text))
        {
            Singleton<MessageTip>.Instance.Show("两次输入的密码不一致");
            return;
        }
        // The phone number comes from shared state, not from this panel, so it is whatever
        // LoginFoget stored last.
        var req = new Register_InfoReq()
        {
            PhoneGet = ValueSet.PhoneNumRegiter,
            CodeGet = mCode.text,
            Pass = mPass.text
        };

        GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(req), 605);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null)
            GameServerMgr.GetInstance().UnregisterNotifier(805, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
        mCode.text = "";
        mPass.text = "";
        mPassAgain.text = "";
    }

    public override string UIName()
    {
        return "UI/LoginSurePass";
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Hidden panels drop every command, and this is checked before the command id.
        if (isShow() == false)
            return;
        if (cmdId == 805)
        {
            Res_ResetPassInfo(param1 as DefaultMsg);
        }
    }
    void Res_ResetPassInfo(DefaultMsg get)
    {
        // The message is shown for success and failure alike; the callback decides whether to
        // leave.
        Singleton<MessageTip>.Instance.Show(get.detail, () =>
        {
            if (get.ret == 1)
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/Login");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            }
        });
    }

    void Start()
    {

    }

    void Update()
    {
        UpdateSet(BackSet);
    }
}
