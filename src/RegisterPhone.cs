/*
 * Requests a registration code for the panel named UI/Register. It checks for an 11-character
 * phone number and sends id 601, honouring the 60-second ValueSet.sendCodeTime cooldown shared
 * with the other registration panels. Buttons and the 801 notifier are wired in Init rather than
 * Start, and OnDestroy unregisters the notifier.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class RegisterPhone : UIBase, INotifier
{
    [SerializeField] InputField mPhone;
    [SerializeField] Button mBack;
    [SerializeField] Button mGetCode;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        UpdateSet(mBack_Click);
    }

    public override string UIName()
    {
        return "UI/Register";
    }

    public override void ClearInput()
    {
        mPhone.text = "";
        // Also clears the InfoInput component on the same GameObject, so that component must be
        // present.
        GetComponent<InfoInput>().ClearInput();
    }

    public override void Init()
    {
        mBack.onClick.AddListener(mBack_Click);
        mGetCode.onClick.AddListener(mNext_Click);
        GameServerMgr.GetInstance().RegisterNotifier(801, this);
    }

    void mNext_Click()
    {
        if (string.IsNullOrEmpty(mPhone.text))
        {
            MessageTip.Instance.Show("请输入电话号码", null);
            return;
        }
        // Only the length is checked, so any 11-character text passes.
        if (mPhone.text.Length != 11)
        {
            MessageTip.Instance.Show("请输入正确的电话号码", null);
            return;
        }
        // -1 means no cooldown is running. Otherwise a send within 60 seconds of the last stamp is
        // refused.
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
        // Stamped right after sending; reply handlers reset it to -1 on failure.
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
    }
    void Res_isExistPhone(DotaMsgData.Register_Res getRes)
    {
        // On success the phone is stored, or the cooldown is cleared, only after the message is
        // dismissed. On failure the cooldown is cleared at once.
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
        }
    }
}
