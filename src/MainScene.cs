/*
 * Front login panel where a consent checkbox gates the register, phone-login and WeChat buttons,
 * and which can also log in automatically with credentials saved in PlayerPrefs. OnShow picks one
 * of two button layouts. It then uses ValueSet.reLogin and the previous panel to decide whether to
 * send login request 603 at once, after a slider prompt, or not at all. Login replies (803) are
 * routed to the family, child-selection or main panels by family state and child count. A ret of
 * -2 offers a confirm that sends 608, and the 808 reply finishes the login; command 837 forces
 * this panel back to the front.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class MainScene : UIBase, INotifier, IResourceListener
{
    [SerializeField]
    private Button _Regiter;

    [SerializeField]
    private Button _Login;

    [SerializeField]
    private Button wx;

    [SerializeField]
    private Sprite check;

    [SerializeField]
    private Sprite nocheck;

    [SerializeField]
    private Button checkBtn;

    [SerializeField]
    private Button backBtn;

    [SerializeField]
    private RectTransform loginposi;

    [SerializeField]
    private RectTransform regesterposi;
    /// <summary>
    /// Captured in Init: posiLogin and posiRegester are the buttons' layout with the WeChat button
    /// shown, and the NotWx pair comes from the loginposi and regesterposi markers for when it is
    /// hidden.
    /// </summary>
    private Vector2 posiLogin;
    private Vector2 posiRegester;
    private Vector2 posiLoginNotWx;
    private Vector2 posiRegesterNotWx;
    /// <summary>
    /// The Image two levels above checkBtn, whose sprite shows the checked or unchecked state.
    /// </summary>
    private Image showCheck;

    private void backBtn_Click()
    {
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUserGuest);
    }


    /// <summary>
    /// Applies an explicit consent value, while CheckAgreeSet below does the same work but flips
    /// the current value. Both disable the Button components when consent is off, and the click
    /// handlers also return early on it.
    /// </summary>
    public void SetAgree(bool set)
    {
        ValueSet.CheckAgree = set;
        if (ValueSet.CheckAgree)
        {
            showCheck.sprite = check;
            _Regiter.enabled = true;
            wx.enabled = true;
            _Login.enabled = true;
        }
        else
        {
            showCheck.sprite = nocheck;
            _Regiter.enabled = false;
            wx.enabled = false;
            _Login.enabled = false;
        }
        StartCoroutine(SetSound());
    }

    private void CheckAgreeSet()
    {
        ValueSet.CheckAgree = !ValueSet.CheckAgree;

        if (ValueSet.CheckAgree)
        {
            showCheck.sprite = check;
            _Regiter.enabled = true;
            wx.enabled = true;
            _Login.enabled = true;
        }
        else
        {
            showCheck.sprite = nocheck;
            _Regiter.enabled = false;
            wx.enabled = false;
            _Login.enabled = false;
        }

        StartCoroutine(SetSound());
    }
    System.Collections.IEnumerator SetSound()
    {
        // Because of the 0.3 s wait, the sound kind changes only after the press that started it.
        // While consent is on, checkBtn gets the cancel sound; otherwise it gets the sure sound.
        yield return new WaitForSeconds(0.3f);

        if (ValueSet.CheckAgree)
        {
            checkBtn.GetComponent<BackSound>().setKind(BackSound.btnKind.cancel);
        }
        else
        {
            checkBtn.GetComponent<BackSound>().setKind(BackSound.btnKind.sure);
        }
    }

    public override void Init()
    {
        // Must run before the first OnShow, which writes these stored positions back.
        posiLogin = (_Login.transform as RectTransform).anchoredPosition;
        posiRegester= (_Regiter.transform as RectTransform).anchoredPosition;
        posiLoginNotWx = loginposi.anchoredPosition;
        posiRegesterNotWx = regesterposi.anchoredPosition;
        // Depends on the hierarchy: checkBtn's grandparent must carry the Image.
        showCheck = checkBtn.transform.parent.parent.GetComponent<Image>();
        checkBtn.onClick.AddListener(CheckAgreeSet);

        _Regiter.onClick.AddListener(_RegiterClick);
        _Login.onClick.AddListener(_LoginClick);
        backBtn.onClick.AddListener(backBtn_Click);
        GameServerMgr.GetInstance().RegisterNotifier(803u, this);
        GameServerMgr.GetInstance().RegisterNotifier(808u, this);
        GameServerMgr.GetInstance().RegisterNotifier(837u, this);
    }

    public override void OnShow()
    {
        base.OnShow();
        // With the app installed, the buttons return to their captured spots and the WeChat button
        // shows; otherwise they move to the marker positions and the WeChat button is hidden.
        if (ValueSet.IsInstallApp())
        {
            (_Login.transform as RectTransform).anchoredPosition = posiLogin;
            (_Regiter.transform as RectTransform).anchoredPosition = posiRegester;
            wx.gameObject.SetActive(true);
        }
        else
        {
            (_Login.transform as RectTransform).anchoredPosition = posiLoginNotWx;
            (_Regiter.transform as RectTransform).anchoredPosition = posiRegesterNotWx;
            wx.gameObject.SetActive(false);
        }

        // When reLogin is set (for example by NewLand after joining a family), the login is sent
        // straight away. Arriving from ChooseUserGuest or MainScene_begin with no cached login or
        // no family first shows a slider: its first callback logs in and clears reLogin, and its
        // second hides the slider and goes back. With a family the login is sent directly, and
        // arriving from any other panel sends nothing.
        if (ValueSet.reLogin)
        {
            login_Set();
        }
        else if (ValueSet.UILastOne == UIDefinit.UIChooseUserGuest || ValueSet.UILastOne == UIDefinit.UIMainScene_begin)
        {
            if (ValueSet.Temp_Login==null)
            {
                Singleton<MessageTip>.Instance.ShowSlider((backBtn.transform as RectTransform).anchoredPosition, () => {
                    login_Set();
                    ValueSet.reLogin = false;
                }, () => {
                    Singleton<MessageTip>.Instance.HideSlider();
                    backBtn_Click();
                });
            }
            else if (!ValueSet.Temp_Login.HaveFamily)
            {
                Singleton<MessageTip>.Instance.ShowSlider((backBtn.transform as RectTransform).anchoredPosition, () => {
                    login_Set();
                    ValueSet.reLogin = false;
                }, () => {
                    Singleton<MessageTip>.Instance.HideSlider();
                    backBtn_Click();
                });
            }
            else
            {
                login_Set();
            }
        }

        gameObject.GetComponent<QQWX>().setWXListen();
    }

    private void login_Set()
    {
        // Sends only if a phone number or WeChat id was saved, with the saved password and the
        // device id included; empty prefs send nothing.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("prefeb_phoneNum")) || !string.IsNullOrEmpty(PlayerPrefs.GetString("prefeb_wxid")))
        {
            byte[] mWriteStream = YouKe.Data.Serialization.Serialize(new DotaMsgData.Login_Req
            {
                PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum"),
                Pass = PlayerPrefs.GetString("prefeb_pass"),
                wxID = PlayerPrefs.GetString("prefeb_wxid"),
                DeviceId=SystemInfo.deviceUniqueIdentifier,
            });
            GameServerMgr.GetInstance().StartCorSend(mWriteStream, 603u);
        }
    }

    private void _LoginClick()
    {
        if (!ValueSet.CheckAgree)
        {
            return;
        }

        // Both buttons mark the login method as phone before opening their panel.
        ValueSet._loginMethod = ValueSet.loginMethod.phone;
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UILogin);
    }

    private void _RegiterClick()
    {
        if (!ValueSet.CheckAgree)
        {
            return;
        }


        ValueSet._loginMethod = ValueSet.loginMethod.phone;
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIRegister);
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(803u, this);
        GameServerMgr.GetInstance().UnregisterNotifier(808u, this);
        GameServerMgr.GetInstance().UnregisterNotifier(837u, this);
    }
    public override string UIName()
    {
        return UIDefinit.UIMainScene;
    }

    // Use this for initialization
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
        // Back handling goes through UIBase.UpdateSet, with backBtn_Click as the action.
        UpdateSet(backBtn_Click);
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Unlike the other panels here, this one handles replies even while it is hidden.
        switch (cmdId)
        {
            case 803u:
                {
                    Req_DefaultRes(param1 as DotaMsgData.Res_Login);
                }
                break;
            case 808u:
                {
                    Res_CharactorSetSure(param1 as DotaMsgData.DefaultMsg);
                }
                break;
            case 837u:
                {
                    // Hides whatever panel ValueSet.UINow names, brings this panel forward and
                    // shows the server's detail text.
                    DotaMsgData.DefaultMsg mMsg = param1 as DotaMsgData.DefaultMsg;
                    Singleton<UIManager>.Instance.HideUIPanel(ValueSet.UINow);
                    Singleton<UIManager>.Instance.ShowUIPanel(UIName());
                    Singleton<MessageTip>.Instance.Show(mMsg.detail);
                }
                break;
        }
    }

    private void Res_CharactorSetSure(DotaMsgData.DefaultMsg msg)
    {
        if (msg.ret==1)
        {
            ValueSet.TempUserId = msg.detail;
            Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UILoginedMain);
            // Hides every panel in UIDefinit.UIShowed except UILoginedMain and UILogin.
            for (int i = 0; i < UIDefinit.UIShowed.Count; i++)
            {
                string mUIName = UIDefinit.UIShowed[i];
                if (!mUIName.Equals(UIDefinit.UILoginedMain)&&!mUIName.Equals(UIDefinit.UILogin))
                {
                    Singleton<UIManager>.Instance.HideUIPanel(mUIName);
                }
            }
        }
    }

    private void Req_DefaultRes(DotaMsgData.Res_Login get)
    {
        // MainScene_begin also listens for 803 and routes it itself, so replies that arrive while
        // it or ChooseUserGuest is current are ignored here.
        if (ValueSet.UINow == UIDefinit.UIChooseUserGuest || ValueSet.UINow == UIDefinit.UIMainScene_begin)
        {
            return;
        }
        if (get.ret==1)
        {
            ValueSet.TempUserId = get.detail;
            ValueSet.Temp_Login = get.playerLoginInfoGet;
            // Without a family, reLogin leads to UILoginedMain and otherwise to UIFamilyInterface.
            // With a family, one child opens UIChooseUser, two open UIChooseUserTwoChild, and any
            // other count, 0 or 3 included, goes to UILoginedMain.
            if (!ValueSet.Temp_Login.HaveFamily)
            {
                if (ValueSet.reLogin)
                {
                    Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UILoginedMain);
                }
                else
                {
                    Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIFamilyInterface);
                }
            }
            else
            {
                if (ValueSet.Temp_Login.childs.Count==1)
                {
                    Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUser);
                }
                else if (ValueSet.Temp_Login.childs.Count == 2)
                {
                    Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUserTwoChild);
                }
                else
                {
                    Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UILoginedMain);
                }
            }

            // The same cleanup as in Res_CharactorSetSure, run after the target panel is shown.
            for (int i = 0; i < UIDefinit.UIShowed.Count; i++)
            {
                string mUIName = UIDefinit.UIShowed[i];
                if (!mUIName.Equals(UIDefinit.UILoginedMain) && !mUIName.Equals(UIDefinit.UILogin))
                {
                    Singleton<UIManager>.Instance.HideUIPanel(mUIName);
                }
            }
        }
        else if (get.ret == -2)
        {
            ValueSet.Temp_Login = get.playerLoginInfoGet;
            Singleton<MessageTip>.Instance.ShowChoice_BtnUserDefine(get.detail, () => {
                byte[] mWriteStream = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = get.playerLoginInfoGet.IdGet,
                    DeviceId = SystemInfo.deviceUniqueIdentifier,
                });
                GameServerMgr.GetInstance().StartCorSend(mWriteStream, 608u);
            });
        }
    }

    void IResourceListener.OnLoaded(string assetName, object asset)
    {

    }
}
