/*
 * Checks a phone number and password and sends them as a Login_Req under command 630. On a
 * successful 830 reply it opens UI/LoginSurePassLock with the phone stored in
 * ValueSet.PhoneNumRegiter. Init registers the notifier and OnDestroy unregisters it, so replies
 * only reach this panel between those two calls.
 */
using DotaMsgData;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class LoginFogetLock : UIBase, INotifier
{
    [SerializeField]
    Button mBack, mNext;
    [SerializeField]
    InputField mPhone, mPass;

    public override void Init()
    {
        Transform panel = transform.Find("BackGround").Find("Panel");
        mBack = Methods.GetButton(transform, "Back");
        mNext = Methods.GetButton(panel, "Next");
        mPhone = Methods.GetInputField(panel, "Phone");

        mBack.onClick.AddListener(() =>
        {
            Back();
        });
        mNext.onClick.AddListener(() =>
        {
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
            // The password is checked last, after the phone has passed both its empty check and
            // its 11-character check.
            if (string.IsNullOrEmpty(mPass.text))
            {
                Singleton<MessageTip>.Instance.Show("请输入密码");
                return;
            }
            Login_Req req = new Login_Req()
            {
                PhoneGet = mPhone.text,
                Pass = mPass.text
            };
            GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(req), 630);
        });
        // The handler checks for 830 again before it casts the payload to DefaultMsg.
        GameServerMgr.GetInstance().RegisterNotifier(830, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
        mPhone.text = "";
        mPass.text = "";
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(830, this);
    }
    public override string UIName()
    {
        return "UI/LoginFogetLock";
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == 830)
        {
            Res_ChangePassLockLogin(param1 as DefaultMsg);
        }
    }

    void Res_ChangePassLockLogin(DefaultMsg getRes)
    {
        // A hidden panel ignores the reply, so a late answer cannot switch screens.
        if (!isShow())
            return;

        if (getRes.ret == 1)
        {
            // The number is stored before the switch so the next panel can read it.
            ValueSet.PhoneNumRegiter = mPhone.text;
            Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginSurePassLock");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
        else
        {
            // On failure the server's detail text is shown and this panel stays open.
            Singleton<MessageTip>.Instance.Show(getRes.detail);
        }
    }
    void Start()
    {

    }

    void Update()
    {
        UpdateSet();
    }
}
