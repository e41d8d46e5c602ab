/*
 * Family panel for the logged-in account: it requests the family, draws the badge, name and ID,
 * and starts the FamilyList ranking and the memsGet head row. All three loaders wait on the shared
 * ValueSet.getFamilyInfo. Family replies and badge-change replies come in through INotifier and
 * are handled only while this panel is shown, and a no-family reply switches to the family
 * interface panel. Clicked heads reach mClickedHead by name through SendMessageUpwards, which
 * fills and opens the HeadShowGuAndSelf popup.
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

public class InfoFamilyGurdiar :UIBase,INotifier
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

    [SerializeField]
    Button chageFamilyName;

    [SerializeField]
    HeadShowGuAndSelf mHeadShowGuAndSelf;

    /// <summary>
    /// HeadShowGuAndSelf sends this method name upwards when it closes, so OnShow here runs again.
    /// </summary>
    public const string mOnShow = "OnShow";

    /// <summary>
    /// memsGet sends this method name upwards with the clicked head's ID; it must match
    /// mClickedHead.
    /// </summary>
    public const string ClickedHead = "mClickedHead";

    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.ShowUIPanel("UI/LoginedMain");
        UIManager.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(MessageAndIDConst.Res_FamilyInfo, this);
        GameServerMgr.GetInstance().RegisterNotifier(MessageAndIDConst.Res_ChangeHeadFamily, this);
        back.onClick.AddListener(BackSet);
        chageFamilyName.onClick.AddListener(chageFamilyName_Click);
        reduce.onClick.AddListener(() =>
        {
            UIManager.Instance.ShowUIPanel("UI/FamilyMemManager");
            UIManager.Instance.HideUIPanel(UIName());
        });

        this.mHeadShowGuAndSelf.changeHead.onClick.AddListener(req_ChangeHead);

        // FamilyHead needs a Button component on the same GameObject.
        FamilyHead.GetComponent<Button>().onClick.AddListener(ChangFamilyHead);
    }

    void ChangFamilyHead()
    {
        bool canChange = false;
        // The badge may be changed only by an admin login account that is viewing itself; every
        // other case gets the admin-only tip.
        if (ValueSet.Temp_Login.isAdmin && ValueSet.Temp_Login.IdGet == ValueSet.TempUserId)
        {
            canChange = true;
        }
        if (canChange)
        {
            // The current badge is known only once the family reply has arrived.
            if (ValueSet.getFamilyInfo == null)
                return;
            ValueSet.mheadKind = ValueSet.headKind.family;
            // The current badge number is passed to the badge panel through ValueSet before
            // switching to that panel.
            ValueSet.Head_Self = ValueSet.getFamilyInfo.familyhead;
            UIManager.Instance.ShowUIPanel("UI/Head_SelfFamilyInfo");
            UIManager.Instance.HideUIPanel(UIName());
            return;
        }
        MessageTip.Instance.Show("只有管理员可以修改族徽", null, -1);
    }

    void req_ChangeHead()
    {

    }

    void chageFamilyName_Click()
    {
        // This check uses only the admin flag, not whether the selected user is the login account.
        if (!ValueSet.getLoginUserInfo().isAdmin)
        {
            MessageTip.Instance.Show("只有管理员可以修改家族昵称", null, -1);
            return;
        }
        UIManager.Instance.ShowUIPanel("UI/ChangeFamilyName");
        UIManager.Instance.HideUIPanel(UIName());
    }

    IEnumerator getFamilyInfo()
    {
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
        StartCoroutine(getFamilyInfo());
        // The request is sent first, then the shared family data is cleared, so loadInfos,
        // FamilyList and memsGet all wait for a fresh reply.
        ValueSet.getFamilyInfo = null;
        StartCoroutine(loadInfos());
        GetComponentInChildren<FamilyList>().Onshow();
        GetComponentInChildren<memsGet>().Onshow();
        // The add and remove buttons are shown only when the selected user is the login account.
        if (ValueSet.TempUserId != ValueSet.Temp_Login.IdGet)
        {
            reduce.gameObject.SetActive(false);
            plus.gameObject.SetActive(false);
        }
        else
        {
            reduce.gameObject.SetActive(true);
            plus.gameObject.SetActive(true);
        }


    }
    /// <summary>
    /// Only peer members open the popup, and their change buttons are hidden. The fields are set
    /// before SetActive, so the popup's OnEnable reads the new ID.
    /// </summary>
    void mClickedHead(string getID)
    {
        PlayerLoginInfoGet playerLogin = ValueSet.getUserInfo(getID);
        if (playerLogin != null)
        {
            if (playerLogin.Charactor == StaticValue.Charactor.peer.ToString())
            {
                mHeadShowGuAndSelf.name.text = playerLogin.PlayerName;
                mHeadShowGuAndSelf.id.text = playerLogin.IdGet;
                mHeadShowGuAndSelf.yhz.text = playerLogin.ZHDorYYX.ToString();
                mHeadShowGuAndSelf.gameObject.SetActive(true);
                mHeadShowGuAndSelf.changeName.transform.parent.gameObject.SetActive(false);
                mHeadShowGuAndSelf.changeHead.transform.parent.gameObject.SetActive(false);
            }
        }

    }

    void mClickedSlefHead()
    {
        // Opens the same popup for the login account, this time with the change-name and
        // change-head rows shown.
        PlayerLoginInfoGet playerLogin = ValueSet.getLoginUserInfo();
        if (playerLogin != null)
        {
            mHeadShowGuAndSelf.name.text = playerLogin.PlayerName;
            mHeadShowGuAndSelf.id.text = playerLogin.IdGet;
            mHeadShowGuAndSelf.yhz.text = playerLogin.ZHDorYYX.ToString();
            mHeadShowGuAndSelf.gameObject.SetActive(true);
            mHeadShowGuAndSelf.changeName.transform.parent.gameObject.SetActive(true);
            mHeadShowGuAndSelf.changeHead.transform.parent.gameObject.SetActive(true);
        }

    }

    IEnumerator loadInfos()
    {
        // There is no reply flag here: a no-family reply leaves the data null, and Res_FamilyInfo
        // switches panels instead.
        while (ValueSet.getFamilyInfo == null)
            yield return new WaitForSeconds(0.3f);
        if (ValueSet.getFamilyInfo != null)
        {
            //家族演示
            FamilyHead.sprite = ResourcesManager.Instance.GetAsset("家族徽章/家族徽标B0" + ValueSet.getFamilyInfo.familyhead) as Sprite;
            FamilyName.text = ValueSet.getFamilyInfo.familyname;
            FamilyID.text = ValueSet.getFamilyInfo.familyid;
        }
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(MessageAndIDConst.Res_FamilyInfo, this);
        GameServerMgr.GetInstance().UnregisterNotifier(MessageAndIDConst.Res_ChangeHeadFamily, this);
    }

    public override string UIName()
    {
        return "UI/InfoFamilyGurdiar";
    }

    private void Start()
    {
        plus.onClick.AddListener(plus_Click);
        messageBtn.onClick.AddListener(messageBtn_Click);
    }

    private void messageBtn_Click()
    {
        UIManager.Instance.ShowUIPanel("UI/MessageShow");
        UIManager.Instance.HideUIPanel(UIName());
    }

    void plus_Click()
    {
        UIManager.Instance.ShowUIPanel("UI/AddFamilyChose");
        UIManager.Instance.HideUIPanel(UIName());
    }


    void Update()
    {
        UpdateSet(BackSet);
    }

    void Res_ChangeHeadFamily(DefaultMsg getMsg)
    {
        MessageTip.Instance.Show(getMsg.detail, () =>
        {
            if (getMsg.ret == 1)
            {
                // After a successful badge change, OnShow runs again to fetch and redraw the
                // family.
                OnShow();
            }
        }, -1);
    }

    void Res_FamilyInfo(Res_FamilyInfo getInfo)
    {
        if (getInfo.familyid != "-1")
        {
            // Only a real family is stored; synTmepChildToFamilyChild then runs with it already in
            // place.
            ValueSet.getFamilyInfo = getInfo;
            ValueSet.synTmepChildToFamilyChild();
        }
        else
        {
            // An ID of "-1" means there is no family. The shared data is cleared, the login is
            // marked as having no family, and this panel is replaced by the family interface.
            ValueSet.getFamilyInfo = null;
            ValueSet.Temp_Login.HaveFamily = false;

            UIManager.Instance.ShowUIPanel("UI/FamilyInterface");
            UIManager.Instance.HideUIPanel(UIName());
        }
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies are ignored while this panel is hidden, so a hidden panel never switches panels.
        if (!isShow())
        {
            return;
        }
        switch (cmdId)
        {
            case MessageAndIDConst.Res_FamilyInfo:
                Res_FamilyInfo(param1 as Res_FamilyInfo);
                break;
            case MessageAndIDConst.Res_ChangeHeadFamily:
                Res_ChangeHeadFamily(param1 as DefaultMsg);
                break;
        }
    }
}
