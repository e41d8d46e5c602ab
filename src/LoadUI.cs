/*
 * Loads the UI panel prefabs through ResourcesManager and registers one inactive instance of each
 * with UIManager. LoadALL runs from Start, requests each panel by its "UI/..." name with this
 * object as the listener, and ends by calling LoadLater for the remaining panels. ResourcesManager
 * hands each loaded asset back to OnLoaded, which skips names UIManager already holds, clones the
 * prefab and passes the clone's UIBase to AddUI. The names used here are the same strings panels
 * pass to ShowUIPanel and HideUIPanel and return from UIName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadUI : Singleton<LoadUI>, IResourceListener
{
    /// <summary>
    /// 资源加载完成之后的回调
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="asset"></param>
    public void OnLoaded(string assetName, object asset)
    {
        // A name already in nameUIDict is skipped, so a panel requested twice, as "UI/Login" is,
        // is not cloned again once it is registered there.
        if (!Singleton<UIManager>.Instance.nameUIDict.ContainsKey(assetName))
        {
            //拿到资源
            GameObject uiResource = asset as GameObject;
            if (uiResource == null)
            {
                return;
            }
            // The loaded prefab is deactivated before cloning, so the clone also starts inactive
            // and its Awake does not run until UIManager shows it; assets that are not GameObjects
            // are ignored.
            uiResource.SetActive(false);
            //克隆预制体
            GameObject uiItem = GameObject.Instantiate(uiResource);
            //添加管理
            Singleton<UIManager>.Instance.AddUI(uiItem.GetComponent<UIBase>());
        }
    }

    // Use this for initialization
    void Start()
    {
        LoadALL();
    }

    private void LoadALL()
    {
        Singleton<ResourcesManager>.Instance.Load("UI/Login", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Register", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/LoginedMain", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Login", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/LoginFoget", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/LoginFogetLock", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/LoginSurePass", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/LoginSurePassLock", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Famliy_gurdiar", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Famliy_HuiZhang", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ChooseUser", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ChooseUserTwoChild", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/FamilyInterface", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/CreateFamilyChild", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/InfoFamilyGurdiar", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/InfoFamilyChild", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/InviteFamilymem", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/MessageShow", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/BeInvitedToFamily", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/JionFamily", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Head_Child", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/GurdiarSetting", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ChangeFamilyName", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/FamilyMemManager", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/InfoMyChild", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/InfoGurdiar", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ChildSetting", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/SetLock", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/AddFamilyChose", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Add_Child", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Head_SelfFamilyInfo", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ChangPass", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/SetLockAgain", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/RegisterBindPhone", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/SetLockTime", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ChooseUserGuest", typeof(GameObject), this);
        // The second group of panels is requested right after the first; LoadLater is public, so
        // it can also be called on its own.
        LoadLater();
    }
    public void LoadLater()
    {
        Singleton<ResourcesManager>.Instance.Load("UI/MainScene", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Energy", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/Land", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ARBookDynamic", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/SetFile", typeof(GameObject), this);
        Singleton<ResourcesManager>.Instance.Load("UI/ZhiYinBookDynamic", typeof(GameObject), this);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
