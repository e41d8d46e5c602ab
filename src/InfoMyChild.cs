/*
 * Shows one child's name, birth date, ID and head picture, and lets the user change the name,
 * birth date or head. OnShow chooses whose data to display from ValueSet.Temp_Login. When
 * ValueSet.isSmallMaster() is true it shows the login itself; otherwise it shows one of the
 * login's childs, and the choosechild picker makes the choice when there are two. The change
 * buttons send serialized requests through GameServerMgr. Replies come back through
 * INotifier.OnReceiveData; once the user closes the message tip, they patch the cached login data
 * and call OnShow again.
 */
using UnityEngine;
using YouKe.Data;
using UnityEngine.UI;
using System;
public class InfoMyChild : UIBase,INotifier
{
    /// <summary>
    /// IDshow is filled by getChildShow. Every change request and every reply handler reads its
    /// text back as the target ID, so the panel must have shown someone before any change is sent.
    /// </summary>
    [SerializeField]
    Text name, birth, IDshow;
    [SerializeField]
    private Button changName;
    [SerializeField]
    private Button changBirth;
    [SerializeField]
    private Image childHead;
    [SerializeField]
    choosechild mchoosechild;
    [SerializeField]
    Button back, changHead;
    /// <summary>
    /// choosechild uses this method name with SendMessageUpwards, so it must stay identical to the
    /// getChildShow method name.
    /// </summary>
    public const string mgetChildShow = "getChildShow";
    protected override void BackSet()
    {
        base.BackSet();
        // Returns to the settings panel matching the login's role: guardian settings when
        // Charactor equals MyFamily as a string, child settings for any other value.
        if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.MyFamily.ToString())
        {
            UIManager.Instance.ShowUIPanel("UI/GurdiarSetting");
            UIManager.Instance.HideUIPanel(UIName());
        }
        else
        {
            UIManager.Instance.ShowUIPanel("UI/ChildSetting");
            UIManager.Instance.HideUIPanel(UIName());
        }


    }
    // Use this for initialization
    public override void Init()
    {
        // Each RegisterNotifier here has a matching UnregisterNotifier in OnDestroy, so add or
        // remove them in pairs.
        back.onClick.AddListener(BackSet);
        changName.onClick.AddListener(changName_Clicked);
        changBirth.onClick.AddListener(changBirth_Clicked);
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resChangeName, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resChangeBirth, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resSetHead, this);
        changHead.onClick.AddListener(changHead_Click);
    }
    void changHead_Click()
    {
        // Records which ID and what kind of head the head picker is editing; Res_ChangeHead reads
        // changHeadIDtemp back to decide whom the reply updates.
        ValueSet.changHeadIDtemp = IDshow.text;
        ValueSet.mheadKind = ValueSet.headKind.child;
        // Starts the picker from the shown user's current head, or from the login's own head when
        // getUserInfo has no entry for that ID.
        if(ValueSet.getUserInfo(IDshow.text)!=null)
        ValueSet.Head_Self = ValueSet.getUserInfo(IDshow.text).headGet;
        else
            ValueSet.Head_Self = ValueSet.Temp_Login.headGet;
        UIManager.Instance.ShowUIPanel("UI/Head_SelfFamilyInfo");
        UIManager.Instance.HideUIPanel(UIName());
    }
    void changBirth_Clicked()
    {
        // The callback builds the request from ValueSet.TempBitYear, TempBitMonth and TempBitDay.
        // It reuses Req_ChangeFamilyName with the date in nameget, so only the changeBirth message
        // ID tells the server this is a birth change.
        MessageTip.Instance.ShowChangeBirth(() =>
        {
            DotaMsgData.Req_ChangeFamilyName get = new DotaMsgData.Req_ChangeFamilyName();
            get.familyid = IDshow.text;
            // The parts are joined as year-month-day with dashes, the same shape that getChildShow
            // splits and Res_ChangeBirth rebuilds.
            get.nameget = ValueSet.TempBitYear + "-";
            get.nameget += ValueSet.TempBitMonth + "-";
            get.nameget += ValueSet.TempBitDay;
            byte[] getSendData = Serialization.Serialize(get);
            GameServerMgr.GetInstance().StartCorSend(getSendData, (uint)DotaMsgDefine.GameMessageDefine.changeBirth);
        });
    }
    void changName_Clicked()
    {
        MessageTip.Instance.ShowChangeName(() =>
        {
            
            // ValueSet.TempChangName holds the entered name. Res_ChangeName later copies it into
            // the cache, so it must still hold the value sent when the reply arrives.
            if (ValueSet.TempChangName == "")
            {
                MessageTip.Instance.Show("请输入昵称");
                return;
            }
            // The length check uses JudgeString with a limit of 10. The tip text gives the limit
            // as 5 Chinese characters or 10 other characters.
            if (!ValueSet.JudgeString(ValueSet.TempChangName, 10))
            {
                MessageTip.Instance.Show("昵称超过长度限制\r\n(中文昵称字数限制5个，\r\n非中文字符限制10个)");
                return;
            }
           

            DotaMsgData.Req_ChangeFamilyName get = new DotaMsgData.Req_ChangeFamilyName();
            get.familyid = IDshow.text;
            get.nameget = ValueSet.TempChangName;

            byte[] getSendData = Serialization.Serialize(get);
            GameServerMgr.GetInstance().StartCorSend(getSendData, (uint)DotaMsgDefine.GameMessageDefine.changeName);
        }
        );
    }
    /// <summary>
    /// Called from OnShow, and by name from choosechild. For a login that is not a small master, it
    /// takes the last child whose IdGet equals IDget. Otherwise it copies the login's own fields
    /// into a new ChildInfoGet, so one display path serves both cases.
    /// </summary>
    public void getChildShow(string IDget)
    {
        DotaMsgData.ChildInfoGet showget = null ;
        if (!ValueSet.isSmallMaster())
        {
            foreach (var m in ValueSet.Temp_Login.childs)
            {
                if (m.IdGet == IDget)
                {
                    showget = m;
                }
            }
        }
        else
        {
            showget = new DotaMsgData.ChildInfoGet();
            showget.PlayerName = ValueSet.Temp_Login.PlayerName;
            showget.birthGet = ValueSet.Temp_Login.birthGet;
            showget.IdGet = ValueSet.Temp_Login.IdGet;
            showget.ZHDorYYX = ValueSet.Temp_Login.ZHDorYYX;
            showget.headGet = ValueSet.Temp_Login.headGet;
        }
        name.text = showget.PlayerName;
        // Cuts the stored "a-b-c" at each dash and inserts 年, 月 and 日. For example, "12-3-4"
        // becomes 12年3月4日. An empty or null birth clears the text instead.
        if (!string.IsNullOrEmpty(showget.birthGet))
        {
            var u = showget.birthGet;
            var getBirth = u.Substring(0, u.IndexOf("-")) + "年";
            u = u.Substring(u.IndexOf("-") + 1);
            getBirth = getBirth + u.Substring(0, u.IndexOf("-")) + "月";
            u = u.Substring(u.IndexOf("-") + 1);
            getBirth = getBirth + u + "日";
            birth.text = getBirth;
        }
        else
        {
            birth.text = "";
        }

        IDshow.text = showget.IdGet;
       
        // The head number is appended to the resource path to pick the sprite; the as cast gives
        // null if the asset is not a Sprite.
        childHead.sprite =  ((ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + showget.headGet)) as Sprite);
    }
    public override void OnShow()
    {

        base.OnShow();
        if (!ValueSet.isSmallMaster())
        {
            // With exactly two children the picker is shown and the screen waits for a choice.
            // With one child that child is shown; with none there is nobody to show.
            if (ValueSet.Temp_Login.childs.Count == 2)
            {
                mchoosechild.gameObject.SetActive(true);

            }
            else if (ValueSet.Temp_Login.childs.Count > 0)
            {
                getChildShow(ValueSet.Temp_Login.childs[0].IdGet);
            }
        }
        else
        {
            // A small-master login always shows its own data, whatever its childs list holds.
            getChildShow(ValueSet.Temp_Login.IdGet);
        }

    }
    public override void OnDestroy()
    {
        // GameServerMgr may already be gone when the panel is destroyed; removal is skipped in
        // that case.
        if (GameServerMgr.GetInstance() != null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resChangeName, this);
            GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resChangeBirth, this);
            GameServerMgr.GetInstance().UnregisterNotifier((uint)DotaMsgDefine.GameMessageDefine.resSetHead, this);
        }
       
    }
    public override string UIName()
    {
        return "UI/InfoMyChild";
    }
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        UpdateSet(BackSet);
        
    } 
    /// <summary>
    /// The cache changes only after the reply tip is dismissed, and only when ret is 1. The new
    /// name comes from ValueSet.TempChangName, not from the reply.
    /// </summary>
    void Res_ChangeName(DotaMsgData.DefaultMsg get)
    {
        MessageTip.Instance.Show(get.detail, () =>
         {
             if (get.ret == 1)
             {
                 if (!ValueSet.isSmallMaster())
                 {
                     // Renames every child whose ID matches the displayed one; for a small master
                     // the login's own name changes instead.
                     for (int m = 0; m < ValueSet.Temp_Login.childs.Count; m++)
                     {
                         if (ValueSet.Temp_Login.childs[m].IdGet == IDshow.text)
                         {
                             ValueSet.Temp_Login.childs[m].PlayerName = ValueSet.TempChangName;
                         }
                     }
                 }
                 else
                 {
                     ValueSet.Temp_Login.PlayerName = ValueSet.TempChangName;
                 }
                 // OnShow repeats the selection. With two children it reopens the picker rather
                 // than redrawing the edited child directly.
                 this.OnShow();
             }
         });
    }
    void Res_ChangeBirth(DotaMsgData.DefaultMsg getMsg)
    {
        MessageTip.Instance.Show(getMsg.detail, () =>
        {
            if (getMsg.ret == 1)
            {
                // Rebuilds the same year-month-day string that changBirth_Clicked sent, so
                // TempBitYear, TempBitMonth and TempBitDay must be unchanged since the request.
                var getBirth = ValueSet.TempBitYear + "-";
                getBirth = getBirth + ValueSet.TempBitMonth + "-";
                getBirth += ValueSet.TempBitDay;
                if (!ValueSet.isSmallMaster())
                {
                    
                    for (int m = 0; m < ValueSet.Temp_Login.childs.Count; m++)
                    {
                        if (ValueSet.Temp_Login.childs[m].IdGet == IDshow.text)
                        {
                            ValueSet.Temp_Login.childs[m].birthGet = getBirth;
                            
                        }
                    }
                }
                else
                {
                    ValueSet.Temp_Login.birthGet = getBirth;
                    
                }
                this.OnShow();
            }

        });
    }
    /// <summary>
    /// Uses changHeadIDtemp and Head_Self as left by changHead_Click and the picker. When
    /// getUserInfo knows the ID, that entry and each child with the same ID get the new head.
    /// Otherwise the login's records are updated and the sprite is swapped here.
    /// </summary>
    void Res_ChangeHead(DotaMsgData.DefaultMsg getMsg)
    {
        MessageTip.Instance.Show(getMsg.detail,()=>
        {
            if (getMsg.ret == 1)
            {
                var getUserInfo = ValueSet.getUserInfo(ValueSet.changHeadIDtemp);
                if (getUserInfo != null)
                {
                    getUserInfo.headGet = ValueSet.Head_Self;
                    foreach (var m in ValueSet.Temp_Login.childs)
                    {
                        if (m.IdGet == ValueSet.changHeadIDtemp)
                        {
                            m.headGet = ValueSet.Head_Self;
                        }
                    }
                }
                else
                {
                    ValueSet.getLoginUserInfo().headGet = ValueSet.Head_Self;
                    ValueSet.Temp_Login.headGet = ValueSet.Head_Self;
                    childHead.sprite = (ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Head_Self) as Sprite);
                }

                
                // Refreshes the picker's names and heads; ShowChild hides the picker when fewer
                // than two children exist.
                mchoosechild.ShowChild();
                this.OnShow();
               
            }
        });
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies are dropped while the panel is hidden (alpha 0), so a hidden panel neither shows
        // tips nor edits cached data.
        if (canvasGroup.alpha == 0)
        {
            return;
        }
        switch (cmdId)
        {
            case (uint)DotaMsgDefine.GameMessageDefine.resChangeName:

                Res_ChangeName(param1 as DotaMsgData.DefaultMsg);
                break;
            case (uint)DotaMsgDefine.GameMessageDefine.resSetHead:
                Res_ChangeHead(param1 as DotaMsgData.DefaultMsg);
                break;
            case (uint)DotaMsgDefine.GameMessageDefine.resChangeBirth:

                Res_ChangeBirth(param1 as DotaMsgData.DefaultMsg);
                break;
        }
    }

}
