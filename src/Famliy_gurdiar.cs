/*
 * Registration form reached by Charactor.大家长 users. It collects sex, birth date, child name and
 * family name, validates them, and sends a RegisterFamily message. The message also carries the
 * badge and child head chosen on the UI/Famliy_HuiZhang and UI/Head_Child panels; those choices
 * come back through ValueSet and are shown in OnShow. A command 806 result with ret 1 sends a
 * fresh Login_Req built from the saved credentials. A command 803 result stores the login info and
 * picks the next panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;
using DotaMsgData;
public class Famliy_gurdiar : UIBase,INotifier
{

    #region UIDernine
    [SerializeField]
    Button mZhuHui;//徽章点击
    [SerializeField]
    Button mSure;//确定
    [SerializeField]
    Button Boy, Girl;//族长性别
    [SerializeField]
    Image BoyChecked, GirlChecked;
    [SerializeField]
    InputField mYear, mMonth, mDay;//年月日
    [SerializeField]
    InputField ChildName, FamilyName;
    [SerializeField]
    Button mBack;//返回
    [SerializeField]
    Button ChildHead;//小主人头像
    #endregion

    /// <summary>
    /// Holds the selected StaticValue.Sex name. It stays empty until Boy or Girl is clicked, and an
    /// empty value blocks submission.
    /// </summary>
    string getSex = "";
    /// <summary>
    /// Also clears getSex and both check marks, so a reopened form needs a new sex choice.
    /// </summary>
    public override void ClearInput()
    {
        base.ClearInput();
        ChildName.text = ""; FamilyName.text = "";
        mYear.text = ""; mMonth.text = "";
        mDay.text = ""; 
        BoyChecked.gameObject.SetActive(false);
        GirlChecked.gameObject.SetActive(false);
        getSex = "";
    }

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(806, this);
        GameServerMgr.GetInstance().RegisterNotifier(803, this);
        // Controls are located by path under BackGround/Panel, replacing any inspector values.
        // mBack and ChildHead are not looked up and must come from the inspector.
        Transform panel = transform.Find("BackGround").Find("Panel");
        mZhuHui = Methods.GetButton(panel, "ZhuHui");//徽章点击
        mSure = Methods.GetButton(panel, "Sure");//确定
        Boy = Methods.GetButton(panel.Find("Sex"), "Boy");
        BoyChecked = Methods.GetImage(Boy.transform, "BoyChecked");//族长性别
        Girl = Methods.GetButton(panel.Find("Sex"), "Girl");
        GirlChecked = Methods.GetImage(Girl.transform, "GirlChecked");//族长性别

        Boy.onClick.AddListener(Boy_Click);
        Girl.onClick.AddListener(Girl_Click);
        mZhuHui.onClick.AddListener(() => {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/Famliy_HuiZhang");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });

        #region 小主人头像
        ChildHead.onClick.AddListener(() => {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/Head_Child");
        
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        #endregion
        #region InPutField
        mYear = Methods.GetInputField(panel.Find("Year"), "Input");//年月日
        mMonth = Methods.GetInputField(panel.Find("Month"), "Input");
        mDay = Methods.GetInputField(panel.Find("Day"), "Input");
        ChildName = Methods.GetInputField(panel.Find("ChildName"), "Input");
        FamilyName = Methods.GetInputField(panel.Find("FamilyName"), "Input");
        #endregion

        mSure.onClick.AddListener(mSure_Click);
        mBack.onClick.AddListener(BackSet);
    }

    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
    }

    #region 确定按钮
    void mSure_Click()
    {
        
        // Checks run in order and stop at the first failure with a tip. Empty fields come first,
        // then ValueSet.JudgeString with limit 12 for the family name and 10 for the child name,
        // then the date parts.
        if (string.IsNullOrEmpty(getSex) || string.IsNullOrEmpty(mYear.text) ||
            string.IsNullOrEmpty(mMonth.text) ||
            string.IsNullOrEmpty(mDay.text) ||
            string.IsNullOrEmpty(ChildName.text) ||
            string.IsNullOrEmpty(FamilyName.text))
        {

            Singleton<MessageTip>.Instance.Show("请输入参数");
            return;
        }
        if(!ValueSet.JudgeString(FamilyName.text,12))
        {
            Singleton<MessageTip>.Instance.Show("家族昵称超过长度限制\r\n" +
            "(中文昵称字数限制6个，\r\n"  +
            "非中文字符限制12个)");
           
            return;
        }
        if (!ValueSet.JudgeString(ChildName.text, 10))
        {
            Singleton<MessageTip>.Instance.Show("昵称超过长度限制\r\n" +
            "(中文昵称字数限制5个，\r\n"  +
            "非中文字符限制10个)");
            return;
        }
        int parsed;
        // The year must be from 1 to the current year and the month from 1 to 12. Together these
        // guarantee that the int.Parse calls in the day check succeed and give DaysInMonth valid
        // arguments.
        if(!int.TryParse(mYear.text, out parsed) || parsed>DateTime.Now.Year || parsed<=0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
           
            return;
        }
        if (!int.TryParse(mMonth.text, out parsed) || parsed > 12||parsed<=0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
          
            return;
        }
        // The day is bounded by the real month length. For example, year 2019 with month 2 gives
        // 28 days, so day 29 is rejected, while year 2020 accepts it.
        if (!int.TryParse(mDay.text, out parsed) || parsed > DateTime.DaysInMonth(int.Parse(mYear.text), int.Parse(mMonth.text))||parsed<=0)
        {
         
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");

            return;
        }
        // Built from the raw text, so digits are kept as typed: "2020", "03" and "7" give
        // 2020-03-7.
        string birth = mYear.text + "-" + mMonth.text + "-" + mDay.text;
        var send = Serialization.Serialize(new RegisterFamily
        {
            ChildName = ChildName.text,
            FamilyName = FamilyName.text,
            Sex = getSex,
            Birth = birth,
            Area = ValueSet.AreaTemp,
            HuiZhang = ValueSet.Family_徽章,
            PhoneNum=ValueSet.Temp_Login.PhoneNum,
            wxID=ValueSet.Temp_Login.wxId,
            childHead=ValueSet.Head_Child
        });
        GameServerMgr.GetInstance().StartCorSend(send, 606);
    }
    #endregion

    #region 登录进来时更新数据(重要数据无)
    public override void OnShow()
    {
        base.OnShow();
        // The stored badge and child-head values are appended to resource paths, so they must
        // match asset names. This refreshes both buttons with the choices made on the picker
        // panels.
        mZhuHui.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("家族徽章/家族徽标B0" + ValueSet.Family_徽章) as Sprite;
        ChildHead.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Head_Child) as Sprite;
    }
    #endregion

    #region 性别选择
    void Boy_Click()
    {
        BoyChecked.gameObject.SetActive(true);
        GirlChecked.gameObject.SetActive(false);
        getSex = StaticValue.Sex.男.ToString();
        }
    void Girl_Click()
    {
        BoyChecked.gameObject.SetActive(false);
        GirlChecked.gameObject.SetActive(true);
        getSex = StaticValue.Sex.女.ToString();
        
    }
    #endregion

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null) return;
        GameServerMgr.GetInstance().UnregisterNotifier(806, this);
        GameServerMgr.GetInstance().UnregisterNotifier(803, this);
    }

    public override string UIName()
    {
        return "UI/Famliy_gurdiar";
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 806:
                Res_RegisterFamilyGuid(param1 as DotaMsgData.DefaultMsg);
                break;
            case 803:
                Res_LoginReq(param1 as DotaMsgData.Res_Login);
                break;
        }
    }

    void Res_LoginReq(DotaMsgData.Res_Login getLogin)
    {
        // Only ret 1 is handled, and the received info replaces ValueSet.Temp_Login. Without a
        // family, or as Charactor.小主人, the user goes to UI/LoginedMain. A family with exactly one
        // child goes to UI/ChooseUser, and any other child count leaves the panel as it is.
        if (getLogin.ret == 1)
        {
            ValueSet.Temp_Login = getLogin.playerLoginInfoGet;
            if(!ValueSet.Temp_Login.HaveFamily)
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            }else
            {
                if(ValueSet.Temp_Login.Charactor==StaticValue.Charactor.小主人.ToString())
                {
                    Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
                    Singleton<UIManager>.Instance.HideUIPanel(UIName());
                    return;
                }

                if (ValueSet.Temp_Login.childs.Count == 1)
                {
                    Singleton<UIManager>.Instance.ShowUIPanel("UI/ChooseUser");
                    Singleton<UIManager>.Instance.HideUIPanel(UIName());
                }
            }
        }
    }

    void Res_RegisterFamilyGuid(DefaultMsg getRes)
    {
        // The detail text is shown for every result. Only ret 1, from the tip's callback, sends
        // command 603 with the phone number, password and wx id saved in PlayerPrefs plus the
        // device id.
        Singleton<MessageTip>.Instance.Show(getRes.detail,
                   () =>
                   {
                       if (getRes.ret == 1)
                       {
                           var send = Serialization.Serialize(new DotaMsgData.Login_Req()
                           {
                               PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum"),
                               Pass = PlayerPrefs.GetString("prefeb_pass"),
                               wxID = PlayerPrefs.GetString("prefeb_wxid"),
                               DeviceId = SystemInfo.deviceUniqueIdentifier
                           });
                           GameServerMgr.GetInstance().StartCorSend(send, 603);
                       }
                   }, -1);
    }


    void Start()
    {

    }
    void Update()
    {
        UpdateSet(BackSet);
    }
}
