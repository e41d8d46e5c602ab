/*
 * Main screen after login: it hosts a 3D character, buttons that lead to other panels, and three
 * pop-up panels that are moved onto their own canvases. Every navigation goes through
 * ChangeSceneSet, which only starts the character's exit animation and records the target name;
 * changeUI later shows that recorded panel and hides this one. Init registers for command 833 and
 * starts the data requests through ValueSet.Req_DataAR, and OnReceiveData stores family, AR and
 * audio data in ValueSet and starts further downloads. The character is loaded on first show
 * through IResourceListener.OnLoaded and reused after that.
 */
using DG.Tweening;
using DotaMsgData;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using YouKe.Data;

public class LoginedMain : UIBase, INotifier, IResourceListener
{
    [SerializeField]
    Transform canvas1, canvas2, canvas3;
    [SerializeField]
    GameObject People;

    /// <summary>
    /// Taken from the loaded character in OnLoaded, and switched on in OnShow and off in changeUI.
    /// </summary>
    Camera peopleCamer;
    [SerializeField]
    Button setting, changuser, familycenter, star, package, find;

    [SerializeField]
    StarClicked mStarShow;

    [SerializeField]
    Package mPackage;
    [SerializeField]
    Button ener, ar, zhiyin, bandu, yinyu;
    [SerializeField]
    GameObject panel1, panel2;
    [SerializeField]
    Panel3 panel3;    
    /// <summary>
    /// Target panel recorded by ChangeSceneSet and opened by changeUI. It stays empty until the
    /// first navigation.
    /// </summary>
    private string NameChange = "";

    public const string _changeUI = "changeUI";

    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(833, this);
        // Switches the canvas to camera space on Camera.main, so the UI is drawn through that
        // camera.
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        GetComponent<Canvas>().worldCamera = Camera.main;
        find.onClick.AddListener(LoadFind);

