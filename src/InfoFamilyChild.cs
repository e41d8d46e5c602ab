/*
 * Family panel that requests the family of the logged-in account and draws the family badge, name,
 * ID and member heads. It also draws a personal section for the user selected by
 * ValueSet.TempUserId, together with that user's other children. OnShow sends the request, clears
 * the shared ValueSet.getFamilyInfo and starts loadInfos. loadInfos polls until the INotifier
 * callback either stores a reply or marks one as received. Buttons switch to other panels through
 * UIManager and hide this one.
 */
using DotaMsgData;
using DotaMsgDefine;
using Protocol;
using ProtoBufExt;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;
using CytaTia.Dota;

public class InfoFamilyChild :UIBase,INotifier
{
    [SerializeField]
    Button back;

    #region 家族信息

    [Header("[家族信息]")]
    [SerializeField]
    Image FamilyHead;
    [SerializeField]
    Text FamilyName;
    [SerializeField]
    Text FamilyID;
    [SerializeField]
    List<Image> familymems;
    [SerializeField]
    List<Image> childs;

    #endregion

    #region 个人信息

    [Header("[个人信息]")]
    [SerializeField]
    Image SelfHead;

    [SerializeField]
    Text selfName;

    [SerializeField]
    Text selfID;

    [SerializeField]
    Text wisdomBean;
    
    [SerializeField]
    Button detailInfo;

    #endregion

    #region 消息邮箱
    [Header("[消息邮箱]")]
    [SerializeField]
    Button messageBtn;
    #endregion

    #region 家族成员管理
    [Header("[家族成员管理]")]
    [SerializeField]
    Button plus;

    [SerializeField]
    Button reduce;

    #endregion

    /// <summary>
    /// The notifier sets this on any Res_FamilyInfo reply, including a no-family reply, so
    /// loadInfos stops waiting; OnShow clears it.
    /// </summary>
    bool familyReplied;

    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.ShowUIPanel("UI/LoginedMain");
        UIManager.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {
        // Init registers for family replies; the message button is wired separately in Start.
        GameServerMgr.GetInstance().RegisterNotifier(MessageAndIDConst.Res_FamilyInfo, this);
        back.onClick.AddListener(BackSet);
        plus.onClick.AddListener(plus_Click);
    }

    void plus_Click()
    {
        UIManager.Instance.ShowUIPanel("UI/InviteFamilymem");
        UIManager.Instance.HideUIPanel(UIName());
    }


    IEnumerator getFamilyInfo()
    {
        // The request needs the login ID, so the coroutine waits in 0.1 s steps until
        // Temp_Login.IdGet is filled.
        while (string.IsNullOrEmpty(ValueSet.Temp_Login.IdGet))
            yield return new WaitForSeconds(0.1f);
        Req_FamilyInfo newReq = new Req_FamilyInfo
        {
            userid = ValueSet.Temp_Login.IdGet
        };
        byte[] fData = Serialization.Serialize(newReq);
        GameServerMgr.GetInstance().StartCorSend(fData, MessageAndIDConst.Req_FamilyInfo);
    }


    public override void OnShow()
    {
        base.OnShow();
        familyReplied = false;
        StartCoroutine(getFamilyInfo());
        // The shared family data and familyReplied are both cleared, so loadInfos waits for the
        // reply to this request instead of drawing data left from an earlier showing.
        ValueSet.getFamilyInfo = null;
        StartCoroutine(loadInfos());

    }

