/*
 * Picker for a login with two children. Each time it becomes active, it fills both buttons with
 * the first two children's names and heads and renames each button object to that child's ID. A
 * tap sends the button name, now an ID, up the hierarchy to InfoMyChild.getChildShow and hides the
 * picker.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;
public class choosechild : MonoBehaviour {
    [SerializeField]
    private Text child1Name, child2Name;
    [SerializeField]
    private Button child1, child2;
    // Use this for initialization
    void Start () {
        child1.onClick.AddListener(() =>
        {
            ClickedHead(child1.name);
        });
        child2.onClick.AddListener(() =>
        {
            ClickedHead(child2.name);
        });
	}
    void  ClickedHead(string IDget)
    {
        transform.SendMessageUpwards(InfoMyChild.mgetChildShow, IDget);
        gameObject.SetActive(false);
    }
    public void ShowChild()
    {
        // Runs the fill logic again without toggling activity, so names and heads refresh after a
        // change.
        OnEnable();
    }
    private void OnEnable()
    {
        // With fewer than two children the picker hides itself at once.
        if (ValueSet.Temp_Login.childs.Count < 2)
        {
            gameObject.SetActive(false);
            return;
        }
           child1Name.text = ValueSet.Temp_Login.childs[0].PlayerName;
        child2Name.text = ValueSet.Temp_Login.childs[1].PlayerName;
        child1.image.sprite = (ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[0].headGet) as Sprite);
        // The object name stores the ID that ClickedHead later sends upward.
        child1.transform.name = ValueSet.Temp_Login.childs[0].IdGet;
        child2.image.sprite = (ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[1].headGet) as Sprite);
        child2.transform.name = ValueSet.Temp_Login.childs[1].IdGet;
    }
    // Update is called once per frame
    void Update () {
		
	}



   
}
