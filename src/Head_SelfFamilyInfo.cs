/*
 * A head picker shared by the family badge, member head and guardian head, chosen by
 * ValueSet.mheadKind. OnShow loads the matching numbered sprite set and reselects the entry equal
 * to Head_Self. Each click writes the picked name into Head_Self. Sure sends a change request only
 * when that name differs from the stored head, then returns to ValueSet.UILastOne without waiting
 * for a reply. Back also returns there but keeps whatever Head_Self the clicks have already set.
 */
using UnityEngine.UI;
using DotaMsgData;
using UnityEngine;
using DG.Tweening;
public class Head_SelfFamilyInfo : UIBase
{
    [SerializeField]
    Image[] heads;//头像按钮
    [SerializeField]
    Image myHead;//自己已有的头像
    [SerializeField]
    Button Back;//返回按钮
    [SerializeField]
    Button Sure;//确定按钮
    [SerializeField]
    HeadShowGuAndSelf getHeadShowGuAndSelf;
    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.ShowUIPanel(ValueSet.UILastOne);
        UIManager.Instance.HideUIPanel(UIName());
    }
    // Use this for initialization
    void Start()
    {
        Back.onClick.AddListener(BackSet);
        Sure.onClick.AddListener(()=>
        {
            Sure_Click();
        });
        foreach (Image get in heads)
        {
            get.GetComponent<Button>().onClick.AddListener(() =>
            {
                Btn_Click(get);
            });
        }
    }
    private void Sure_Click()
    {
        // For a family, the pick is compared with the family's current head and sent as command
        // 627, keyed by familyid.
        if (ValueSet.mheadKind == ValueSet.headKind.family)
        {
            if (ValueSet.getFamilyInfo.familyhead != ValueSet.Head_Self)
            {
                byte[] msg = Serialization.Serialize(new Req_ChangeFamilyName()
                {
                    familyid = ValueSet.getFamilyInfo.familyid,
                    nameget = ValueSet.Head_Self
                });
                GameServerMgr.GetInstance().StartCorSend(msg, 627u);
            }
        }
        else
        {
            // Otherwise changHeadIDtemp picks the user. A known user is compared with its own
            // head, and an unknown one is compared with Temp_Login's head instead. Both paths send
            // command 621, with changHeadIDtemp in the familyid field.
            if (ValueSet.getUserInfo(ValueSet.changHeadIDtemp) != null)
            {
                if (ValueSet.getUserInfo(ValueSet.changHeadIDtemp).headGet != ValueSet.Head_Self)
                {
                    byte[] msg = Serialization.Serialize(new Req_ChangeFamilyName()
                    {
                        familyid = ValueSet.changHeadIDtemp,
                        nameget = ValueSet.Head_Self
                    });
                    GameServerMgr.GetInstance().StartCorSend(msg, 621u);
                }
            }
            else if (ValueSet.Temp_Login.headGet != ValueSet.Head_Self)
            {
                byte[] msg = Serialization.Serialize(new Req_ChangeFamilyName()
                {
                    familyid = ValueSet.changHeadIDtemp,
                    nameget = ValueSet.Head_Self
                });
                GameServerMgr.GetInstance().StartCorSend(msg, 621u);
            }
        }
        // The panel is left even when nothing was sent, for example when the pick equals the
        // current head.
        UIManager.Instance.ShowUIPanel(ValueSet.UILastOne);
        UIManager.Instance.HideUIPanel(UIName());
    }
    private void Btn_Click(Image get_Btn)
    {
        // Head_Self changes on click, so backing out after a click leaves the new value in
        // ValueSet.
        ValueSet.Head_Self = get_Btn.name;
        foreach (Image getButton in heads)
        {
            if (getButton.transform.Find("Checked") != null)
            {
                getButton.transform.Find("Checked").gameObject.SetActive(false);
            }
            if (getButton.transform.parent.Find(getButton.name + "Checked") != null)
            {
                getButton.transform.parent.Find(getButton.name + "Checked").gameObject.SetActive(false);
            }
        }
        myHead.sprite = get_Btn.sprite;
        if (get_Btn.transform.Find("Checked") != null)
        {
            get_Btn.transform.Find("Checked").gameObject.SetActive(true);
        }
        else if (get_Btn.transform.parent.Find(get_Btn.name + "Checked") != null)
        {
            get_Btn.transform.parent.Find(get_Btn.name + "Checked").gameObject.SetActive(true);
        }
    }
    public override void OnShow()
    {
        base.OnShow();
        Back.gameObject.SetActive(true);
        // Entry i-1 loads sprite number i from the set for the head kind: member loads the child
        // set, guaid loads the adult set, and any other kind loads the badge set. For example,
        // heads[0] always gets number 1.
        for (int i = 1; i <= heads.Length; i++)
        {
            if (ValueSet.mheadKind == ValueSet.headKind.member)
            {
                heads[i - 1].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + i) as Sprite;
            }
            else if (ValueSet.mheadKind == ValueSet.headKind.guaid)
            {
                heads[i - 1].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/卡通头像" + i) as Sprite;
            }
            else
            {
                heads[i - 1].sprite = ResourcesManager.Instance.GetAsset("家族徽章/家族徽标B0" + i) as Sprite;
            }
            // This reselects the saved head only when Head_Self equals the number as text, such as
            // "3" for heads[2].
            if (i.ToString() == ValueSet.Head_Self)
            {
                Btn_Click(heads[i - 1]);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        UpdateSet(BackSet);
    }

    public override string UIName()
    {
        return "UI/Head_SelfFamilyInfo";
    }

    public override void Init()
    {
    }

    public override void OnDestroy()
    {
    }
}