    /// <summary>
    /// Polls every 0.3 s until a family reply arrives. A reply of "-1" is never stored, so then
    /// only the personal part below is drawn.
    /// </summary>
    IEnumerator loadInfos()
    {
        while (ValueSet.getFamilyInfo == null && !familyReplied)
            yield return new WaitForSeconds(0.3f);
        if (ValueSet.getFamilyInfo!=null)
        {
            //家族演示
            FamilyHead.sprite = ResourcesManager.Instance.GetAsset("家族徽章/家族徽标B0" + ValueSet.getFamilyInfo.familyhead) as Sprite;
            FamilyName.text = ValueSet.getFamilyInfo.familyname;
            FamilyID.text = ValueSet.getFamilyInfo.familyid;
            // Member slots are filled in member order, and each filled slot's GameObject is
            // renamed to that member's ID. Slots beyond the member count are hidden.
            for (int i = 0; i < familymems.Count; i++)
            {
                if (i < ValueSet.getFamilyInfo.mems.Count)
                {
                    familymems[i].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/卡通头像"+ValueSet.getFamilyInfo.mems[i].headGet) as Sprite;
                    familymems[i].name = ValueSet.getFamilyInfo.mems[i].IdGet;
                    familymems[i].gameObject.SetActive(true);
                }
                else
                {
                    familymems[i].gameObject.SetActive(false);
                }
            }
        }

        // Every child slot is hidden first; a slot is shown again below only when a child other
        // than the viewer is found for it.
        foreach (Image o in childs)
            o.gameObject.SetActive(false);
        
        if (ValueSet.Temp_Login!=null)
        {
            // When the selected user is the login account itself, the personal section shows that
            // account, and its children are laid out by index.
            if (ValueSet.TempUserId == ValueSet.Temp_Login.IdGet)
            {
                selfName.text = ValueSet.Temp_Login.PlayerName;
                selfID.text = ValueSet.Temp_Login.IdGet;
                wisdomBean.text = ValueSet.Temp_Login.ZHDorYYX.ToString();
                SelfHead.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.headGet) as Sprite;
                for (int i=0;i< childs.Count; i++)
                {
                    // Slot i shows child i only when that child's ID differs from both the login
                    // ID and the selected ID, so an excluded child leaves its slot hidden.
                    // Example: with children [A, B] and A excluded, slot 1 shows B and slot 0
                    // stays hidden.
                    if (i< ValueSet.Temp_Login.childs.Count && ValueSet.Temp_Login.childs[i].IdGet != ValueSet.Temp_Login.IdGet && ValueSet.Temp_Login.childs[i].IdGet != ValueSet.TempUserId)
                    {
                        childs[i].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像"+ValueSet.Temp_Login.childs[i].headGet) as Sprite;
                        childs[i].gameObject.SetActive(true);
                        childs[i].name = ValueSet.Temp_Login.childs[i].IdGet;
                    }
                }
            }
            else
            {
                // Otherwise the login account's head goes into the first member slot that is still
                // hidden, and the loop stops there.
                foreach (Image o in familymems)
                {
                    if (!o.gameObject.activeSelf)
                    {
                        o.gameObject.SetActive(true);
                        o.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/卡通头像"+ ValueSet.Temp_Login.headGet) as Sprite;
                        o.name = ValueSet.Temp_Login.IdGet;
                        break;
                    }
                }
                // The child whose ID matches the selected user fills the personal section, and
                // every other child is drawn into slot 0. Example: with children A (selected), B
                // and C, slot 0 ends up showing C.
                foreach (ChildInfoGet o in ValueSet.Temp_Login.childs)
                {
                    if (o.IdGet == ValueSet.TempUserId)
                    {
                        selfName.text = o.PlayerName;
                        selfID.text = o.IdGet;
                        wisdomBean.text = o.ZHDorYYX.ToString();
                        SelfHead.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + o.headGet) as Sprite;
                    }
                    else
                    {
                        childs[0].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + o.headGet) as Sprite;
                        childs[0].gameObject.SetActive(true);
                        childs[0].name = o.IdGet;
                    }
                }

            }

        }

    }

    public override void OnDestroy()
    {
        // Unregistering is skipped when the server manager instance is already gone.
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(MessageAndIDConst.Res_FamilyInfo, this);
    }

    public override string UIName()
    {
        return "UI/InfoFamilyChild";
    }

    private void Start()
    {
        messageBtn.onClick.AddListener(messageBtn_Click);
    }

    private void messageBtn_Click()
    {
        UIManager.Instance.ShowUIPanel("UI/MessageShow");
        UIManager.Instance.HideUIPanel(UIName());
    }

    void Update()
    {
        UpdateSet(BackSet);
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            // A family ID of "-1" means there is no family, and that reply is not stored here.
            case MessageAndIDConst.Res_FamilyInfo:
                // The flag is set before the ID check, so a no-family reply still releases
                // loadInfos.
                familyReplied = true;
                Res_FamilyInfo getInfo = param1 as Res_FamilyInfo;
                if (getInfo.familyid != "-1")
                {
                    ValueSet.getFamilyInfo = getInfo;
                }
                break;
        }
    }
}
