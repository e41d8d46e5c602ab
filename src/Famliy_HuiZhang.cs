/*
 * Badge picker. Tapping one of the badge buttons under BackGround/Panel previews that button's
 * sprite in the ZhuHui image and marks it as checked. Sure stores the button's name in
 * ValueSet.Family_徽章 and returns to the registration panel for the user's role. All wiring happens
 * in Start by looking children up by name, so Init does nothing, and OnShow reselects the stored
 * badge.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;
using DotaMsgData;

public class Famliy_HuiZhang : UIBase
{

    public override void Init()
    {
        return;
    }
    string ClickName = "";

    #region UiDefine
    [SerializeField]
    Button[] mButtons;
    [SerializeField]
    Button mBack;
    [SerializeField]
    Button mSure;
    [SerializeField]
    Image getHead;
    #endregion
    void Start()
    {
        mBack = Methods.GetButton(transform, "Back");
        mButtons = transform.Find("BackGround").Find("Panel").GetComponentsInChildren<Button>();
        getHead = transform.Find("BackGround").Find("Panel").Find("ZhuHui").GetComponent<Image>();
        mSure= Methods.GetButton(transform.Find("BackGround").Find("Panel"), "Sure");
        // This listener is registered before the loop below. When Sure is clicked it therefore
        // reads ClickName before Btn_Click runs (Sure is also in mButtons) and overwrites
        // ClickName with "Sure".
        mSure.onClick.AddListener(()=> {
            ValueSet.Family_徽章 = ClickName;
            if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.大家长.ToString())
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/Famliy_gurdiar");
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/CreateFamilyChild");
            }
            Singleton<UIManager>.Instance.HideUIPanel(UIName());

        });
        foreach (var getBtn in mButtons)
        {
            getBtn.onClick.AddListener(()=> 
            {
                Btn_Click(getBtn);
            });
        }
        mBack.onClick.AddListener(BackSet);
    }

    protected override void BackSet()
    {
        base.BackSet();
        if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.大家长.ToString())
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/Famliy_gurdiar");
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/CreateFamilyChild");
        }
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    void Btn_Click(Button get_Btn)
    {
        // Clears both marker layouts: a child named Checked, or a sibling named after the button
        // plus Checked. For example, a button B1 uses the sibling B1Checked.
        foreach (var getBtn in mButtons)
        {
            if (getBtn.transform.Find("Checked") != null)
                getBtn.transform.Find("Checked").gameObject.SetActive(false);

            if(getBtn.transform.parent.Find(getBtn.name+ "Checked")!=null)
               getBtn.transform.parent.Find(getBtn.name + "Checked").gameObject.SetActive(false);
        }
        ClickName = get_Btn.name;
        // Sure is itself one of mButtons, so it clears the markers and records its name but gets
        // no preview or mark.
        if(ClickName!="Sure")
        {
            getHead.sprite = get_Btn.GetComponent<Image>().sprite;

            if (get_Btn.transform.Find("Checked") != null)
            {
                get_Btn.transform.Find("Checked").gameObject.SetActive(true);
                return;
            }
            if (get_Btn.transform.parent.Find(get_Btn.name + "Checked") != null)
                get_Btn.transform.parent.Find(get_Btn.name + "Checked").gameObject.SetActive(true);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        ClickName = ValueSet.Family_徽章;
        // Start assigns getHead, and until it has a value the reselection is skipped.
        if (getHead == null)
            return;
        // Family_徽章 must name a child of Panel. Btn_Click then previews that child, and the
        // activations after it set the mark again for either layout.
        Transform get_trans = transform.Find("BackGround").Find("Panel").Find(ValueSet.Family_徽章);
        Btn_Click(get_trans.GetComponent<Button>());
        if (get_trans.Find("Checked") != null)
            get_trans.Find("Checked").gameObject.SetActive(true);
        if (get_trans.parent.Find(get_trans.name + "Checked") != null)
            get_trans.parent.Find(get_trans.name + "Checked").gameObject.SetActive(true);
    }

    void Update()
    {
        UpdateSet(BackSet);
    }

    public override string UIName()
    {
        return "UI/Famliy_HuiZhang";
    }

    public override void OnDestroy()
    {
      
    }

}
