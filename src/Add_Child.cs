/*
 * Collects a child's name, sex, birth date and head picture, checks them, and sends them to the
 * game server as a DotaMsgData.AddChild message under id 625. It registers for notice 825 in Init
 * and unregisters in OnDestroy; OnReceiveData passes that notice to Res_AddChild. Res_AddChild
 * shows the returned text and, when ret is 1, moves to UI/InfoFamilyGurdiar. The head-picker round
 * trip relies on ValueSet.UINow and ValueSet.Head_Child: ClearInput keeps the typed fields while
 * UINow names the picker, and OnShow reloads the sprite from Head_Child.
 */
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;
using System;
using CytaTia.CrossGame.Proto;

public class Add_Child : UIBase, INotifier
{
    [SerializeField]
    InputField year, month, day, childName;
    [SerializeField]
    Button mSure, Boy, Girl, childHead, mBack;
    [SerializeField]
    Image BoyChecked, GirlChecked;
    /// <summary>
    /// Empty until a sex button is pressed and reset to empty by ClearInput, so AddChild refuses to
    /// send without a choice.
    /// </summary>
    string getSex;

    public override void Init()
    {

        childHead.onClick.AddListener(() =>
         {
             // UINow is set so that ClearInput keeps the entered values while the picker is open;
             // Head_Child is reset to "1" before the picker opens.
             ValueSet.UINow = "UI/Head_Child";
             ValueSet.Head_Child = "1";
             Singleton<UIManager>.Instance.ShowUIPanel("UI/Head_Child");
             Singleton<UIManager>.Instance.HideUIPanel(UIName());

         });


        Boy.onClick.AddListener(Boy_Click);

        Girl.onClick.AddListener(Girl_Click);

        mSure.onClick.AddListener(AddChild);



        GameServerMgr.GetInstance().RegisterNotifier(825u, this);

        mBack.onClick.AddListener(() =>
        {
            back_Click();
        });



    }

    private void back_Click()
    {
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel("UI/AddFamilyChose");
    }

    private void AddChild()
    {

        if (string.IsNullOrEmpty(getSex) || string.IsNullOrEmpty(year.text) || string.IsNullOrEmpty(month.text) || string.IsNullOrEmpty(day.text) || string.IsNullOrEmpty(childName.text))
        {
            Singleton<MessageTip>.Instance.Show("请输入参数");
            return;
        }
        if (!ValueSet.JudgeString(childName.text, 10))
        {
            Singleton<MessageTip>.Instance.Show("昵称超过长度限制\r\n(中文昵称字数限制5个，英文昵称字母限制10个)");
            return;
        }


        // Text that is not a number is refused like a wrong date; the year lies between 1 and now.
        int parsed;
        if (!int.TryParse(year.text, out parsed) || parsed > DateTime.Now.Year || parsed <= 0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
            return;
        }
        // The month is checked before the day so that the int.Parse calls in the day check only
        // see year and month text that already parsed. For example, year 2020 and month 2 allow 29
        // days, so a day of 30 is refused.
        if (!int.TryParse(month.text, out parsed) || parsed > 12 || parsed <= 0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
            return;
        }
        // The day must exist in that month, so a date like the 31st of February is refused.
        if (!int.TryParse(day.text, out parsed) || parsed > DateTime.DaysInMonth(int.Parse(year.text), int.Parse(month.text)) || parsed <= 0)
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的日期");
            return;
        }


        // Fields are joined exactly as typed, so "2020", "2" and "5" become "2020-2-5" with no
        // zero padding.
        string printBirth = year.text + "-" + month.text + "-" + day.text;

        // The family id comes from ValueSet.getFamilyInfo and the head from ValueSet.Head_Child,
        // so both must be set before Sure is pressed.
        byte[] send = Serialization.Serialize(new DotaMsgData.AddChild
        {
            FamilyID = ValueSet.getFamilyInfo.familyid,
            Sex = getSex,
            Birth = printBirth,
            childHead = ValueSet.Head_Child,
            ChildName = childName.text
        });

        // Sent under id 625, while this panel listens for id 825, which OnReceiveData handles.
        GameServerMgr.GetInstance().StartCorSend(send, 625u);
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
        base.OnShow();

        // A missing head choice falls back to "1" so the asset name below always gets a suffix.
        if (string.IsNullOrEmpty(ValueSet.Head_Child))
        {
            ValueSet.Head_Child = "1";
        }

        // The asset name is the fixed path plus Head_Child, so a Head_Child of "3" loads the asset
        // whose name ends in 3.
        childHead.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Head_Child) as Sprite;
    }

    public override void OnDestroy()
    {
        // The server manager may already be gone during teardown, in which case the unregister is
        // skipped.
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }

        GameServerMgr.GetInstance().UnregisterNotifier(825u, this);
    }

    public override string UIName()
    {
        return "UI/Add_Child";
    }

    void Start()
    {
    }

    void Update()
    {
        UpdateSet(() =>
        {
            back_Click();
        });
    }



    public void OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 825u:

                // param1 is cast with as, so a payload of another type reaches Res_AddChild as
                // null.
                Res_AddChild(param1 as DotaMsgData.DefaultMsg);

                break;
            default:
                break;
        }
    }

    public override void ClearInput()
    {
        base.ClearInput();
        // The fields are kept while the head picker is the current panel, so a user coming back
        // from it still has the form filled in.
        if (ValueSet.UINow != "UI/Head_Child")
        {
            year.text = "";
            month.text = "";
            day.text = "";
            childName.text = "";
            BoyChecked.gameObject.SetActive(false);
            GirlChecked.gameObject.SetActive(false);
            getSex = "";
        }
    }

    private void Res_AddChild(DotaMsgData.DefaultMsg reMsg)
    {




        // Navigation waits for the tip's callback; any ret other than 1 leaves the form open with
        // its values.
        Singleton<MessageTip>.Instance.Show(reMsg.detail, () =>
                 {
                     if (reMsg.ret == 1)
                     {
                         Singleton<UIManager>.Instance.HideUIPanel(UIName());
                         Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyGurdiar");
                     }
                 });

    }
}
