/*
 * Collects a phone number, asks the server to start the password reset for it, and opens the
 * UI/LoginSurePass panel when the reply succeeds. Init wires the buttons and registers this panel
 * for command 804, and OnDestroy removes it again. Replies reach Res_isExistPhone through
 * OnReceiveData. ValueSet.sendCodeTime is shared state that keeps sends at least 60 seconds apart,
 * and ValueSet.PhoneNumRegiter carries the accepted number to the next panel.
 */
using DotaMsgData;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class LoginFoget : UIBase, INotifier
{
    [SerializeField]
    Button mBack, mNext;
    [SerializeField]
    InputField mPhone;


    /// <summary>
    /// Used by the Back button and also handed to UpdateSet every frame; it hides this panel and
    /// returns to UI/Login.
    /// </summary>
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel("UI/Login");
    }
    public override void Init()
    {
        Transform panel = transform.Find("BackGround").Find("Panel");
        mBack = Methods.GetButton(transform, "Back");
        mNext = Methods.GetButton(panel, "Next");
        mPhone = Methods.GetInputField(panel, "Phone");

        mBack.onClick.AddListener(BackSet);
        mNext.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(mPhone.text))
            {
                Singleton<MessageTip>.Instance.Show("请输入电话号码");
                return;
            }
            // Only the length is checked here, and exactly 11 characters are required.
            if (mPhone.text.Length != 11)
            {
                Singleton<MessageTip>.Instance.Show("请输入正确的电话号码");
                return;
            }

            // A value of -1 means no send is pending, so the cooldown is skipped. For example, a
            // send at Time.time 100 blocks further sends until 160, so a tap at 130 is refused and
            // a tap at 161 goes through.
            if (ValueSet.sendCodeTime != -1)
            {
                if (Time.time - ValueSet.sendCodeTime < 60)
                {
                    Singleton<MessageTip>.Instance.Show("1min内只能发送一次");
                    return;
                }
            }
            Register_Req req = new Register_Req()
            {
                phoneNum = mPhone.text,
            };
            GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(req), 604);

            // The time is stamped after the send so the cooldown starts now. Failed replies set it
            // back to -1 so the user can retry at once.
            ValueSet.sendCodeTime = Time.time;
        });
        GameServerMgr.GetInstance().RegisterNotifier(804, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
        mPhone.text = "";
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(804, this);
    }
    public override string UIName()
    {
        return "UI/LoginFoget";
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == 804)
        {
            Res_isExistPhone(param1 as Register_Res);
        }
    }

    void Res_isExistPhone(Register_Res getRes)
    {
        // Replies that arrive while the panel is hidden are dropped.
        if (!isShow())
            return;
        if (getRes.ret == 1)
        {
            // Navigation waits until the tip's callback runs. Only msgCode 1 moves on; any other
            // code clears the cooldown instead.
            Singleton<MessageTip>.Instance.Show(getRes.detail, () =>
            {
                if (getRes.msgCode == 1)
                {
                    // LoginSurePass reads this value as the phone number for its reset request.
                    ValueSet.PhoneNumRegiter = mPhone.text;
                    Singleton<UIManager>.Instance.HideUIPanel(UIName());
                    Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginSurePass");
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
    void Start()
    {

    }

    void Update()
    {
        UpdateSet(BackSet);
    }
}
