/*
 * Renames the family. sendChange checks the typed name for emptiness and length, then sends a
 * request with the current family id as command 619. The 819 reply shows the server message and,
 * on success, returns to the family guardian info panel. Init adds two listeners to the confirm
 * button, SureSend and then sendChange, and they run in that order on each click. The back button
 * and Update both use BackSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeFamilyName : UIBase, INotifier
{
    [SerializeField]
    Button back;
    [SerializeField]
    Button sure;
    [SerializeField]
    InputField familyName;
    protected override void BackSet()
    {
        Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyGurdiar");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {
        back.onClick.AddListener(BackSet);
        sure.onClick.AddListener(SureSend);
        GameServerMgr.GetInstance().RegisterNotifier(819, this);
        sure.onClick.AddListener(sendChange);
    }

    void sendChange()
    {
        if (string.IsNullOrEmpty(familyName.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入昵称");
            return;
        }
        else if(!ValueSet.JudgeString(familyName.text, 12))
        {
            Singleton<MessageTip>.Instance.Show("家族昵称超过长度限制\r\n(中文昵称字数限制6个，\r\n非中文字符限制12个)");
            return;
        }
        byte[] buffer = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_ChangeFamilyName {familyid = ValueSet.getFamilyInfo.familyid, nameget = familyName.text});
        GameServerMgr.GetInstance().StartCorSend(buffer, 619);
    }
    void SureSend()
    {
        
    }

    public override void OnDestroy()
    {
        if(GameServerMgr.GetInstance() != null)
            GameServerMgr.GetInstance().UnregisterNotifier(819, this);
    }

    public override string UIName()
    {
        return "UI/ChangeFamilyName";
    }

    void Start()
    {
    }

    void Update()
    {
        // Passing BackSet gives UpdateSet the same back action as the back button.
        UpdateSet(BackSet);
    }

    void Res_ChangFamilyName(DotaMsgData.DefaultMsg getret)
    {
        Singleton<MessageTip>.Instance.Show(getret.detail, () =>
        {
            // The panel switch happens only after the message is closed and only when ret is 1;
            // otherwise the user stays here to retry.
            if (getret.ret == 1)
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyGurdiar");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            }
        });
    }

    public void OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId) {
            case 819:
                {
                    Res_ChangFamilyName(param1 as DotaMsgData.DefaultMsg);
                    break;
                }
        }
    }
}
