/*
 * Role switch panel with a child button and a guardian button, each showing a "Yes" or a "Not"
 * child object. OnEnable marks the current role from ValueSet.isSmallMaster() and disables that
 * role's button, so only the other role can be picked. The main buttons also open the head picker
 * for the chosen role, while the extra check buttons only change the selection. Every switch
 * writes ValueSet.IsSmall_ChangRole.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tip_ChangRole : MonoBehaviour
{
    [SerializeField]
    private Button Child;
    [SerializeField]
    private Button mGuardian;
    [SerializeField]
    private Head_Choice mHead_Self;
    [SerializeField]
    private Button[] checkChild;
    [SerializeField]
    private Button[] checkGuaid;
    private enum GuaidOrChild
    {
        Guardian,
        Child
    }
    private GuaidOrChild mGuaidOrChild;
    // Start is called before the first frame update
    void Start()
    {
        // Passing true marks the child role and also opens the head picker in child mode.
        Child.onClick.AddListener(() => {
            Child_Click(true);
        });
        mGuardian.onClick.AddListener(() =>
        {
            // The guardian button switches the role and then opens the head picker in guardian
            // mode.
            mGuardian_Click();
            mHead_Self.isChild = false;
            mHead_Self.gameObject.SetActive(true);
        });
      foreach (var item in checkChild)
        {
            item.onClick.AddListener(() => {
                Child_Click();
            });
        }
        foreach (var item in checkGuaid)
        {
            item.onClick.AddListener(() => {
                mGuardian_Click();
            });
        }
    }
    private void OnEnable()
    {
        if (ValueSet.isSmallMaster())
        {

            Child.transform.Find("Not").gameObject.SetActive(false);
            Child.transform.Find("Yes").gameObject.SetActive(true);
            mGuardian.transform.Find("Not").gameObject.SetActive(true);
            mGuardian.transform.Find("Yes").gameObject.SetActive(false);
            Child.GetComponent<Button>().enabled = false;
            mGuardian.GetComponent<Button>().enabled = true;
        }
        else
        {
            mGuardian.transform.Find("Not").gameObject.SetActive(false);
            mGuardian.transform.Find("Yes").gameObject.SetActive(true);
            Child.transform.Find("Not").gameObject.SetActive(true);
            Child.transform.Find("Yes").gameObject.SetActive(false);
            mGuardian.GetComponent<Button>().enabled = false;
            Child.GetComponent<Button>().enabled = true;
        }
        // The selected head index goes back to "1" each time the panel opens.
        ValueSet.Head_Self = "1";
    }
    private void SetHead()
    {
        // The sprite folder follows whichever role's "Yes" marker is active, with the guardian
        // checked first, and ValueSet.Head_Self picks the image inside that folder.
        if (mGuardian.transform.Find("Yes").gameObject.activeSelf)
        {
            mGuardian.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/" + "卡通头像" + ValueSet.Head_Self) as Sprite;
        }
        else if (Child.transform.Find("Yes").gameObject.activeSelf)
        {
            Child.image.sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/小主人/" + "卡通头像" + ValueSet.Head_Self) as Sprite;
        }
    }
    void Child_Click(bool isSetHead=false)
    {
        mGuaidOrChild = GuaidOrChild.Child;
        // This is written before the marker check, so clicking the role that is already selected
        // still writes true.
        ValueSet.IsSmall_ChangRole = true;
        // If child is already marked, only the head picker opens, and only when isSetHead is true.
        // Otherwise the markers swap first.
        if (Child.transform.Find("Not").gameObject.activeSelf)
        {
            Child.transform.Find("Not").gameObject.SetActive(false);
            Child.transform.Find("Yes").gameObject.SetActive(true);
            mGuardian.transform.Find("Not").gameObject.SetActive(true);
            mGuardian.transform.Find("Yes").gameObject.SetActive(false);
            if (isSetHead)
            {
                mHead_Self.isChild = true;
                mHead_Self.gameObject.SetActive(true);
            }
        }
        else
        {
            if (isSetHead)
            {
                mHead_Self.isChild = true;
                mHead_Self.gameObject.SetActive(true);
            }
        }
    }
    void mGuardian_Click()
    {
        // The method returns early when Child is missing, leaving IsSmall_ChangRole and the
        // markers unchanged.
        if (Child ==null)
        { return; }
        ValueSet.IsSmall_ChangRole = false;
        mGuaidOrChild = GuaidOrChild.Guardian;
        Child.transform.Find("Not").gameObject.SetActive(true);
        Child.transform.Find("Yes").gameObject.SetActive(false);
        mGuardian.transform.Find("Not").gameObject.SetActive(false);
        mGuardian.transform.Find("Yes").gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
