/*
 * Start-up panel shown before login. On every show it clears the cached login and, if a phone
 * number or WeChat id is saved, sends login request 603; the 803 reply opens the child-selection
 * or guest panel and hides this one. Init also preloads badge and avatar sprites through
 * ResourcesManager. Start requests AR data, and the 853 reply sets the web URL, starts a download
 * and requests three more lists. The replies 854, 855 and 856 store those lists and start their
 * own downloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class MainScene_begin : UIBase, INotifier, IResourceListener
{
    [SerializeField]
    private Button BeginBtn;
    private float hideTime = -1;
    public override void Init()
    {
        // The Begin button skips the automatic login path and opens ChooseUserGuest directly.
        BeginBtn.onClick.AddListener(() => {
            Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUserGuest);
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        });
        GameServerMgr.GetInstance().RegisterNotifier(803u, this);
        GameServerMgr.GetInstance().RegisterNotifier(853u, this);
        GameServerMgr.GetInstance().RegisterNotifier(854u, this);
        GameServerMgr.GetInstance().RegisterNotifier(855u, this);
        GameServerMgr.GetInstance().RegisterNotifier(856u, this);
        Load_徽章();
        Load_头像();
    }
    private void Load_徽章()
    {
        // Loads the nine badge sprites; because "B0" is prefixed to i, the paths end B01 to B09,
        // and a tenth badge would need a different prefix. The loaded assets go to this panel's
        // empty OnLoaded.
        for (int i = 1; i <= 9; i++)
        {
            Singleton<ResourcesManager>.Instance.Load("家族徽章/家族徽标B0" + i, typeof(Sprite), this);
        }
    }
    private void Load_头像()
    {
        // Loads twelve avatars from the root folder and twelve from its 小主人 subfolder, numbered 1
        // to 12 with no padding.
        for (int i = 1; i <= 12; i++)
        {
            Singleton<ResourcesManager>.Instance.Load("卡通头标480/卡通头像" + i, typeof(Sprite), this);
        }
        for (int i = 1; i <= 12; i++)
        {
            Singleton<ResourcesManager>.Instance.Load("卡通头标480/小主人/卡通头像" + i, typeof(Sprite), this);
        }
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(803u, this);
        GameServerMgr.GetInstance().UnregisterNotifier(853u, this);
        GameServerMgr.GetInstance().UnregisterNotifier(854u, this);
        GameServerMgr.GetInstance().UnregisterNotifier(855u, this);
        GameServerMgr.GetInstance().UnregisterNotifier(856u, this);
    }
    public override void OnShow()
    {
        hideTime = Time.time;
        base.OnShow();
        // Cleared before login_Set so the 803 reply rebuilds it from scratch.
        ValueSet.Temp_Login = null;
        login_Set();
    }
    IEnumerator testDb()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);
            ValueSet.Req_DataAR();
        }
    }
    private void login_Set()
    {
        // The login method is phone when a phone number is saved and wx otherwise, even when no
        // WeChat id is saved either.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("prefeb_phoneNum")))
        {
            ValueSet._loginMethod = ValueSet.loginMethod.phone;
        }
        else
        {
            ValueSet._loginMethod = ValueSet.loginMethod.wx;
        }

        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("prefeb_phoneNum")) || !string.IsNullOrEmpty(PlayerPrefs.GetString("prefeb_wxid")))
        {
            byte[] mWriteStream = YouKe.Data.Serialization.Serialize(new DotaMsgData.Login_Req
            {
                PhoneGet = PlayerPrefs.GetString("prefeb_phoneNum"),
                Pass = PlayerPrefs.GetString("prefeb_pass"),
                wxID = PlayerPrefs.GetString("prefeb_wxid"),
                DeviceId = SystemInfo.deviceUniqueIdentifier,
            });
            GameServerMgr.GetInstance().StartCorSend(mWriteStream, 603u);

        }
        else
        {
            // With nothing saved and MapSelect equal to "KJ", the panel hides itself after 0.3 s
            // and clears MapSelect; otherwise it stays up for the Begin button.
            if (ValueSet.MapSelect == "KJ")
            {
                StartCoroutine(hideThis());
            }
        }
    }

    System.Collections.IEnumerator hideThis()
    {
        yield return new WaitForSeconds(0.3f);
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
        ValueSet.MapSelect = "";
    }

    public void OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 803u:
                {
                    // Login replies count only while this panel is shown, and a ret other than 1
                    // leaves it up.
                    if (!isShow())
                    {
                        return;
                    }

                    DotaMsgData.Res_Login mMsg = param1 as DotaMsgData.Res_Login;
                    if (mMsg.ret==1)
                    {
                        ValueSet.Temp_Login = mMsg.playerLoginInfoGet;
                        // A "KJ" MapSelect consumes the reply: the panel hides and the flag is
                        // cleared before any routing.
                        if (ValueSet.MapSelect == "KJ")
                        {
                            Singleton<UIManager>.Instance.HideUIPanel(UIName());
                            ValueSet.MapSelect = "";
                            return;
                        }
                        if (ValueSet.Temp_Login.HaveFamily)
                        {
                            // Exactly one child opens UIChooseUser, and every other count, 0
                            // included, opens UIChooseUserTwoChild. MainScene instead sends those
                            // other counts to UILoginedMain.
                            if (ValueSet.Temp_Login.childs.Count == 1)
                            {
                                Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUser);
                                Singleton<UIManager>.Instance.HideUIPanel(UIName());
                            }
                            else
                            {
                                Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUserTwoChild);
                                Singleton<UIManager>.Instance.HideUIPanel(UIName());
                            }
                        }
                        else
                        {
                            Singleton<UIManager>.Instance.ShowUIPanel(UIDefinit.UIChooseUserGuest);
                            Singleton<UIManager>.Instance.HideUIPanel(UIName());
                        }
                    }
                }
                break;
            case 853u:
                {
                    // The URL from this reply becomes AppConst.WebUrl before the AR download
                    // starts and before the other three lists are requested.
                    ValueSet.mARDataes = param1 as DotaMsgData.UrlAndSerialMsg;
                    LuaFramework.AppConst.WebUrl = ValueSet.mARDataes.url;
                    ValueSet.DownLoadArSerial();
                    ValueSet.Req_DataBandu();
                    ValueSet.Req_DataZY();
                    ValueSet.Req_DataEner();
                }
                break;
            case 854u:
                {
                    ValueSet.mZhiYinDatas = param1 as DotaMsgData.SerialsAudio;
                    ValueSet.DownLoadZhiYinSerial();
                }
                break;
            case 856u:
                {
                    ValueSet.mBanDuDatas = param1 as DotaMsgData.SerialsAudio;
                    ValueSet.DownLoadBanduSerial();
                }
                break;
            case 855u:
                {
                    ValueSet.mEnerDataes = param1 as DotaMsgData.UrlAndSerialMsg;
                    ValueSet.DownLoadEnerSerial();
                }
                break;
        }
    }

    public override string UIName()
    {
        return UIDefinit.UIMainScene_begin;
    }

    // Use this for initialization
    void Start()
    {
        ValueSet.Req_DataAR();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet();
    }

    public void OnLoaded(string assetName, object asset)
    {

    }

}
