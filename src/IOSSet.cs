/*
 * At start it looks up the Buttons on the assigned SpriteSkin's object and adds a click listener
 * to the assigned button. Either step is skipped when its field is unassigned.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

public class IOSSet : MonoBehaviour
{
    [SerializeField]
    private Button btn;
    [SerializeField]
    private UnityEngine.Experimental.U2D.Animation.SpriteSkin mSkin;
    
    void Start()
    {
        if(mSkin!=null)
        {
            Button[] msetBtns = mSkin.GetComponents<Button>();
        }
        if(btn!=null)
        {
            btn.onClick.AddListener(delegate () 
            {
            });
        }
    }
    private void Update()
    {

    }
}
