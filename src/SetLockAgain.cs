/*
 * Screen for changing an existing lock password. The old entry is checked locally against
 * Temp_Login.LockPass before anything is sent. The new password goes out in a Req_ChangeFamilyName
 * under command 624, and the 824 reply updates both stored copies and closes the panel on ret 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Message;
using DotaMsgData;
using CytaTia.Data;

public class SetLockAgain : UIBase,INotifier
{
    [SerializeField] private Button back, sure;
    [SerializeField] private InputField passOld, passNew, passAgain;

    public override void Init()
    {
        back.onClick.AddListener(Back);
        sure.onClick.AddListener(sure_Click);
        GameServerMgr.GetInstance().RegisterNotifier(824u, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
        
    }

    private void sure_Click()
    {
        // The checks run in this order and stop at the first failure. For example, old 1234 with
        // new 1234 entered twice passes the first three checks and is only rejected by the fourth.
        if (passOld.text != ValueSet.Temp_Login.LockPass)
        {
            Singleton<MessageTip>.Instance.Show("原密码错误");
            return;
        }
        if (passAgain.text != passNew.text)
        {
            Singleton<MessageTip>.Instance.Show("两次输入密码不一致");
            return;
        }
        if (passNew.text.Length != 4)
        {
            Singleton<MessageTip>.Instance.Show("请输入四位密码");
            return;
        }
        if (passOld.text == passNew.text)
        {
            Singleton<MessageTip>.Instance.Show("新密码不能和原密码一样");
            return;
        }
        Req_ChangeFamilyName mData = new Req_ChangeFamilyName();
        mData.familyid = ValueSet.Temp_Login.IdGet;
        mData.nameget = passNew.text;
        byte[] protobyte = Serialization.Serialize(mData);
        GameServerMgr.GetInstance().StartCorSend(protobyte, 624u);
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
        return "UI/SetLockAgain";
    }
    void Res_SetLock(DefaultMsg msg)
    {
        Singleton<MessageTip>.Instance.Show(msg.detail, () =>
         {
             if (msg.ret == 1)
             {
                 // passNew is read when the callback runs, after the server has confirmed.
                 ValueSet.Temp_Login.LockPass = passNew.text;
                 if (ValueSet.getLoginUserInfo() != null)
                 {
                     ValueSet.getLoginUserInfo().LockPass = passNew.text;
                 }
                 Back();
             }
         });
    }


    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies are ignored while the panel is hidden, because SetLock listens for the same 824
        // command.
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
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet();
    }
}
