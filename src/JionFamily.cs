/*
 * Lets the user join a family with a join code. Accept sends Ask_SureInjoin with
 * ValueSet.TempUserId, the typed code and an accept flag. When the resSureInjionFamily1 reply has
 * ret 1 and its tip is dismissed, ValueSet.reLogin is set and the main scene replaces this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;
public class JionFamily : UIBase,INotifier
{
    [SerializeField]
    InputField passJion, familyID;
    [SerializeField]
    Button accept;
    [SerializeField]
    Button back;
    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resSureInjionFamily1, this);
    }
    public override void OnDestroy()
    {
        // Skips unregistering when GameServerMgr no longer exists at destroy time.
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resSureInjionFamily1, this);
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
            case (uint)DotaMsgDefine.GameMessageDefine.resSureInjionFamily1:
                Res_MsgInviteFamilySure(param1 as DotaMsgData.DefaultMsg);
                break;

        }
    }
    void Res_MsgInviteFamilySure(DotaMsgData.DefaultMsg getMsg)
    {
        MessageTip.Instance.Show(getMsg.detail, () =>
        {
            if (getMsg.ret == 1)
            {
                // ValueSet.reLogin is set before MainScene is shown and this panel is hidden.
                ValueSet.reLogin = true;
                UIManager.Instance.ShowUIPanel("UI/MainScene");
                UIManager.Instance.HideUIPanel(UIName());
            }
        });
    }
    void Start()
    {
        back.onClick.AddListener(back_Click);
        // Accept always calls ApplyInvite with true.
        accept.onClick.AddListener(() =>
        {
            ApplyInvite(true);
        });
    }
    void ApplyInvite(bool isAccept)
    {
        // An empty join code is refused locally with a tip, and nothing is sent.
        if (string.IsNullOrEmpty(passJion.text))
        {
            MessageTip.Instance.Show("请输入加入密码");
            return;
        }
        DotaMsgData.SureInviteFamily get = new DotaMsgData.SureInviteFamily();
        get.userid = ValueSet.TempUserId;
        get.passJion = passJion.text;
        get.isAccept = isAccept;
        var byteSend = Serialization.Serialize(get);
        GameServerMgr.GetInstance().StartCorSend(byteSend, (uint)DotaMsgDefine.GameMessageDefine.Ask_SureInjoin);
    }
    void Update()
    {
        UpdateSet(back_Click);

    }

    void back_Click()
    {

        UIManager.Instance.ShowUIPanel("UI/FamilyInterface");
        UIManager.Instance.HideUIPanel(UIName());
    }
}
