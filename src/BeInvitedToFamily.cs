/*
 * Shows a received family invitation, split into its message and its password part, and sends the
 * user's accept or refuse answer with the typed password to the game server. The panel listens for
 * reply 0x331 between Init and OnDestroy. The reply's detail is shown as a tip, and the tip's
 * callback acts on the return code.
 */
using CytaTia.Data;
using UnityEngine;
using UnityEngine.UI;
using DotaMsgData;
using System;

public class BeInvitedToFamily : UIBase, INotifier
{
    [SerializeField] private InputField passJion;
    [SerializeField] private Button accept;
    [SerializeField] private Button refuse;

    [SerializeField] private Button back;
    [SerializeField] private Text showMsg;
    [SerializeField] private Text showPass;


    //添加监听
    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(0x331, this);
    }
    //移除监听
    public override void OnDestroy()
    {
        // Returns early when GameServerMgr.GetInstance() is null, so no unregistration is
        // attempted then.
        if (GameServerMgr.GetInstance() == null) return;
        GameServerMgr.GetInstance().UnregisterNotifier(0x331, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
        passJion.text = "";
    }

    public override void OnShow()
    {
        base.OnShow();
        // Everything before the first "邀请密码" goes to showMsg and the rest, marker included, to
        // showPass; the message must contain the marker, or IndexOf gives -1 and Substring throws.
        string message = ValueSet.getMsg.messages[ValueSet.MsgClicked].message;
        showMsg.text = message.Substring(0,message.IndexOf("邀请密码"));
        showPass.text = message.Substring(message.IndexOf("邀请密码"));
    }

    public override string UIName()
    {
        return "UI/BeInvitedToFamily";
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == 0x331)//消息回复
        {
            Res_MsgInviteFamilySure(param1 as DefaultMsg);
        }
    }
    #region 
    private void Res_MsgInviteFamilySure(DefaultMsg getMsg)
    {
        Singleton<MessageTip>.Instance.Show(getMsg.detail, () =>
        {
            // Runs from the tip's callback: ret 1 sets reLogin and opens the main scene, ret 2
            // goes back to the message list, and any other code leaves the panel open.
            if (getMsg.ret == 1)
            {
                ValueSet.reLogin = true;
                Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());

            }

            if (getMsg.ret == 2)
            {
                back_Click();
            }
        });
    }
    #endregion

    void Start()
    {
        back.onClick.AddListener(back_Click);
        accept.onClick.AddListener(() =>
        {
            ApplyInvite(true);
        });
        refuse.onClick.AddListener(() =>
        {
            ApplyInvite(false);
        });
    }

    //请求加入家庭
    private void ApplyInvite(bool isAccept)
    {
        // A password is needed for refusing as well as for accepting.
        if (string.IsNullOrEmpty(passJion.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入加入密码");
            return;
        }

        SureInviteFamily request = new SureInviteFamily()
        {
            userid = ValueSet.TempUserId, 
            passJion=passJion.text,
            isAccept = isAccept,
            idMessage = ValueSet.getMsg.messages[ValueSet.MsgClicked].messageID
        };

        byte[] getSend = Serialization.Serialize(request);
        // Sent under command 0x269; the answer arrives through OnReceiveData as 0x331.
        GameServerMgr.GetInstance().StartCorSend(getSend, 0x269);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(back_Click);
    }
    private void back_Click()
    {
        Singleton<UIManager>.Instance.ShowUIPanel("UI/MessageShow");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
}
