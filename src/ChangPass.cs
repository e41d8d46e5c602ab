/*
 * Handles the password change panel. Init wires the back, forget and confirm buttons and registers
 * for server reply 828. The confirm handler checks the three fields, then serializes a change
 * request with the logged-in role id and sends it as command 628. Replies come back through
 * OnReceiveData, which shows the server's message and triggers a relogin on success. OnDestroy
 * removes the 828 registration.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangPass : UIBase, INotifier
{
    [SerializeField]
    private Button forget;
    [SerializeField]
    private Button Sure;
    [SerializeField]
    private Button backBtn;
    [SerializeField]
    private InputField passOld;
    [SerializeField]
    private InputField passNew;
    [SerializeField]
    private InputField passAgain;

    public override void Init()
    {
        backBtn.onClick.AddListener(Back);
        forget.onClick.AddListener(() =>
        {
            // Only the choice callback swaps panels: this panel is hidden and the LoginFoget panel
            // is shown.
            Singleton<MessageTip>.Instance.ShowChoice("是否重置密码？", () =>
            {
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
                Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginFoget");
            });
        });
        Sure.onClick.AddListener(sure_Click);
        GameServerMgr.GetInstance().RegisterNotifier(828, this);
    }

    void sure_Click()
    {
        // All three fields must be filled before the match check, so an empty old password is
        // reported as missing and never sent.
        if (string.IsNullOrEmpty(passOld.text) || string.IsNullOrEmpty(passNew.text) || string.IsNullOrEmpty(passAgain.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入密码");
            return;
        }
        if (passNew.text != passAgain.text)
        {
            Singleton<MessageTip>.Instance.Show("两次密码不一致");
            return;
        }
        byte[] buffer = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_ChangPass
        {
            roleID = ValueSet.Temp_Login.IdGet,
            oldPass = passOld.text,
            NewPass = passNew.text
        });
        GameServerMgr.GetInstance().StartCorSend(buffer, 628);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null)
            GameServerMgr.GetInstance().UnregisterNotifier(828, this);
    }

    public override string UIName()
    {
        return "UI/ChangPass";
    }
    public override void ClearInput()
    {
        base.ClearInput();
        passOld.text = "";
        passNew.text = "";
        passAgain.text = "";
    }
    void Res_ChangePass(DotaMsgData.DefaultMsg get)
    {
        Singleton<MessageTip>.Instance.Show(get.detail, () =>
        {
            // The relogin runs only after the message is dismissed and only when ret is 1; any
            // other ret just shows the detail text.
            if (get.ret == 1)
            {
                ValueSet.Relogin(false);
            }
        });
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // A canvas alpha of 0 is taken as hidden, so a reply that arrives while the panel is
        // invisible is dropped without a message.
        if (canvasGroup.alpha == 0)
        {
            return;
        }
        switch (cmdId)
        {
            case 828:
                {
                    Res_ChangePass(param1 as DotaMsgData.DefaultMsg);
                    break;
                }
        }
    }
    void Start()
    {

    }

    void Update()
    {
        UpdateSet();
    }
}
