/*
 * Joins a family with a join password. The accept button sends a SureInviteFamily for
 * ValueSet.TempUserId as command 617, and the 817 reply shows the server's detail text. On ret 1
 * it sets ValueSet.reLogin and reopens MainScene, whose OnShow then logs in again at once.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class NewLand : UIBase,INotifier
{
    [SerializeField]
    private InputField passJion;
    [SerializeField]
    private InputField familyID;
    [SerializeField]
    private Button accept;
    [SerializeField]
    private Button back;

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(817u, this);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(817u, this);
    }

    public override void OnShow()
    {
        base.OnShow();

    }

    public override string UIName()
    {
        return "UI/JionFamily";
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 817u:
                {
                    Res_MsgInviteFamilySure(param1 as DotaMsgData.DefaultMsg);
                }
                break;
        }
    }

    private void Res_MsgInviteFamilySure(DotaMsgData.DefaultMsg getMsg)
    {
        Singleton<MessageTip>.Instance.Show(getMsg.detail, () =>
        {
            // Any other ret only shows the text and leaves this panel open.
            if (getMsg.ret == 1)
            {
                ValueSet.reLogin = true;
                Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIMainScene);
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            }
        });
    }

    // Use this for initialization
    void Start()
    {
        // The buttons are wired in Start, while the 817 subscription is made in Init.
        back.onClick.AddListener(back_Click);
        accept.onClick.AddListener(() => {
            ApplyInvite(true);
        });
    }

    private void ApplyInvite(bool isAccept)
    {
        // An empty password shows a tip and sends nothing. isAccept is always true from this
        // panel, since the accept button is its only caller.
        if (string.IsNullOrEmpty(passJion.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入加入密码");
            return;
        }

        byte[] send = YouKe.Data.Serialization.Serialize(new DotaMsgData.SureInviteFamily()
        {
            userid = ValueSet.TempUserId,
            passJion = passJion.text,
            isAccept = isAccept,
        });
        GameServerMgr.GetInstance().StartCorSend(send, 617u);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Back returns to UIFamilyInterface without sending anything.
    /// </summary>
    private void back_Click()
    {
        Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIFamilyInterface);
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
}
