/*
 * Shows the logged-in account's name, ID, head image and a numeric value from ValueSet.Temp_Login,
 * and lets the user rename the account or open a head-picking panel. Init wires the buttons and
 * subscribes this panel to the rename and head-change replies from GameServerMgr, and OnDestroy
 * removes both subscriptions. A rename goes out as a Req_ChangeFamilyName request, and its reply,
 * routed through OnReceiveData, updates Temp_Login and redraws the panel. A new head is read from
 * ValueSet.Head_Self, which Res_ChangeHead copies into the login records once the server confirms.
 */
using DotaMsgData;
using UnityEngine;
using UnityEngine.UI;
public class InfoGurdiar : UIBase, INotifier
{
    [SerializeField] Button back;
    [SerializeField] Button changeName;
    [SerializeField] Button changHead;
    [SerializeField] Text NameGet;
    [SerializeField] Text IdGet;
    [SerializeField] Text GXValue;
    [SerializeField] Image headGet;
    /// <summary>
    /// Goes back to the GurdiarSetting panel and hides this one; Update also hands this method to
    /// UpdateSet every frame.
    /// </summary>
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/GurdiarSetting");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
    public override void Init()
    {
        back.onClick.AddListener(BackSet);
        changeName.onClick.AddListener(changName_Clicked);
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_ChangeFamilyName, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_ChangeHead, this);
        // Before the head panel opens, stores this ID and the guaid head kind in ValueSet for it
        // to read. Head_Self is seeded from the cached user info for this ID, or from Temp_Login
        // when getUserInfo returns null.
        changHead.onClick.AddListener(() =>
        {
            ValueSet.changHeadIDtemp = IdGet.text;
            ValueSet.mheadKind = ValueSet.headKind.guaid;
            if (ValueSet.getUserInfo(IdGet.text) != null) {
                ValueSet.Head_Self = ValueSet.getUserInfo(IdGet.text).headGet;
            }
            else
            {
                ValueSet.Head_Self = ValueSet.Temp_Login.headGet;
            }
            Singleton<UIManager>.Instance.ShowUIPanel("UI/Head_SelfFamilyInfo");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null) {
            GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_ChangeFamilyName, this);
            GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_ChangeHead, this);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        NameGet.text = ValueSet.Temp_Login.PlayerName;
        IdGet.text = ValueSet.Temp_Login.IdGet;
        // The sprite is looked up by a fixed folder prefix plus the head number, so headGet must
        // match an asset name or the cast leaves the image with a null sprite.
        headGet.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/卡通头像" + ValueSet.Temp_Login.headGet) as Sprite;
        GXValue.text = ValueSet.Temp_Login.ZHDorYYX.ToString();
    }

    void changName_Clicked()
    {
        // The callback runs when the change-name dialog is confirmed. The new name is read from
        // ValueSet.TempChangName, not from any field of this panel.
        Singleton<MessageTip>.Instance.ShowChangeName(() =>
        {
            if (ValueSet.TempChangName == "") {
                Singleton<MessageTip>.Instance.Show("请输入昵称");
                return;
            }
            // JudgeString with a limit of 10 is the same length check the registration panels
            // apply to a new nickname.
            if (!ValueSet.JudgeString(ValueSet.TempChangName, 10))
            {
                Singleton<MessageTip>.Instance.Show("昵称超过长度限制\r\n(中文昵称字数限制5个，\r\n非中文字符限制10个)");
                return;
            }
            Req_ChangeFamilyName request = new Req_ChangeFamilyName();
            request.familyid = IdGet.text;
            request.nameget = ValueSet.TempChangName;
            byte[] send = YouKe.Data.Serialization.Serialize(request);
            GameServerMgr.GetInstance().StartCorSend(send, (uint)Enum_NetCmdData.Req_ChangeFamilyName);
        });
    }

    public override string UIName()
    {
        return "UI/InfoGurdiar";
    }
    /// <summary>
    /// Reply to a head change. The stored values change only inside the tip's callback, so they
    /// wait until the user closes the message. On failure only the detail text is shown.
    /// </summary>
    void Res_ChangeHead(DefaultMsg getMsg)
       {
            Singleton<MessageTip>.Instance.Show(getMsg.detail, () =>
            {
                if (getMsg.ret == (int)Enum_ResType.Ret_Success)
                {
                    ValueSet.getLoginUserInfo().headGet = ValueSet.Head_Self;
                    ValueSet.Temp_Login.headGet = ValueSet.Head_Self;
                     headGet.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/卡通头像" + ValueSet.Head_Self) as Sprite ;
                }
            });
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies are dropped while the panel is hidden (canvas alpha 0), so a reply that arrives
        // after the user has left changes neither the stored name nor the head.
        if (canvasGroup.alpha == 0) return;
        switch (cmdId)
        {
            case (uint)Enum_NetCmdData.Res_ChangeFamilyName:
                Res_ChangeName(param1 as DefaultMsg);
                break;
            case (uint)Enum_NetCmdData.Res_ChangeHead:
                Res_ChangeHead(param1 as DefaultMsg);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// On success copies TempChangName into Temp_Login and, when it exists, into the cached login
    /// user info. It then calls OnShow so the name and the other fields are drawn again from
    /// Temp_Login.
    /// </summary>
    void Res_ChangeName(DefaultMsg get)
    {
        Singleton<MessageTip>.Instance.Show(get.detail, () =>
        {
            if (get.ret == (int)Enum_ResType.Ret_Success)
            {
                ValueSet.Temp_Login.PlayerName = ValueSet.TempChangName;
                if (ValueSet.getLoginUserInfo() != null) {
                    ValueSet.getLoginUserInfo().PlayerName = ValueSet.TempChangName;
                }
                OnShow();
            }
        });
    }

    void Start()
    {

    }

    void Update()
    {
        UpdateSet(BackSet);
    }
}
