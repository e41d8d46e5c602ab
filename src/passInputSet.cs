/*
 * Four-digit lock code entry. One hidden field, setting, receives the typing, and Update spreads
 * its characters across the display boxes pass1–pass4 every frame. checkInput compares the joined
 * boxes to the logged-in user's lock code, and ClearInput resets all five fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class passInputSet : MonoBehaviour
{
    [SerializeField]
    private InputField pass1;
    [SerializeField]
    private InputField pass2;
    [SerializeField]
    private InputField pass3;
    [SerializeField]
    private InputField pass4;
    [SerializeField]
    private Button Forget;
    [SerializeField]
    private InputField setting;
    // Start is called before the first frame update
    void Start()
    {
        // Forget closes the parent panel and replaces the current UI panel with the lock recovery
        // screen.
        Forget.onClick.AddListener(()=> { this.transform.parent.gameObject.SetActive(false);
            var currentPanel = ValueSet.UINow;
            Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginFogetLock");
            Singleton<UIManager>.Instance.HideUIPanel(currentPanel);
        });
    }

    public void ClearInput()
    {
        pass1.text = "";
        pass2.text = "";
        pass3.text = "";
        pass4.text = "";
        setting.text = "";
    }
    public bool checkInput()
    {
        // Any empty box fails the check. Otherwise the four boxes joined in order must equal
        // ValueSet.Temp_Login.LockPass exactly.
        if (pass1.text == "" || pass2.text == "" || pass3.text == "" || pass4.text == "")
            return false;
        if (pass1.text+pass2.text+pass3.text+pass4.text!=ValueSet.Temp_Login.LockPass)
        { 
            return false;
        }return true;
    }
    private void SetInput(InputField get)
    {
        // An empty setting clears every box on each frame, so deleting the input also wipes the
        // display.
        if (get.text.Length == 0)
        {
           ClearInput();
           return;
        }
        // More than four characters clears everything and shows a tip.
        if (get.text.Length>4)
        {
            ClearInput();
            Singleton<MessageTip>.Instance.Show("请输入四位密码", () => {
                setting.text = "";
            }, -1);
            return;
        }
        // Character i goes into box i+1 and clears the boxes after it. For example, setting "123"
        // gives "1", "2", "3" and an empty fourth box.
        for (int i = 0; i < get.text.Length; i++)
        {
            if (i == 0&&get!=pass1)
            {
                pass2.text = ""; pass3.text = ""; pass4.text = "";
                pass1.text = get.text[i].ToString();
            }
            if (i == 1 && get != pass2)
            { pass3.text = ""; pass4.text = "";
                pass2.text = get.text[i].ToString();
            }
            if (i == 2 && get != pass3)
            {
                pass4.text = "";
                pass3.text = get.text[i].ToString();
            }
            if (i == 3 && get != pass4)
            {
                pass4.text = get.text[i].ToString();
            }

        }
    }
    void Update()
    {
        SetInput(setting);
    }
}
