/*
 * Entry choice between guest mode and the guardian account. Guest clears Temp_Login and opens the
 * logged-in main panel directly. Login returns to MainScene when nobody is logged in; otherwise it
 * sends a 607 request with the guardian id and device id after a slider or lock password check.
 * The 807 reply works as in the child chooser: ret 1 stores TempUserId and opens LoginedMain, ret
 * -2 offers a 608 resend of the guardian id, and any other code shows the detail.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChooseUserGuest : UIBase, INotifier
{
    [SerializeField]
    private Button Guest;//游客登陆
    [SerializeField]
    private Button login;//直接登录
    [SerializeField]
    private Button BackBtn;
    [SerializeField]
    Text GuiardName;
    public override void Init()
    {
        Guest.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
            // A null Temp_Login marks guest mode, and later checks on it pick the label and the
            // login route.
            ValueSet.Temp_Login = null;
            Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        });
        login.onClick.AddListener(LoginClick);
        GameServerMgr.GetInstance().RegisterNotifier(807, this);
    }
    void LoginClick()
    {
        // With no logged-in account there is no id to send, so the user is sent to MainScene
        // instead.
        if (ValueSet.Temp_Login == null)
        {
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
            Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
            return;
        }
        if (String.IsNullOrEmpty(ValueSet.Temp_Login.LockPass))
        {
            // The slider appears at the back button's anchored position; its second callback only
            // hides the slider and sends nothing.
            Singleton<MessageTip>.Instance.ShowSlider(((BackBtn.transform as RectTransform).anchoredPosition), () =>
            {
                byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = ValueSet.Temp_Login.IdGet,
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(sendData, 607);
            }, () =>
            {
                Singleton<MessageTip>.Instance.HideSlider();
            });
        }
        else
        {
            Singleton<MessageTip>.Instance.ShowInputLockPass(() =>
            {
                byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = ValueSet.Temp_Login.IdGet,
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(sendData, 607);
            });

        }

    }

    public override void OnShow()
    {
        base.OnShow();
        // In guest mode the label falls back to the parent entry text; otherwise it shows the
        // guardian's name.
        if (ValueSet.Temp_Login == null)
        {
            GuiardName.text = "家长入口";
        }
        else
        {
            GuiardName.text = ValueSet.Temp_Login.PlayerName;
        }
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
            return;
        GameServerMgr.GetInstance().UnregisterNotifier(836, this);
        GameServerMgr.GetInstance().UnregisterNotifier(807, this);
    }

    public override string UIName()
    {
        return "UI/ChooseUserGuest";
    }

    void Start()
    {

    }

    void Update()
    {

    }
    void Res_CharactorSet(DotaMsgData.DefaultMsg get)
    {
        // Dropped when this panel is not shown, since ChooseUser also listens for 807.
        if (!isShowed())
            return;
        if (get.ret == 1)
        {
            ValueSet.TempUserId = get.detail;
            Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
        else if (get.ret == -2)
        {
            // For ret -2 nothing is sent until the user confirms the dialog, and the resend uses
            // command 608.
            Singleton<MessageTip>.Instance.ShowChoice(get.detail, () =>
            {
                // Only the guardian is asked for here (LoginClick).
                byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = ValueSet.Temp_Login.IdGet,
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(sendData, 608);
            });
        }
        else
        {
            Singleton<MessageTip>.Instance.Show(get.detail);
        }
    }

    public void OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 807:
                {
                    Res_CharactorSet(param1 as DotaMsgData.DefaultMsg);
                    break;
                }
        }
    }
}
