/*
 * A panel for picking a child head. Each head button marks itself checked and copies its sprite
 * into getHead. Sure stores the picked button's name in ValueSet.Head_Child and returns to
 * ValueSet.UILastOne, while Back returns without storing. OnShow selects the button named after
 * the current Head_Child, so the saved choice is marked when the panel opens.
 */
using UnityEngine.UI;
using DotaMsgData;
using UnityEngine;
using DG.Tweening;
public class Head_Child : UIBase
{
    [SerializeField]
    Button[] mButtons;//头像按钮
    [SerializeField]
    Button mBack;//返回按钮
    [SerializeField]
    Button mSure;//确定按钮
    [SerializeField]
    Image getHead;
    /// <summary>
    /// Holds the last clicked button's name until Sure copies it into ValueSet.Head_Child.
    /// </summary>
    string ClickName = "";
    // Use this for initialization
    void Start()
    {
        mBack = Methods.GetButton(transform, "Back");
        // Both fields are looked up again here, replacing any inspector values.
        // GetComponentsInChildren finds active buttons at any depth under Panel.
        mButtons = transform.Find("BackGround").Find("Panel").GetComponentsInChildren<Button>();

        mSure.onClick.AddListener(()=> {
            ValueSet.Head_Child = ClickName;
            UIManager.Instance.ShowUIPanel(ValueSet.UILastOne);
            UIManager.Instance.HideUIPanel(UIName());
        });
        foreach (Button getBtn in mButtons)
        {
            getBtn.onClick.AddListener(() =>
            {
                Btn_Click(getBtn);
            });
        }
        mBack.onClick.AddListener(BackSet);
    }

    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.ShowUIPanel(ValueSet.UILastOne);
        UIManager.Instance.HideUIPanel(UIName());
    }

    private void Btn_Click(Button get_Btn)
    {
        // A mark is either a child named Checked or a sibling named after the button plus Checked.
        // Both forms are cleared, so at most one mark stays on.
        foreach (Button getButton in mButtons)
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
        ClickName = get_Btn.name;
        // A button named Sure still clears every mark above but leaves the sprite and the marks
        // unchanged.
        if (ClickName != "Sure")
        {
            getHead.sprite = get_Btn.GetComponent<Image>().sprite;

            if (get_Btn.transform.Find("Checked") != null)
            {
                get_Btn.transform.Find("Checked").gameObject.SetActive(true);
            }
            else if (get_Btn.transform.parent.Find(get_Btn.name + "Checked") != null)
            {
                get_Btn.transform.parent.Find(get_Btn.name + "Checked").gameObject.SetActive(true);
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (getHead == null)
            return;

        // ValueSet.Head_Child must name an object under BackGround/Panel/Panel/Panel, because its
        // Button component is passed straight to Btn_Click.
        Transform getTransform = transform.Find("BackGround").Find("Panel").Find("Panel").Find("Panel").Find(ValueSet.Head_Child);        
        Btn_Click(getTransform.GetComponent<Button>());
        if (getTransform.Find("Checked") != null)
        {
            getTransform.Find("Checked").gameObject.SetActive(true);
        }
        if (getTransform.parent.Find(getTransform.name + "Checked") != null)
        {
            getTransform.parent.Find(getTransform.name + "Checked").gameObject.SetActive(true);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet(BackSet);
    }

    public override string UIName()
    {
        return "UI/Head_Child";
    }

    public override void Init()
    {
    }

    public override void OnDestroy()
    {
    }
}
