/*
 * Lets a family member invite someone, either by typing their ID or by sharing a join code to
 * WeChat through ShareSDK. Typing an ID sends AskFindid; a successful resFindid reply fills and
 * opens the ShowInviteChoice dialog. That dialog's OK button calls SendInvite by name, which sends
 * askInviteJiTingFamily. The share button sends Ask_wxInvite, and a successful resWinInviteMSg
 * reply carries the code that WXShareInvite puts into the share text. Notifier registrations made
 * in Init are removed in OnDestroy.
 */
using System.Collections;
using UnityEngine.UI;
using YouKe.Data;
using UnityEngine;
using UnityEngine.Events;
public class InviteFamilymem : UIBase,INotifier
{
    [Header("邀请输入ID部分")]
    [SerializeField]
    GameObject inputID;
    [SerializeField]
    InputField IDget;
    [SerializeField]
    private Button findBtn;
    [SerializeField]
    Button wxShare;
    [SerializeField]
    Button back;
    [SerializeField]
    cn.sharesdk.unity3d.ShareSDK ssdk;
    [SerializeField]
    ShowInviteChoice mShowInviteChoice;
    /// <summary>
    /// Holds the Time.time of the last accepted share tap, or -1 when there is none or the last
    /// request failed; it enforces a 10 second limit.
    /// </summary>
    float timeSend = -1;
    /// <summary>
    /// ShowInviteChoice sends this name to its parent, so it must equal the SendInvite method name.
    /// </summary>
    public const string mSendInvite = "SendInvite";
    // Use this for initialization
    public override void Init()
    {
        // Replaces the serialized ssdk with the ShareSDK component on the ResourcesManager object;
        // Start attaches the result handler to whatever this leaves in ssdk.
        ssdk = ResourcesManager.Instance.GetComponent<cn.sharesdk.unity3d.ShareSDK>();
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resFindid, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resSureInjionFamily, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resWinInviteMSg, this);

    }

  
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resFindid, this);
        GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resSureInjionFamily, this);
        GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resWinInviteMSg, this);
    }
    public override void ClearInput()
    {
        base.ClearInput();
        IDget.text = "";
    }
    public override string UIName()
    {
        return "UI/InviteFamilymem";
    }

    void WXShareInvite(string getCode)
    {
        cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();
        var textAdd = "";
        // The share text combines the login's name, the family ID and the join code from the
        // server reply.
        textAdd = textAdd + ValueSet.Temp_Login.PlayerName + "邀请您加入家族" + ValueSet.getFamilyInfo.familyid + "\r\n";
        textAdd = textAdd + "加入密码：" + getCode;
        content.SetText(textAdd);
        content.SetImageUrl("http://203.0.113.10:8088/head.png");
        content.SetTitle("乐知星球邀请");
        content.SetUrl("http://www.invite-site.example/");
        content.SetShareType(4);
        ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.WeChat, content);
    }
    /// <summary>
    /// Share results are only logged; the UI shows nothing on success, failure or cancel.
    /// </summary>
    void OnShareResultHandler(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, Hashtable result)
    {
        if (state == cn.sharesdk.unity3d.ResponseState.Success)
        {
            
            Log.Debug("share successfully - share result :");
            Log.Debug(MiniJSON.jsonEncode(result));
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
        {
            Log.Debug("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);

        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
        {
            Log.Debug("cancel !");
        }
    }
    // Use this for initialization
    void Start()
    {
        ssdk.shareHandler = OnShareResultHandler;
        wxShare.onClick.AddListener(wxShare_click);
        findBtn.onClick.AddListener(findBtn_Click);
        back.onClick.AddListener(back_Click);
    }
    public override void OnShow()
    {
        base.OnShow();
        // Every time the panel opens, the share button's parent container is hidden if
        // IsInstallApp reports false and shown otherwise.
        if(!ValueSet.IsInstallApp())
        {
            wxShare.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            wxShare.transform.parent.gameObject.SetActive(true);
        }
    }
    private void wxShare_click()
    {
        // The first tap sets timeSend, and later taps within 10 s of it are refused. For example,
        // with timeSend 100, a tap at 105 gets the wait tip, while a tap at 112 resets timeSend to
        // 112 and sends. A failed reply sets timeSend back to -1 in Res_WxInvite.
        if (timeSend == -1)
            timeSend = Time.time;
        else if (Time.time - timeSend < 10)
        {
            MessageTip.Instance.Show("请稍等，10s内只能分享一次");
            return;
        }
        else
        {
            timeSend = Time.time;
        }
        DotaMsgData.FindUserID getFind = new DotaMsgData.FindUserID();
        // The request carries only the login's own ID; the reply's detail becomes the join code.
        getFind.userid = ValueSet.Temp_Login.IdGet;
        byte[] getSendData = YouKe.Data.Serialization.Serialize(getFind);
        GameServerMgr.GetInstance().StartCorSend(getSendData, (uint)DotaMsgDefine.GameMessageDefine.Ask_wxInvite); 
    }
    void back_Click()
    {
        UIManager.Instance.ShowUIPanel("UI/AddFamilyChose");
        UIManager.Instance.HideUIPanel(UIName());
    }
  
   
    private void findBtn_Click()
    {
        if(string.IsNullOrEmpty(IDget.text))
        { 
            MessageTip.Instance.Show("请输入邀请的ID");
            return;
        }
        DotaMsgData.FindUserID get = new DotaMsgData.FindUserID();
        get.userid = IDget.text;
        // Here familyid carries the current family's ID; in SendInvite the same field carries the
        // code from the resFindid reply.
        get.familyid = ValueSet.getFamilyInfo.familyid;
        var byteSend = Serialization.Serialize(get);
        GameServerMgr.GetInstance().StartCorSend(byteSend, (uint)DotaMsgDefine.GameMessageDefine.AskFindid);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(back_Click);
        
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case (uint)DotaMsgDefine.GameMessageDefine.resFindid:
                Res_SendInviteFamily(param1 as DotaMsgData.ResFindUserID);
                break;
            case (uint)DotaMsgDefine.GameMessageDefine.resSureInjionFamily:
                Res_InviteFamilySure(param1 as DotaMsgData.ResFindUserID);
                break;
            case (uint)DotaMsgDefine.GameMessageDefine.resWinInviteMSg:
                Res_WxInvite(param1 as DotaMsgData.DefaultMsg);
                break;
        }
    }

    void Res_WxInvite(DotaMsgData.DefaultMsg getMsg)
    {
        // On ret 1, detail is the join code to share. Otherwise the rate limit is cleared so the
        // user can retry at once, and detail is shown as an error.
        if (getMsg.ret == 1)
        {
            WXShareInvite(getMsg.detail);
        }
        else
        {
            timeSend = -1;
            MessageTip.Instance.Show(getMsg.detail);
        }
    }
    void Res_InviteFamilySure(DotaMsgData.ResFindUserID getMsg)
    {
        MessageTip.Instance.Show(getMsg.detail);
    }
    
    /// <summary>
    /// ShowInviteChoice calls this by name, passing the FamID it was given, which is the detail of
    /// the resFindid reply. IDget.text must still hold the ID typed before the search.
    /// </summary>
    void SendInvite(string psw)
    {
        DotaMsgData.FindUserID get = new DotaMsgData.FindUserID();
        get.userid = IDget.text;
        get.familyid = psw;
        get.usersend = ValueSet.TempUserId;
        var byteSend = Serialization.Serialize(get);
        GameServerMgr.GetInstance().StartCorSend(byteSend, (uint)DotaMsgDefine.GameMessageDefine.askInviteJiTingFamily);
    }
    void Res_SendInviteFamily(DotaMsgData.ResFindUserID getMsg)
    {
        // On ret 1, the dialog texts are filled with the found user name, the family name and the
        // code from detail, the code is stored as FamID, and the dialog opens. Any other result
        // only shows detail.
        if (getMsg.ret == 1)
        {
            
            
            var textAdd = "是否邀请";
            textAdd += getMsg.username;
            textAdd = textAdd + "加入" + ValueSet.getFamilyInfo.familyname + "的家族?\r\n";
            mShowInviteChoice.txt1.text = textAdd;
            textAdd = "家族邀请密码：" + getMsg.detail;
            mShowInviteChoice.txt2.text = textAdd;
            mShowInviteChoice.FamID = getMsg.detail;
            mShowInviteChoice.gameObject.SetActive(true);
            
        }
        else
        {
            MessageTip.Instance.Show(getMsg.detail);
        }
    }

}
