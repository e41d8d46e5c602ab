/*
 * Collects the phone number, verification code and repeated password for the first registration
 * step. It stores them in ValueSet.tempInfo1 and opens the InfoInput2 panel. SendCode_Click sends
 * a phone-number request with id 601 and stamps ValueSet.sendCodeTime, so further sends within 60
 * seconds are refused; the other registration panels share this cooldown. Init registers id 801
 * with GameServerMgr and OnDestroy removes it. Replies come through INotifier.OnReceiveData, which
 * routes them by id.
 */
using UnityEngine;
using YouKe.Data;
using UnityEngine.UI;

public class InfoInput1 : UIBase, INotifier
{
    InputField mName;
    Button Child;
    Button mGuardian;
    Dropdown mArea;
    [SerializeField]
    InputField mCode;
    [SerializeField]
    InputField mPass;
    [SerializeField]
    InputField mAgain;
    [SerializeField]
    InputField mPhone;
    [SerializeField]
    Button mSure;
    [SerializeField]
    Button mSendCode;
    [SerializeField]
    Button mBack;

    /// <summary>
    /// Set by mGuardian_Click and by the confirmed callback in Child_Click.
    /// </summary>
    GuaidOrChild mGuaidOrChild;

    enum GuaidOrChild
    {
        Guardian, Child
    }

    void Start ()
    {
        // Buttons are wired here, and OnShow then runs once so the panel starts in its reset
        // state.
        mBack.onClick.AddListener(mBack_Click);
        mSure.onClick.AddListener(mSure_Click);
        mSendCode.onClick.AddListener(SendCode_Click);
        OnShow();
    }

    public override void OnShow()
    {
        base.OnShow();
        // With no dropdown assigned, both the role reset and the dropdown refresh are skipped.
        if (mArea == null)
            return;
        mGuardian_Click();
        // Setting 1 and then 0 makes the value change twice, so the dropdown ends on its first
        // entry and its change listeners fire even if it already sat at 0.
        mArea.value = 1;
        mArea.value = 0;
    }

    public override void ClearInput()
    {
        mCode.text = "";
        mPass.text = "";
        mAgain.text = "";
        mPhone.text = "";
    }

    void SendCode_Click()
    {
        if (string.IsNullOrEmpty(mPhone.text))
        {
            MessageTip.Instance.Show("请输入电话号码", null);
            return;
        }
        // Only the character count is checked, not that every character is a digit, so a
        // 10-character entry is rejected and any 11-character text passes.
        if (mPhone.text.Length != 11)
        {
            MessageTip.Instance.Show("请输入正确的电话号码", null);
            return;
        }
        // -1 means no cooldown is running. For example, with sendCodeTime 100 and Time.time 130,
        // 30 < 60 and the send is refused; at 160 it is allowed.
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
        // The stamp is set as soon as the request is sent; reply handlers put it back to -1 on
        // failure so the user can retry at once.
        ValueSet.sendCodeTime = Time.time;
    }

    private void mSure_Click()
    {
        // The phone field is not part of this check; only password, repeat and code must be
        // non-empty.
        if (string.IsNullOrEmpty(mPass.text) ||
            string.IsNullOrEmpty(mAgain.text) ||
            string.IsNullOrEmpty(mCode.text)
            )
        {
            MessageTip.Instance.Show("请填写完整", null);
            return;
        }
        // An ordinal, case-sensitive comparison, so "Abc" and "abc" count as different passwords.
        if (!string.Equals(mPass.text, mAgain.text))
        {
            MessageTip.Instance.Show("两次输入的密码不一致", null);
            return;
        }
        ValueSet.tempInfo1.phone = mPhone.text;
        ValueSet.tempInfo1.pass = mPass.text;
        ValueSet.tempInfo1.code = mCode.text;
        // A null wxID makes InfoInput2's back button return here instead of to the main scene.
        ValueSet.tempInfo1.wxID = null;
        UIManager.Instance.ShowUIPanel("UI/UINew/InfoInput2");
        UIManager.Instance.HideUIPanel(UIName());
    }

