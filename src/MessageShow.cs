/*
 * Lists the user's messages: OnShow sends a Req_FamilyInfo for ValueSet.TempUserId as command 616,
 * and the 816 reply rebuilds one row per message under putBack. The reply is kept in
 * ValueSet.getMsg. Clicking a system row stores its index in ValueSet.MsgClicked and opens
 * BeInvitedToFamily.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class MessageShow : UIBase, INotifier
{
    [SerializeField]
    private Button back;
    [Header("消息显示")]
    [SerializeField]
    private Image putBack;
    [SerializeField]
    private GameObject msgInvite;
    [SerializeField]
    private GameObject msgWeek;

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(816u, this);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(816u, this);
    }

    public override string UIName()
    {
        return "UI/MessageShow";
    }

    public override void OnShow()
    {
        base.OnShow();
        byte[] send = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_FamilyInfo
        {
            userid = ValueSet.TempUserId,
        });
        GameServerMgr.GetInstance().StartCorSend(send, 616u);
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 816u:
                {
                    Res_MessageInfo(param1 as DotaMsgData.Res_Messages);
                }
                break;
        }
    }

    private void Res_MessageInfo(DotaMsgData.Res_Messages getMsg)
    {
        // GetComponentsInChildren includes putBack's own Transform, so that one is skipped; every
        // other descendant is destroyed, which clears the rows from the previous reply.
        Transform[] TrAll = putBack.GetComponentsInChildren<Transform>();
        for (int i = 0; i < TrAll.Length; i++)
        {
            if (TrAll[i] != putBack.transform)
            {
                Destroy(TrAll[i].gameObject);
            }
        }

        // A single message with an empty type stands for no messages: the list stays empty and
        // ValueSet.getMsg is not replaced.
        if (getMsg.messages.Count==1&&string.IsNullOrEmpty(getMsg.messages[0].messageType))
        {
            return;
        }

        ValueSet.getMsg = getMsg;
        for (int i = 0; i < getMsg.messages.Count; i++)
        {
            GameObject mTheMsg = null;
            // System messages use the msgInvite template, and every other type uses msgWeek.
            if (getMsg.messages[i].messageType== StaticValue.messageType.系统.ToString())
            {
                mTheMsg = Instantiate(msgInvite,putBack.transform);
            }
            else
            {
                mTheMsg = Instantiate(msgWeek, putBack.transform);
            }

            mTheMsg.SetActive(true);
            RectTransform rtf = mTheMsg.transform as RectTransform;
            Vector2 anch = rtf.anchoredPosition;
            // Rows are 106 units apart starting at -50, so i=0 sits at -50 and i=2 at -262.
            anch.y = -50 - 106 * i;
            // The row index is stored as the object name, and MessageClick parses it back to index
            // getMsg.messages.
            mTheMsg.name = i.ToString();
            rtf.anchoredPosition = anch;
            mTheMsg.GetComponentInChildren<Button>().onClick.AddListener(() => {
                MessageClick(mTheMsg.name);
            });
        }
    }

    private void MessageClick(string getName)
    {
        ValueSet.MsgClicked = int.Parse(getName);
        // Only system messages open another panel; clicks on other types just record the index.
        if (ValueSet.getMsg.messages[ValueSet.MsgClicked].messageType== StaticValue.messageType.系统.ToString())
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/BeInvitedToFamily");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
    }

    // Use this for initialization
    void Start()
    {
        back.onClick.AddListener(back_Click);
    }

    private void back_Click()
    {
        // Back goes to UIFamilyInterface when the cached login has no family, and to
        // UIInfoFamilyGurdiar otherwise.
        if (!ValueSet.Temp_Login.HaveFamily)
        {
            Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIFamilyInterface);
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
            return;
        }
        Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIInfoFamilyGurdiar);
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(back_Click);
    }
}
