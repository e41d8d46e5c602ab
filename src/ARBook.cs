/*
 * Drives an AR book menu: at Start it fills button labels from the first entry of
 * ValueSet.mSeriAndEnery.mserials, selects the first series and first child tab, and wires every
 * button. Series and child buttons toggle child objects named Pick/NoPick or Picked/PickedNo so
 * that one of each pair shows as chosen, and the child tabs also swap which main button is
 * visible. Scene loading goes through LoadLevel and then LoadLevelDo, which chain two LoadSource
 * bundle loads and then switch scenes. Both read a four-item array holding the folder, the bundle,
 * the scene bundle and the scene name.
 */
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;
using CytaTia.CrossGame.Proto;
using UnityEngine.SceneManagement;


public class ARBook : UIBase
{
    /// <summary>
    /// ser1, ser2, chid1 and chid2 need child objects with the exact names passed to Find; Find
    /// returns null otherwise and the following .gameObject access throws.
    /// </summary>
    [SerializeField]
    Button back, ser1, ser2, chid1, chid2, main1, main2, loadAr3;

    /// <summary>
    /// Marks the first series as picked and the second as not; the ser2 listener in Start does the
    /// mirror image.
    /// </summary>
    private void ser1_Click()
    {
        ser1.transform.Find("Pick").gameObject.SetActive(true);
        ser1.transform.Find("NoPick").gameObject.SetActive(false);
        ser2.transform.Find("Pick").gameObject.SetActive(false);
        ser2.transform.Find("NoPick").gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects the first child tab and shows only main1, so one main button is visible at a time;
    /// the chid2 listener mirrors this with main2.
    /// </summary>
    private void chid1_Clck()
    {
        chid1.transform.Find("Picked").gameObject.SetActive(true);
        chid1.transform.Find("PickedNo").gameObject.SetActive(false);
        chid2.transform.Find("Picked").gameObject.SetActive(false);
        chid2.transform.Find("PickedNo").gameObject.SetActive(true);
        main1.gameObject.SetActive(true);
        main2.gameObject.SetActive(false);
    }

    private void LoadAr3()
    {
        // Index 0 is the bundle folder, 1 the first bundle, 2 the scene bundle and 3 the scene
        // name, matching how LoadLevel and LoadLevelDo read them.
        object[] send = { "renwu/", "Load.unity3d", "Loadscene.unity3d", "p0" };
        LoadLevel(send);
    }


    private void LoadLevel(object[] send)
    {
        // The scene bundle is requested only inside this load's callback, so send[1] finishes
        // loading before send[2] starts.
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[1].ToString(), (get) =>
        {
            LoadLevelDo(send);
        });
    }

    private void LoadLevelDo(object[] send)
    {
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[2].ToString(), (get) =>
        {
            // MessageInit.LoadEnergyDeal gets the scene name before SceneManager.LoadScene
            // switches to that same scene.
            Singleton<MessageInit>.Instance.LoadEnergyDeal(send[3].ToString());
            SceneManager.LoadScene(send[3].ToString());
        });
    }

    private void LoadName()
    {
        // Needs mserials to have at least one entry and its ars list at least two; fewer raise an
        // index error during Start.
        ser1.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[0].arName;

        chid1.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[0].ars[0].ChildSerilName;

        chid2.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[0].ars[1].ChildSerilName;

        main1.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[0].ars[0].ChildSerilName;

        main2.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[0].ars[1].ChildSerilName;
    }

    void Start()
    {
        LoadName();
        loadAr3.onClick.AddListener(LoadAr3);

        back.onClick.AddListener(Back);

        // The first selection is applied directly, before the listeners are added, so the menu
        // opens with the first series and first child tab chosen.
        ser1_Click();
        chid1_Clck();


        ser1.onClick.AddListener(ser1_Click);

        ser2.onClick.AddListener(() =>
        {
            ser2.transform.Find("Pick").gameObject.SetActive(true);
            ser2.transform.Find("NoPick").gameObject.SetActive(false);
            ser1.transform.Find("Pick").gameObject.SetActive(false);
            ser1.transform.Find("NoPick").gameObject.SetActive(true);
        });

        chid1.onClick.AddListener(chid1_Clck);

        chid2.onClick.AddListener(() =>
        {
            chid2.transform.Find("Picked").gameObject.SetActive(true);
            chid2.transform.Find("PickedNo").gameObject.SetActive(false);
            chid1.transform.Find("Picked").gameObject.SetActive(false);
            chid1.transform.Find("PickedNo").gameObject.SetActive(true);
            main1.gameObject.SetActive(false);
            main2.gameObject.SetActive(true);
        });

        main1.onClick.AddListener(() =>
        {
            // main1 takes the two-stage bundle route, while main2 below hands its scene name
            // straight to MessageInit.LoadLevelDerect without loading bundles here.
            object[] send = {"arpackage1/","arpackage1.unity3d", "arpackage1scene.unity3d", "KLTJ_zhuluoji-baieji" };
            LoadLevel(send);
        });
        main2.onClick.AddListener(() =>
        {
            Singleton<MessageInit>.Instance.LoadLevelDerect("KLTJ_sandieji-zhuluoji");
        });
    }

    /// <summary>
    /// Builds the same four-item array from energys[bookNum].ABPath and hands it, with LoadLevel as
    /// the callback, to GameManager.CheckExtractResource. For an ABPath of "books/b1" on a non-iOS
    /// platform, the folder is "books/b1/AR/" and the bundle is "books/b1ar.unity3d".
    /// </summary>
    private void LoadBookAR(int bookNum)
    {

        string sceneName = "AR";
        string bundleFolder = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "/AR/";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS the bundle folder has an extra "IOS" folder.
            bundleFolder = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "IOS/AR//";
        }

        string bundleName = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "ar.unity3d";
        string sceneBundleName = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "arscene.unity3d";

        // sceneName is always "AR", and every path has text added, so all four checks pass here.
        if (!string.IsNullOrEmpty(sceneName) && !string.IsNullOrEmpty(bundleFolder) && !string.IsNullOrEmpty(bundleName) && !string.IsNullOrEmpty(sceneBundleName))
        {

            object[] send = { bundleFolder, bundleName, sceneBundleName, sceneName };
            Singleton<GameManager>.Instance.CheckExtractResource(bundleFolder, LoadLevel, send, true);
        }
    }

    void Update()
    {

    }

    public override string UIName()
    {
        return "UI/ARBook";
    }
    public override void Init()
    {
    }

    public override void OnDestroy()
    {

    }


}
