/*
 * Runs the second registration step. It takes a nickname and a Guardian/Child role and combines
 * them with the phone, code, password and wxID that the earlier step left in ValueSet.tempInfo1.
 * The result goes out as a Register_InfoReq with id 602. Init registers ids 801 and 802. When the
 * 802 reply arrives while the panel is showing, it saves the credentials to PlayerPrefs. After the
 * message is dismissed, it hides the panel and sends a login request with id 603 built from those
 * saved values.
 */
using UnityEngine;
using YouKe.Data;
using UnityEngine.UI;

public class InfoInput2  : UIBase, INotifier
{
    [SerializeField]
    InputField mName;
    [SerializeField]
    Button mSure;
    [SerializeField]
    Button Child;
    [SerializeField]
    Button mGuardian;
    [SerializeField]
    Button mBack;


    /// <summary>
    /// Set alongside the buttons' Yes/Not children. The role that is sent, however, is read from
    /// the children's active state.
    /// </summary>
    GuaidOrChild mGuaidOrChild;
    enum GuaidOrChild
    {
        Guardian, Child
    }

    void Start ()
    {
        mBack.onClick.AddListener(mBack_Click);
        Child.onClick.AddListener(Child_Click);
        mGuardian.onClick.AddListener(mGuardian_Click);
        mSure.onClick.AddListener(mSure_Click);
        // Runs the show logic once so the role starts as Guardian.
        OnShow();
    }

    public override void OnShow()
    {
        base.OnShow();
        // Each show resets the role to Guardian, so a Child choice never carries over between
        // visits.
        mGuardian_Click();
    }

    public override void ClearInput()
    {
        mName.text = "";
    }

    void mSure_Click()
    {
        if (string.IsNullOrEmpty(mName.text))
        {
            MessageTip.Instance.Show("请填写完整", null);
            return;
        }

        // Length counts UTF-16 characters, so a 6-character name passes and a 7-character name is
        // refused.
        if (mName.text.Length > 6)
        {
            MessageTip.Instance.Show("昵称不能超过6个字", null);
            return;
        }

        DotaMsgData.Register_InfoReq sendInfo = new DotaMsgData.Register_InfoReq();
        sendInfo.PhoneGet = ValueSet.tempInfo1.phone;
        sendInfo.CodeGet = ValueSet.tempInfo1.code;
        sendInfo.Pass = ValueSet.tempInfo1.pass;
        sendInfo.wxID = ValueSet.tempInfo1.wxID;
        sendInfo.Name = mName.text;
        // The role comes from which child object is active: an active Yes on the guardian button
        // means Guardian.
        if (mGuardian.transform.Find("Yes").gameObject.activeSelf)
            sendInfo.Charactor = StaticValue.Charactor.Guardian.ToString();
        else
            sendInfo.Charactor = StaticValue.Charactor.Child.ToString();


        Log.Debug(sendInfo.Area);
        GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(sendInfo), 602);
    }


    void mGuardian_Click()
    {
        // With no Child button, the reset leaves the current Yes/Not states as they are.
        if (Child == null)
            return;
        mGuaidOrChild = GuaidOrChild.Guardian;
        Child.transform.Find("Not").gameObject.SetActive(true);
        Child.transform.Find("Yes").gameObject.SetActive(false);
        mGuardian.transform.Find("Not").gameObject.SetActive(false);
        mGuardian.transform.Find("Yes").gameObject.SetActive(true);
    }


    void Child_Click()
    {
        // Same rule as the guardian toggle. Switching to Child is only offered from the Guardian
        // state and only takes effect after confirmation.
        if (mGuardian.transform.Find("Not").gameObject.activeSelf)
            return;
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
        // An empty wxID means the data came from the phone step, so Back returns to InfoInput1.
        // Otherwise Back goes to the main scene.
        if (string.IsNullOrEmpty(ValueSet.tempInfo1.wxID))
        {
            UIManager.Instance.HideUIPanel(UIName());
            UIManager.Instance.ShowUIPanel("UI/UINew/InfoInput1");
        }
        else
        {
            UIManager.Instance.HideUIPanel(UIName());
            UIManager.Instance.ShowUIPanel("UI/MainScene");
        }
    }



    void Update()
    {
    }

    public override string UIName()
    {
        return "UI/UINew/InfoInput2";
    }

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(801, this);
        GameServerMgr.GetInstance().RegisterNotifier(802, this);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
            return;
        GameServerMgr.GetInstance().UnregisterNotifier(801, this);
        GameServerMgr.GetInstance().UnregisterNotifier(802, this);
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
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

        if (getRes.ret == 1)
        {
            MessageTip.Instance.Show(getRes.detail, () =>
            {
                // This panel has no phone field, so the number recorded is the one kept in
                // tempInfo1.
                if (getRes.msgCode == 1)
                    ValueSet.PhoneNumRegiter = ValueSet.tempInfo1.phone;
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
        // Replies that arrive while the panel is not showing are ignored entirely.
        if (!isShowed())
            return;
        // With an empty phone the PlayerPrefs keep their earlier values, and the login request
        // below then reads those.
        if (getRes.ret == 1 && !string.IsNullOrEmpty(ValueSet.tempInfo1.phone))
        {
            PlayerPrefs.SetString("prefeb_phoneNum", ValueSet.tempInfo1.phone);
            PlayerPrefs.SetString("prefeb_pass", ValueSet.tempInfo1.pass);
            PlayerPrefs.SetString("prefeb_wxid", ValueSet.tempInfo1.wxID);
        }
        MessageTip.Instance.Show(getRes.detail, () =>
        {
            if (getRes.ret == 1)
            {
                UIManager.Instance.HideUIPanel(UIName());
                // The login request reads phone, password and wxid back from PlayerPrefs rather
                // than from tempInfo1.
                byte[] dates = Serialization.Serialize(new DotaMsgData.Login_Req
                {
                    PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum"),
                    Pass = PlayerPrefs.GetString("prefeb_pass"),
                    wxID = PlayerPrefs.GetString("prefeb_wxid"),
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(dates, 603);
                // The cooldown is cleared on both success and failure.
                ValueSet.sendCodeTime = -1;
            }
            else
                ValueSet.sendCodeTime = -1;
        });
    }
}
