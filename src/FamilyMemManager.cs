/*
 * Lists the family's members as head icons and lets the user remove one, or leave the family,
 * through a shared confirm dialog. Init wires each slot's button once. OnShow fills the slots from
 * ValueSet.getFamilyInfo and renames each slot to its member's id, which the button handlers read
 * at click time. The click handlers set a pending choice in mchoice and personID, and SureClick
 * consumes it by sending command 620. Command 820 results are routed through OnReceiveData to
 * Res_QuitFamily.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;
using DotaMsgData;
public class FamilyMemManager : UIBase,INotifier
{
    /// <summary>
    /// guaid and child both remove another member by personID, while self uses the id from
    /// ValueSet.getLoginUserInfo().
    /// </summary>
    enum quitKind
    {
        guaid,child,self
    }
    #region UiDefine
    [SerializeField]
    Transform[] mems;//成员
    [SerializeField]
    Transform[] childs;//小主人

    [SerializeField]
    Button mBack;
    [SerializeField]
    Transform sureObj;
    [SerializeField]
    Button OKBtn;
    [SerializeField]
    Button CanselBtn;
    [SerializeField]
    Button quitFamily;//退出家族
    [SerializeField]
    Text showTxt;
    #endregion
    /// <summary>
    /// Defaults to self. Every opening of the dialog overwrites it, and Res_QuitFamily reads it
    /// again to choose where to go next.
    /// </summary>
    quitKind mchoice= quitKind.self;
    string personID = "";
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyGurdiar");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
    public override void Init()
    {
        foreach (var getTrans in mems)
        {
           
            // The lambda captures the slot transform and reads its name only when clicked, so it
            // passes the member id that OnShow wrote into the name.
            getTrans.GetComponentInChildren<Button>().onClick.AddListener(()=> { ClickedDeleteGuard(getTrans.name); });
        }
        foreach (var getTrans in childs)
        {
            getTrans.GetComponentInChildren<Button>().onClick.AddListener(() => { ClickedDeleteChild(getTrans.name); });
        }
        mBack.onClick.AddListener(BackSet);
        quitFamily.onClick.AddListener(quitFamilyClick);
        OKBtn.onClick.AddListener(SureClick);
        CanselBtn.onClick.AddListener(()=> { sureObj.gameObject.SetActive(false); });
        GameServerMgr.GetInstance().RegisterNotifier(820, this);
    }

    private void quitFamilyClick()
    {
        mchoice = quitKind.self;
        sureObj.gameObject.SetActive(true);
        showTxt.text = "是否退出家族？";
    }

    /// <summary>
    /// 删除家长(厉害的删除一般成员)
    /// </summary>
    /// <param name="getName"></param>
    private void ClickedDeleteGuard(string getName)
    {
        mchoice = quitKind.guaid;
        sureObj.gameObject.SetActive(true);
        showTxt.text = "是否删除该用户？";
        personID = getName;
    }

    /// <summary>
    /// 删除小孩
    /// </summary>
    /// <param name="getName"></param>
    private void ClickedDeleteChild(string getName)
    {
        mchoice = quitKind.child;
        sureObj.gameObject.SetActive(true);
        showTxt.text = "是否删除该用户？";
        personID = getName;
    }

    /// <summary>
    /// 退出家族操作或删除家族成员
    /// </summary>
    private void SureClick()
    {
        // guaid and child share a branch because both delete personID. For self the id comes from
        // the login info, so leaving needs no slot click. For example, clicking the slot renamed
        // "abc" sends DefaultMsg.detail "abc" with command 620.
        string memberId = "";
        switch (mchoice)
        {
            case quitKind.guaid:
            case quitKind.child:
                memberId = personID;
                break;
            case quitKind.self:
                memberId = ValueSet.getLoginUserInfo().IdGet;
                break;
        }
        var send = Serialization.Serialize(new DefaultMsg
        {
            detail = memberId
        });

        GameServerMgr.GetInstance().StartCorSend(send, 620);
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier(820, this);
        }
    }

    public override string UIName()
    {
        return "UI/FamilyMemManager";
    }

    public override void OnShow()
    {
        base.OnShow();
        int memsIndex = 0,childsIndex=0;
       
        // All slots are hidden first, so slots left over from a longer earlier list do not stay
        // visible.
        foreach (var getTrans in mems)
        {
            getTrans.gameObject.SetActive(false);
        }
        foreach (var getTrans in childs)
        {
            getTrans.gameObject.SetActive(false);
        }
        foreach (var getMem in ValueSet.getFamilyInfo.mems)
        {
            // The entry whose id equals ValueSet.TempUserId is left out. Charactor.大家长 members
            // fill mems from index 0 and every other role fills childs. Each array needs at least
            // as many slots as members of its kind, because the indexes grow without a bound
            // check; for example, three guardians use mems[0] to mems[2].
            if (getMem.IdGet == ValueSet.TempUserId) continue;
            if(getMem.Charactor==StaticValue.Charactor.大家长.ToString())
            {
                mems[memsIndex].gameObject.SetActive(true);
                mems[memsIndex].GetComponent<Image>().sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/卡通头像"+getMem.headGet) as Sprite;
                // Only the non-admin case changes the delete marker's visibility.
                if(!ValueSet.getLoginUserInfo().isAdmin)
                    mems[memsIndex].Find("delete").gameObject.SetActive(false);
                mems[memsIndex].name = getMem.IdGet;
                ++memsIndex;
            }else
            {
                childs[childsIndex].gameObject.SetActive(true);
                childs[childsIndex].GetComponent<Image>().sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/小主人/卡通头像" + getMem.headGet) as Sprite;
                if (!ValueSet.getLoginUserInfo().isAdmin)
                    childs[childsIndex].Find("delete").gameObject.SetActive(false);
                childs[childsIndex].name = getMem.IdGet;
                ++childsIndex;
            }
          
        }
    }
    void Start()
    {

    }


    void Update()
    {
        UpdateSet(BackSet);
    }

    void Res_QuitFamily(DefaultMsg getMsg)
    {
        Singleton<MessageTip>.Instance.Show("操作成功", () =>
        {
            // ret 1 for self, and ret 2 in every case, set ValueSet.reLogin and go to
            // UI/MainScene. ret 1 after removing another member closes the dialog and returns to
            // UI/InfoFamilyGurdiar. Any other ret only shows the tip, and all follow-up runs from
            // the tip's callback.
            if(getMsg.ret==1)
            {
                if (mchoice == quitKind.self)
                {
                    Singleton<UIManager>.Instance.HideUIPanel(UIName());
                    ValueSet.reLogin = true;
                    Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
                }
                else
                {
                    sureObj.gameObject.SetActive(false);
                    Singleton<UIManager>.Instance.HideUIPanel(UIName());
                    Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyGurdiar");
                }
            }else if(getMsg.ret==2)
            {
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
                ValueSet.reLogin = true;
                Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
            }
        },-1);
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if(cmdId==820)
        {
            Res_QuitFamily(param1 as DefaultMsg);
        }
    }
}