    void mGuardian_Click()
    {
        if (Child == null)
            return;
        mGuaidOrChild = GuaidOrChild.Guardian;
        // Transform.Find looks the Yes/Not children up by name, so both buttons must have children
        // with exactly these names.
        Child.transform.Find("Not").gameObject.SetActive(true);
        Child.transform.Find("Yes").gameObject.SetActive(false);
        mGuardian.transform.Find("Not").gameObject.SetActive(false);
        mGuardian.transform.Find("Yes").gameObject.SetActive(true);
    }

    void Child_Click()
    {
        // An active Not on the guardian button means Child is already selected, so only a switch
        // away from Guardian goes on to the confirmation prompt.
        if (mGuardian.transform.Find("Not").gameObject.activeSelf)
            return;
        // The role changes only inside this callback, after the user confirms the choice.
        MessageTip.Instance.ShowChoice_RigterUser(() =>
        {
            mGuaidOrChild = GuaidOrChild.Child;
            Child.transform.Find("Not").gameObject.SetActive(false);
            Child.transform.Find("Yes").gameObject.SetActive(true);
            mGuardian.transform.Find("Not").gameObject.SetActive(true);
            mGuardian.transform.Find("Yes").gameObject.SetActive(false);
        });
    }

    void mBack_Click()
    {
        UIManager.Instance.HideUIPanel(UIName());
        UIManager.Instance.ShowUIPanel("UI/MainScene");
    }

    void Update()
    {
    }

    public override string UIName()
    {
        return "UI/UINew/InfoInput1";
    }

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(801, this);
    }

    public override void OnDestroy()
    {
        // During teardown the manager may already be gone, and unregistering is then skipped.
        if (GameServerMgr.GetInstance() == null)
            return;
        GameServerMgr.GetInstance().UnregisterNotifier(801, this);
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Dispatches by command id, and ids other than 801 and 802 are ignored.
        switch (cmdId)
        {
            case 801:
                Res_isExistPhone(param1 as DotaMsgData.Register_Res);
                break;
            case 802:
                Req_RegisterRes(param1 as DotaMsgData.Register_InfoRes);
                break;
        }
    }

    void Res_isExistPhone(DotaMsgData.Register_Res getRes)
    {
        // A panel with alpha 0 is hidden and drops the reply, so it shows no message.
        if (canvasGroup.alpha == 0)
            return;
        // On success the action waits until the message is dismissed. msgCode 1 then records the
        // phone in ValueSet.PhoneNumRegiter, and any other code clears the cooldown. On failure
        // the cooldown is cleared at once.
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

    void Req_RegisterRes(DotaMsgData.Register_InfoRes getRes)
    {
        // On success the credentials are saved to PlayerPrefs with an empty wxid, and Temp_Login
        // is filled with the Guardian role.
        if (getRes.ret == 1)
        {
            PlayerPrefs.SetString("prefeb_phoneNum", mPhone.text);
            PlayerPrefs.SetString("prefeb_pass", mPass.text);
            PlayerPrefs.SetString("prefeb_wxid", "");
            ValueSet.Temp_Login = new DotaMsgData.PlayerLoginInfoGet()
            {
                PhoneNum = mPhone.text,
                Charactor = StaticValue.Charactor.Guardian.ToString()
            };
        }
        MessageTip.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == 1)
            {
                // An active Not on the guardian button means Child was selected. That path logs in
                // straight away with the values just saved to PlayerPrefs. The Guardian path opens
                // FamilyInterface instead.
                if (mGuardian.transform.Find("Not").gameObject.activeSelf)
                {
                    UIManager.Instance.HideUIPanel(UIName());
                    byte[] dates = Serialization.Serialize(new DotaMsgData.Login_Req
                    {
                        PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum"),
                        Pass = PlayerPrefs.GetString("prefeb_pass"),
                        DeviceId = SystemInfo.deviceUniqueIdentifier
                    });
                    GameServerMgr.GetInstance().StartCorSend(dates, 603);
                }
                else
                {
                    UIManager.Instance.HideUIPanel(UIName());
                    UIManager.Instance.ShowUIPanel("UI/FamilyInterface");
                }
                // The cooldown is cleared whether or not registration succeeded.
                ValueSet.sendCodeTime = -1;
            }
            else
                ValueSet.sendCodeTime = -1;
        });
    }
}
