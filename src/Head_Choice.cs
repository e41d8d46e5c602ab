/*
 * A head picker that sits under a parent object. Clicking a head writes its object name into
 * ValueSet.Head_Self at once and copies its sprite into myHead. Back, Sure and the Cancel input
 * all make the parent run SetHead and then hide the picker. Because the choice is written on
 * click, Back keeps it just as Sure does. OnEnable reloads the sprites from one of two numbered
 * sets, chosen by isChild.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using DotaMsgData;
using UnityEngine;
using DG.Tweening;
public class Head_Choice : MonoBehaviour
{
    public bool isChild = false;//是不是小主人
    [SerializeField]
    Image[] heads;//头像按钮
    [SerializeField]
    Image myHead;//自己已有的头像
    [SerializeField]
    Button Back;//返回按钮
    [SerializeField]
    Button Sure;//确定按钮

    private void BackSet()
    {
        // SendMessage runs SetHead on each component of the parent that defines it.
        transform.parent.SendMessage("SetHead");
        Back.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        Back.onClick.AddListener(BackSet);
        Sure.onClick.AddListener(()=> 
        {
            transform.parent.SendMessage("SetHead");
            Back.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        });
        foreach (Image head in heads)
        {
            head.GetComponent<Button>().onClick.AddListener(() =>
            {
                Btn_Click(head);
            });
        }
    }

    private void Btn_Click(Image picked)
    {
        // Head_Self takes the image's object name, not the loop index that OnEnable compares
        // against.
        ValueSet.Head_Self = picked.name;
         foreach (Image head in heads)
        {
            if (head.transform.Find("Checked") != null)
            {
                head.transform.Find("Checked").gameObject.SetActive(false);
            }
            if (head.transform.parent.Find(head.name + "Checked") != null)
            {
                head.transform.parent.Find(head.name + "Checked").gameObject.SetActive(false);
            }
        }
        myHead.sprite = picked.sprite;

        if (picked.transform.Find("Checked") != null)
        {
            picked.transform.Find("Checked").gameObject.SetActive(true);
        }
        else if (picked.transform.parent.Find(picked.name + "Checked") != null)
        {
            picked.transform.parent.Find(picked.name + "Checked").gameObject.SetActive(true);
        }
    }
    private void OnEnable()
    {
        Back.gameObject.SetActive(true);
        // i starts at 1 because the asset numbers start at 1: heads[0] gets head 1 and heads[2]
        // gets head 3.
        for (int i = 1; i <= heads.Length; i++)
        {
            if (isChild)
            {
                heads[i-1].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + i) as Sprite;
            }
            else
            {
                heads[i - 1].sprite = ResourcesManager.Instance.GetAsset("卡通头标480/卡通头像" + i) as Sprite;
            }
            // This reselects the saved head only when Head_Self holds the plain number, which
            // matches names written by Btn_Click only if the images are named 1, 2, 3 and so on.
            if (i.ToString() == ValueSet.Head_Self)
            {
                Btn_Click(heads[i - 1]);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            BackSet();
        }
    }
}
