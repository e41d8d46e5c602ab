/*
 * Entry panel for the family section. It routes the create, join, message and back buttons to
 * other UI panels, and hides itself each time so only the target panel stays open. OnShow decides
 * what the player may do from ValueSet.Temp_Login: with no login data it offers a slider choice,
 * and with an empty player name it shows the skip group in place of the back button. Skip resends
 * the saved credentials with command 603 instead of opening a panel.
 */
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class FamilyInterface : UIBase
{

    #region UiDefine

    #region 新建家族  
    [SerializeField]
    private Button create;
    #endregion

    #region 加入家族
    [SerializeField]
    private Button jion;
    #endregion

    #region 跳过(用于一键登录进入家族界面时)
    [SerializeField]
    private Button skip;
    #endregion

    #region 返回按钮
    [SerializeField]
    private Button mback;
    #endregion

    #region 消息按钮
    [SerializeField]
    private Button msg;
    #endregion
    #endregion



    /// <summary>
    /// Shared by the back button, the Update back handling and the slider's fallback in OnShow, so
    /// all three land on UI/LoginedMain.
    /// </summary>
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {
        create.onClick.AddListener(create_Click);
        skip.onClick.AddListener(skip_Click);
        mback.onClick.AddListener(BackSet);
        jion.onClick.AddListener(jion_Click);
        msg.onClick.AddListener(() => {
            Singleton<UIManager>.Instance.ShowUIPanel("UI/MessageShow");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
    }

    #region KeyBoard Id
    void jion_Click()
    {
        Singleton<UIManager>.Instance.ShowUIPanel("UI/JionFamily");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    void skip_Click()
    {
        // The Login_Req is built from the phone number and password saved in PlayerPrefs plus this
        // device's id.
        byte[] send = Serialization.Serialize(new DotaMsgData.Login_Req()
        {
            PhoneGet = UnityEngine.PlayerPrefs.GetString("prefeb_phoneNum"),
            Pass = UnityEngine.PlayerPrefs.GetString("prefeb_pass"),
            DeviceId = SystemInfo.deviceUniqueIdentifier
        });
        GameServerMgr.GetInstance().StartCorSend(send, 603);

        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    void create_Click()
    {
        // Nothing happens when the player already has a family. Otherwise Charactor.大家长 goes to
        // UI/Famliy_gurdiar and any other role goes to UI/CreateFamilyChild.
        if (!ValueSet.Temp_Login.HaveFamily)
        {
            if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.大家长.ToString())
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/Famliy_gurdiar");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/CreateFamilyChild");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            }
        }
    }
    #endregion
    public override void OnShow()
    {
        base.OnShow();
        // Without login data a slider is shown at the back button's anchored position. Its first
        // callback leaves for UI/MainScene. Its second hides the slider and returns to
        // UI/LoginedMain, directly when that was the last panel and through BackSet otherwise.
        if (ValueSet.Temp_Login==null)
        {
            Singleton<MessageTip>.Instance.ShowSlider((mback.transform as RectTransform).anchoredPosition, () =>
            {
                Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
                Singleton<UIManager>.Instance.HideUIPanel(UIName());
            },()=> {
                Singleton<MessageTip>.Instance.HideSlider();
                if (ValueSet.UILastOne == "UI/LoginedMain")
                {
                    Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
                    Singleton<UIManager>.Instance.HideUIPanel(UIName());
                }
                else BackSet();
            });

           
            return;
        }

        // An empty name hides the back button and shows the skip button's parent group, and any
        // other name reverses both, so exactly one way out is visible.
        if (string.IsNullOrEmpty(ValueSet.Temp_Login.PlayerName))
        {
            mback.gameObject.SetActive(false);
            skip.transform.parent.gameObject.SetActive(true);
            return;
        }
        mback.gameObject.SetActive(true);
        skip.transform.parent.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
       
    }

    public override string UIName()
    {
        return "UI/FamilyInterface";
    }

    void Start()
    {

    }
    void Update()
    {
        UpdateSet(BackSet);
    }
}