        // Starts the chain of data requests that OnReceiveData continues in case 853.
        ValueSet.Req_DataAR();
    }

    private void LoadFind()
    {
        ChangeSceneSet("UI/ARBookDynamic");
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier(813, this);
            GameServerMgr.GetInstance().UnregisterNotifier(833, this);
        }
    }

    public override string UIName()
    {
        return "UI/LoginedMain";
    }

    public override void ClearInput()
    {
        base.ClearInput();
    }

    public override void OnHide()
    {
        // All three pop-up panels are closed whenever this screen hides.
        panel1.gameObject.SetActive(false);
        panel2.gameObject.SetActive(false);
        panel3.gameObject.SetActive(false);
        base.OnHide();
    }

    /// <summary>
    /// send must hold at least four entries. send[0] is passed to both loads, send[1] is loaded
    /// first, send[2] second, and send[3] is the scene name.
    /// </summary>
    void LoadLevel(object[] send)
    {
        // 加载资源bundle
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[1].ToString(),
              (AssetBundle get) =>
              {
                  LoadLevelDo(send);
              });
    }

    void LoadLevelDo(object[] send)
    {
        // This runs only inside the first bundle's callback, so the scene loads after both bundles
        // are in.
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[2].ToString(),
           (AssetBundle get) =>
           {
               Singleton<MessageInit>.Instance.LoadEnergyDeal(send[3].ToString());
               SceneManager.LoadScene(send[3].ToString());
           });
    }

    public override void OnShow()
    {
        base.OnShow();
        // On first show the character prefab is loaded asynchronously and OnLoaded finishes the
        // setup. Later shows reuse the instance, reload it and turn its camera back on.
        if (People == null)
            Singleton<ResourcesManager>.Instance.Load("people/renwu", typeof(GameObject), this);
        else
        {
            People.GetComponent<renwuSet>().load();
            peopleCamer.enabled = true;
        }

        // With no login, only change-user is shown. A CHILD login shows only settings. Any other
        // role always shows change-user, and shows settings only when the login's id equals
        // ValueSet.TempUserId.
        if (ValueSet.Temp_Login == null)
        {
            changuser.gameObject.SetActive(true);
            setting.gameObject.SetActive(false);
        }
        else if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.CHILD.ToString())
        {
            changuser.gameObject.SetActive(false);
            setting.gameObject.SetActive(true);
        }
        else
        {
            if (ValueSet.Temp_Login.IdGet == ValueSet.TempUserId)
            {
                changuser.gameObject.SetActive(true);
                setting.gameObject.SetActive(true);
            }
            else
            {
                changuser.gameObject.SetActive(true);
                setting.gameObject.SetActive(false);
            }
        }
    }


    void Start()
    {
        // Family info is requested, and 813 registered, only when the login has a family.
        if (ValueSet.Temp_Login != null)
        {
            if (ValueSet.Temp_Login.HaveFamily)
            {
                var mem = new Req_FamilyInfo() { userid = ValueSet.Temp_Login.IdGet };
                GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(mem), 613);
                GameServerMgr.GetInstance().RegisterNotifier(813, this);
            }
        }
        changuser.onClick.AddListener(changuser_Click);
        familycenter.onClick.AddListener(familycenter_Click);
        star.onClick.AddListener(() => { star_Click(); });
        package.onClick.AddListener(() =>
         {
             mPackage.gameObject.SetActive(true);
         });
        setting.onClick.AddListener(setting_Click);
        ener.onClick.AddListener(() =>
        {
            ChangeSceneSet("UI/EnerBookDynamic");
        });
        ar.onClick.AddListener(() =>
        {
            ChangeSceneSet("UI/ARBookDynamic");
        });
        zhiyin.onClick.AddListener(() =>
        {
            ChangeSceneSet("UI/ZhiYinBookDynamic");
        });
        bandu.onClick.AddListener(() =>
        {
            ChangeSceneSet("UI/BanDuBookDynamic");
        });
    }
    
    void mLand_Click()
    {
        ChangeSceneSet("UI/ZhiYinBookDynamic");
    }
    /// <summary>
    /// panelGet must be panel1, panel2 or panel3's GameObject; anything else leaves canvasGet null.
    /// The panels not chosen go back under this transform first, and the chosen one is placed in
    /// its canvas. That canvas is then detached to the scene root and given a 1280x720 reference
    /// resolution that matches on height (matchWidthOrHeight 1).
    /// </summary>
    public void SetPanel(GameObject panelGet)
    {
        if (panelGet != panel1)
        {
            panel1.transform.SetParent(transform);
        }
        if (panelGet != panel2)
        {
            panel2.transform.SetParent(transform);
        }
        if (panelGet != panel3.gameObject)
        {
            panel3.transform.SetParent(transform);
        }
        Transform canvasGet = null;
        if (panelGet == panel1)
        {
            canvasGet = canvas1;
        }
        if (panelGet == panel2)
        {
            canvasGet = canvas2;
        }
        if (panelGet == panel3.gameObject)
        {
            canvasGet = canvas3;
        }
        // The canvas is parented here just before it receives the panel, and then released to the
        // scene root.
        canvasGet.SetParent(transform);
        panelGet.transform.SetParent(canvasGet);
        panelGet.SetActive(true);
        canvasGet.SetParent(null);
        CanvasScaler scale = canvasGet.GetComponent<CanvasScaler>();
        scale.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scale.referenceResolution = new Vector2(1280, 720);
        scale.matchWidthOrHeight = 1f;
        // Shake and Panel3 each have their own ShowSet, which runs after the panel is active.
        if (panelGet.GetComponent<Shake>() != null)
        {
            panelGet.GetComponent<Shake>().ShowSet();
        }
        if (panelGet.GetComponent<Panel3>() != null)
        {
            panelGet.GetComponent<Panel3>().ShowSet();
        }
    }

    void LoadEnergy()
    {
        ChangeSceneSet("UI/Energy");
    }

    void mEnergy_Click()
    {
        LoadEnergy();
    }

    void setting_Click()
    {
        // The settings button is hidden when Temp_Login is null (see OnShow), so it is read here
        // without a check. Guardian settings open only for a guardian looking at its own id; every
        // other case goes to child settings.
        if (ValueSet.Temp_Login.Charactor == StaticValue.Charactor.GURDIAR.ToString()
            && ValueSet.Temp_Login.IdGet == ValueSet.TempUserId)
            ChangeSceneSet("UI/GurdiarSetting");
        else
            ChangeSceneSet("UI/ChildSetting");
    }
    public void changeUI()
    {
        // Turns off the character camera, then swaps to the panel stored in NameChange.
        peopleCamer.enabled = false;
        Singleton<UIManager>.Instance.ShowUIPanel(NameChange);
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    /// <summary>
    /// Navigation is deferred: this only starts the exit animation and keeps the name for changeUI.
    /// A second call before changeUI replaces the name.
    /// </summary>
    void ChangeSceneSet(string NameGet)
    {
        People.GetComponent<renwuSet>().playTiaoChu();
        NameChange = NameGet;
    }

    void star_Click()
    {
        // The first click opens the star panel, whose OnEnable starts its fill. A click while it
        // is open runs In, and the panel deactivates itself once emptied.
        if (!mStarShow.gameObject.activeSelf)
        {
            mStarShow.gameObject.SetActive(true);
        }
        else
        {
            mStarShow.In();
        }
    }

    /// <summary>
    /// Each ChangeSceneSet call overwrites the stored name. So a login with no family ends at
    /// UI/MainScene_begin even with one or two children, and a login with a family and any other
    /// child count sets no target.
    /// </summary>
    void changuser_Click()
    {
        if (ValueSet.Temp_Login == null)
        {
            ChangeSceneSet("UI/MainScene_begin");
            return;
        }
        if (ValueSet.Temp_Login.childs.Count == 1)
        {
            ChangeSceneSet("UI/ChooseUser");
        }
        else if (ValueSet.Temp_Login.childs.Count == 2)
        {
            ChangeSceneSet("UI/ChooseUserTwoChild");
        }
        if (!ValueSet.Temp_Login.HaveFamily)
        {
            ChangeSceneSet("UI/MainScene_begin");
        }
    }

    void familycenter_Click()
    {
        if (ValueSet.Temp_Login == null)
        {
            ChangeSceneSet("UI/FamilyInterface");
            return;
        }
        if (ValueSet.Temp_Login != null)
        {
            if (ValueSet.Temp_Login.HaveFamily)
                ChangeSceneSet("UI/InfoFamilyGurdiar");
            else
                ChangeSceneSet("UI/FamilyInterface");
        }
    }

    void Update()
    {
        UpdateSet();
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 813:
                {
                    if (isShow() == false)
                        return;
                    Res_FamilyInfo dataGet = param1 as Res_FamilyInfo;
                    // The value "-1" is read as no family, which also clears HaveFamily on the
                    // login.
                    if (dataGet.familyid != "-1")
                    {
                        ValueSet.getFamilyInfo = dataGet;
                    }
                    else
                    {
                        ValueSet.getFamilyInfo = null;
                        ValueSet.Temp_Login.HaveFamily = false;
                    }
                }
                break;
            case 853:
                // AR data also sets the Lua web URL, then requests the Bandu, ZY and Ener data
                // sets in turn.
                ValueSet.mARDataes = param1 as UrlAndSerialMsg;
                LuaFramework.AppConst.WebUrl = ValueSet.mARDataes.url;
                ValueSet.DownLoadArSerial();
                ValueSet.Req_DataBandu();
                ValueSet.Req_DataZY();
                ValueSet.Req_DataEner();
                break;
            case 854:
                ValueSet.mZhiYinDatas = param1 as SerialsAudio;
                ValueSet.DownLoadZhiYinSerial();
                break;
            case 856:
                ValueSet.mBanDuDatas = param1 as SerialsAudio;
                ValueSet.DownLoadBanduSerial();
                break;
            case 855:
                ValueSet.mEnerDataes = param1 as UrlAndSerialMsg;
                ValueSet.DownLoadEnerSerial();
                break;
            case 833:

                break;
        }
    }

    public void OnLoaded(string assetName, object asset)
    {
        // Resource callback for the character: it instantiates the asset, parents it here and
        // keeps its child camera.
        People = Instantiate(asset as GameObject);
        People.transform.SetParent(transform);
        peopleCamer = People.GetComponentInChildren<Camera>();
    }
}

/// <summary>
/// Pop-up panel that ShowSet moves under parentNew. When disabled, it puts parentNew and itself
/// back under parent and runs getAction if one is set.
/// </summary>
public class Panel3 : MonoBehaviour
{
    [SerializeField]
    Transform parentNew, parent;

    public System.Action getAction;

    void Start()
    {

    }
    public void ShowSet()
    {
        transform.SetParent(parentNew);
    }
    private void OnEnable()
    {
    }
    private void OnDisable()
    {
        parentNew.SetParent(parent);
        transform.SetParent(parent);
        if (getAction != null)
            getAction();
    }

    void Update()
    {
    }
}
