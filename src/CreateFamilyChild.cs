/*
 * Collects a sex, a birth date in three fields and a name, then registers them with the server as
 * a family child. `Create_Family` checks the input and serializes a `RegisterFamily` that also
 * carries the area, badge, phone number and wx id held in `ValueSet`, sent as
 * `Req_RegisterFamilyChild`. The badge button switches to a badge panel and records that in
 * `ValueSet.UINow`, so `ClearInput` keeps the typed values for the return trip. The reply arrives
 * through the notifier; its text is always shown, and on success a fresh login request is built
 * from values saved in `PlayerPrefs`.
 */
using DotaMsgData;
using MessageDefine;
using System;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class CreateFamilyChild : UIBase, INotifier
{
    [SerializeField] InputField year;
    [SerializeField] InputField month;
    [SerializeField] InputField day;
    [SerializeField] InputField familyname;
    [SerializeField] Button mSure;
    [SerializeField] Button Boy;
    [SerializeField] Button Girl;
    [SerializeField] Button mZhuHui;
    [SerializeField] Button mBack;
    [SerializeField] Image BoyChecked;
    [SerializeField] Image GirlChecked;

    /// <summary>
    /// Holds the `Sex` enum name as text; it stays empty until a sex button is clicked, and
    /// `ClearInput` empties it again, which blocks submission.
    /// </summary>
    string getSex;
    public override void Init()
    {
        mZhuHui.onClick.AddListener(() => {
            // Set before switching so that `ClearInput` on this panel sees the badge panel as the
            // destination and leaves the form intact.
            ValueSet.UINow = "UI/Famliy_HuiZhang";
            UIManager.Instance.ShowUIPanel("UI/Famliy_HuiZhang");

            UIManager.Instance.HideUIPanel(UIName());
        });
        Boy.onClick.AddListener(Boy_Click);
        Girl.onClick.AddListener(Girl_Click);
        mSure.onClick.AddListener(Create_Family);
        GameServerMgr.GetInstance().RegisterNotifier((uint)SCEvt.Res_RegisterFamilyChild, this);
        mBack.onClick.AddListener(BackSet);

    }
    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.HideUIPanel(UIName());
        UIManager.Instance.ShowUIPanel("UI/FamilyInterface");
    }
    private void Create_Family()
    {
        // Checks run in order: any empty field first, then name length through `JudgeString` with
        // limit 12, then the three date parts.
        if (string.IsNullOrEmpty(getSex) || string.IsNullOrEmpty(year.text) || string.IsNullOrEmpty(month.text) || string.IsNullOrEmpty(day.text) || string.IsNullOrEmpty(familyname.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入参数");
            return;
        }
        else if (!ValueSet.JudgeString(familyname.text, 12))
        {
            Singleton<MessageTip>.Instance.Show("家族昵称超过长度限制\r\n(中文昵称字数限制6个，\r\n非中文字符限制12个)");
            return;
        }
        int year1;
        // Keeping the year between 1 and the current year also keeps `DaysInMonth` below within
        // its valid year range.
        if (!int.TryParse(year.text, out year1) || year1 > DateTime.Now.Year || year1 <= 0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
            return;
        }
        int month1;
        if (!int.TryParse(month.text, out month1) || month1 > 12 || month1 <= 0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
            return;
        }
        int day1;
        // The day bound depends on the parsed year and month; for example, 29 is rejected for
        // 2023-2 (28 days) but accepted for 2024-2.
        if (!int.TryParse(day.text, out day1) || day1 > DateTime.DaysInMonth(year1, month1) || day1 <= 0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
            return;
        }
        // Built from the raw field texts rather than the parsed numbers, so input 2015, 03, 7
        // gives "2015-03-7".
        string birth = year.text + "-" + month.text + "-" + day.text;
        RegisterFamily r = new RegisterFamily();
        r.FamilyName = familyname.text;
        r.Sex = getSex;
        r.Birth = birth;
        r.Area = ValueSet.AreaTemp;
        r.HuiZhang = ValueSet.Family_徽章;
        r.PhoneNum = ValueSet.Temp_Login.PhoneNum;
        r.wxID = ValueSet.Temp_Login.wxId;

        r.Sex = getSex;

        byte[] re = Serialization.Serialize(r);
        GameServerMgr.GetInstance().StartCorSend(re, (uint)CSEvt.Req_RegisterFamilyChild);
    }
    private void Boy_Click()
    {
        BoyChecked.gameObject.SetActive(true);
        GirlChecked.gameObject.SetActive(false);
        getSex = StaticValue.Sex.男.ToString();
    }
    private void Girl_Click()
    {
        BoyChecked.gameObject.SetActive(false);
        GirlChecked.gameObject.SetActive(true);
        getSex = StaticValue.Sex.女.ToString();
    }
    public override void OnShow()
    {
        // The badge image path ends with `Family_徽章`, so the button shows whatever badge was
        // picked on the badge panel.
        base.OnShow(); mZhuHui.image.sprite = ResourcesManager.Instance.GetAsset("家族徽章/家族徽标B0" + ValueSet.Family_徽章) as Sprite;
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier((uint)SCEvt.Res_RegisterFamilyChild, this);
    }
    public override string UIName()
    {
        return "UI/CreateFamilyChild";
    }
    void Start()
    {
    }

    void Update()
    {
        // Passes `BackSet` to `UpdateSet` on every frame.
        UpdateSet(BackSet);
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == (uint)SCEvt.Res_RegisterFamilyChild)
        {
            Res_RegisterFamilyChild(param1 as DefaultMsg);
        }
    }

    public override void ClearInput()
    {
        base.ClearInput();
        // A form left for the badge panel keeps its values; any other exit resets the fields, both
        // check marks and `getSex`.
        if (ValueSet.UINow != "UI/Famliy_HuiZhang")
        {
            year.text = "";
            month.text = "";
            day.text = "";
            familyname.text = "";
            BoyChecked.gameObject.SetActive(false);
            GirlChecked.gameObject.SetActive(false);
            getSex = "";
        }
    }
    private void Res_RegisterFamilyChild(DefaultMsg reMsg)
    {
        // `detail` is shown for every result; only for ret 1, once the message's callback runs, is
        // a login request sent with the phone, password and wx id stored in `PlayerPrefs`.
        Singleton<MessageTip>.Instance.Show(reMsg.detail, () => {
            if (reMsg.ret == 1)
            {
                DotaMsgData.Login_Req u = new DotaMsgData.Login_Req();
                u.PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum");
                u.Pass = PlayerPrefs.GetString("prefeb_pass");
                u.wxID = PlayerPrefs.GetString("prefeb_wxid");
                u.DeviceId = SystemInfo.deviceUniqueIdentifier;
                byte[] login = Serialization.Serialize(u);
                GameServerMgr.GetInstance().StartCorSend(login, (uint)CSEvt.Req_Login);
            }
        });
    }
}
