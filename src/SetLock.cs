/*
 * Screen for setting a four-digit lock password. sure_Click checks that the input is four
 * characters long and sends a Req_ChangeFamilyName with the user id and the password in nameget
 * under command 624. The reply arrives through INotifier on command 824, registered in Init. On
 * ret 1, after the message is shown, the password is stored in Temp_Login and in the login user
 * info, and the screen returns to the settings panel for the user's role.
 */
using UnityEngine;
using UnityEngine.UI;
using Message;
using DotaMsgData;
using CytaTia.Data;

public class SetLock : UIBase,INotifier
{
    [SerializeField] private Button back,sure;
    [SerializeField] private InputField pass;

    public override void Init()
    {
        back.onClick.AddListener(back_Click);
        sure.onClick.AddListener(sure_Click);
        GameServerMgr.GetInstance().RegisterNotifier(824u, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
    }
    private void sure_Click()
    {
        // An empty field and a wrong length both get the same prompt and stop before anything is
        // sent.
        if (string.IsNullOrEmpty(pass.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入四位密码");
            return;
        }
        if(pass.text.Length!=4)
        {
            Singleton<MessageTip>.Instance.Show("请输入四位密码");
            return;
        }

        Req_ChangeFamilyName mData = new Req_ChangeFamilyName();
        mData.familyid = ValueSet.Temp_Login.IdGet;
        mData.nameget= pass.text;
        byte[] protobyte = Serialization.Serialize(mData);
        GameServerMgr.GetInstance().StartCorSend(protobyte, 624u);
    }
    void back_Click()
    {
        // Compares the stored role string with the Gurdiar enum name to choose between the
        // guardian and the child settings panels.
        if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.Gurdiar.ToString())
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/GurdiarSetting");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/ChildSetting");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
       
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(back_Click);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier(824u, this);
        }
    }

    public override string UIName()
    {
        return "UI/SetLock";
    }
    void Res_SetLock(DefaultMsg msg)
    {
        // The password is read from pass.text when the message callback runs, not when the request
        // was sent.
        Singleton<MessageTip>.Instance.Show(msg.detail,()=>{
            if (msg.ret == 1)
            {
                ValueSet.Temp_Login.LockPass = pass.text;
                if (ValueSet.getLoginUserInfo() != null)
                {
                    ValueSet.getLoginUserInfo().LockPass = pass.text;
                }
                back_Click();
            }
        });
    }
   

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // SetLockAgain also listens for 824, so skipping while this panel is hidden (alpha 0)
        // keeps it from acting on that panel's reply.
        if (canvasGroup.alpha == 0)
        {
            return;
        }
        if (cmdId == 824u)
        {
            var param = param1 as DefaultMsg;
            Res_SetLock(param);
        }

    }
}
