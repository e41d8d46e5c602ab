/*
 * Runs a family-member menu panel. Back, pressed or caught by the per-frame UpdateSet check,
 * returns to UI/InfoFamilyGurdiar, and invite opens UI/InviteFamilymem. Create opens UI/Add_Child
 * unless ValueSet.getChildCount() is already two or more; in that case it shows a tip and the
 * panel stays. Each move shows the target panel before hiding this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddFamilyChose : UIBase
{
    [SerializeField]
    Button create, invite, back;

    protected override void BackSet()
    {
        Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyGurdiar");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {
        back.onClick.AddListener(BackSet);

        invite.onClick.AddListener(() =>
        {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/InviteFamilymem");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        create.onClick.AddListener(() =>
        {
            create_Click();
          
        });

    }

    private void create_Click()
    {
        // With two children counted the check stops here; a count of one passes and opens the
        // form.
        if (ValueSet.getChildCount() >= 2)
        {
            Singleton<MessageTip>.Instance.Show("小主人已满员");
            return;
        }
        Singleton<UIManager>.Instance.ShowUIPanel("UI/Add_Child");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());

    }

    public override void OnDestroy()
    {
        
    }

    public override string UIName()
    {
        return "UI/AddFamilyChose";
    }

    void Start()
    {

    }

    public override void OnShow()
    {
        base.OnShow();
    }


    void Update()
    {
        UpdateSet(BackSet);


    }
}
