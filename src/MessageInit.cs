/*
 * Switches scenes and sends end-of-level updates to the game server. Each Load* method records the
 * current and previous UI panel names and ValueSet.MapSelect before loading, either directly or
 * through the "Load" scene, so ShowUINow can later restore those panels. The End* methods fill a
 * DotaMsgData.Req_EnergyDataSet from ValueSet, serialize it and pass it to
 * GameServerMgr.StartCorSend with a numeric code. Awake also makes sure a MessageTip prefab is
 * loaded as a child that is kept across scene loads.
 */
using System;
using DefaultNamespace;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using YouKe.Data;
using Random = UnityEngine.Random;

public class MessageInit : Singleton<MessageInit>,IResourceListener
{

    [SerializeField]
    private GameObject messageTip;

    /// <summary>
    /// These are captured from ValueSet when a level loads, so ShowUINow works with the panels that
    /// were active at that moment.
    /// </summary>
    private string UINow;
    private string UIPast;

    /// <summary>
    /// This loads the "Load" scene rather than Level, and the target name is kept only in
    /// ValueSet.MapSelect.
    /// </summary>
    public void LoadLevelSyn(string Level)
    {
        DealLoadLevelEnergy(Level);
        UINow = ValueSet.UINow;
        UIPast = ValueSet.UILastOne;
        ValueSet.MapSelect = Level;
        SceneManager.LoadScene("Load");
    }

    public void EndLoadLevelAr()
    {
        byte[] strSend;
        DotaMsgData.Req_EnergyDataSet mLoadEnergy = new DotaMsgData.Req_EnergyDataSet();
        mLoadEnergy.userID = ValueSet.TempUserId;
        mLoadEnergy.serial = ValueSet.getSelect(ValueSet.DynaMode.AR);
        mLoadEnergy.childSerial = ValueSet.getSelect(ValueSet.DynaMode.AR, ValueSet.ImgMode.child);
        mLoadEnergy.isDelete = false;
        strSend = Serialization.Serialize(mLoadEnergy);
        GameServerMgr.GetInstance().StartCorSend(strSend, 651);
    }
    public void EndLoadLevelEnergy()
    {
        // Nothing is sent unless ValueSet.isSmallMaster() is true.
        if (!ValueSet.isSmallMaster())
            return;
        byte[] strSend;
        DotaMsgData.Req_EnergyDataSet mLoadEnergy = new DotaMsgData.Req_EnergyDataSet();
        mLoadEnergy.userID = ValueSet.TempUserId;
        mLoadEnergy.serial = ValueSet.getSelect(ValueSet.DynaMode.Energy);
        mLoadEnergy.childSerial = ValueSet.getSelect(ValueSet.DynaMode.Energy, ValueSet.ImgMode.child);
        mLoadEnergy.isDelete = false;
        strSend = Serialization.Serialize(mLoadEnergy);
        GameServerMgr.GetInstance().StartCorSend(strSend, 633);
    }
    void DealLoadLevelEnergy(string Level)
    {
        // ValueSet.loadEnergyTime is stamped with Time.time only when Level is the energy scene,
        // and every other level leaves it unchanged.
        var strEnergy = ValueSet.GetEnergyScenceName();
        if (Level == strEnergy)
        { ValueSet.loadEnergyTime = Time.time; }
    }
    public void LoadLevelDerect(string Level)
    {
        DealLoadLevelEnergy(Level);
        UINow = ValueSet.UINow;
        UIPast = ValueSet.UILastOne;
        ValueSet.MapSelect = Level;
        SceneManager.LoadScene(Level);
    }

    /// <summary>
    /// Unlike LoadLevelDerect, this method does not stamp the energy load time.
    /// </summary>
    public void LoadLevel(string Level)
    {
        UINow = ValueSet.UINow;
        UIPast = ValueSet.UILastOne;
        ValueSet.MapSelect = Level;
        SceneManager.LoadScene(Level);
    }
    /// <summary>
    /// It records the same state as LoadLevelDerect but loads no scene, so the caller must do that.
    /// </summary>
    public void LoadEnergyDeal(string Level)
    {
        DealLoadLevelEnergy(Level);
        UINow = ValueSet.UINow;
        UIPast = ValueSet.UILastOne;
        ValueSet.MapSelect = Level;
    }
    protected override void Awake()
    {
        base.Awake();
        // Only when no MessageTip exists does this object request the tip prefab and survive scene
        // loads. Otherwise the object is destroyed and nothing is loaded.
        if (Singleton<MessageTip>.Instance == null)
        {
            Singleton<ResourcesManager>.Instance.Load("UI/MessageTip/MessageTip", typeof(GameObject), this);
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

  public void EndDealWithLandSetKeep()
    {
        DotaMsgData.Req_EnergyDataSet mLoadEnergy = new DotaMsgData.Req_EnergyDataSet();
        mLoadEnergy.userID = ValueSet.TempUserId;
        mLoadEnergy.serial = ValueSet.SerialSelectLand;
        mLoadEnergy.childSerial = ValueSet.ChildSerialSelectLand;
        // Here isDelete is true and LevelLoad is sent unchanged from LandLevelTemp, while
        // EndDealWithLandSet rounds it up.
        mLoadEnergy.isDelete = true;
        mLoadEnergy.RYX = ValueSet.YRX_DieJia;
        mLoadEnergy.LevelLoad = ValueSet.LandLevelTemp;
        int getLevelNum = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].questions.Count;
        byte[] strSend;
        strSend = Serialization.Serialize(mLoadEnergy);
        GameServerMgr.GetInstance().StartCorSend(strSend, 633);
    }
    public void EndDealWithLandSet()
    {
        DotaMsgData.Req_EnergyDataSet mLoadEnergy = new DotaMsgData.Req_EnergyDataSet();
        mLoadEnergy.userID = ValueSet.TempUserId;
        mLoadEnergy.serial = ValueSet.SerialSelectLand;
        mLoadEnergy.childSerial = ValueSet.ChildSerialSelectLand;
        mLoadEnergy.isDelete = true;
        mLoadEnergy.RYX = ValueSet.YRX_DieJia;
        int getLevelNum= ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].questions.Count;
        // This rounds LandLevelTemp up to one of three checkpoints. With 10 questions, 10/3 = 3,
        // so level 2 sends 3. Level 4 is below 2*3 = 6, so it sends 20/3 = 6. Level 7 sends 9, the
        // last index.
        if (ValueSet.LandLevelTemp<getLevelNum/3)
        {
            mLoadEnergy.LevelLoad = getLevelNum / 3;
        }
        else if (ValueSet.LandLevelTemp<2*(getLevelNum/3))
        { 
            mLoadEnergy.LevelLoad = (2*getLevelNum) / 3;
        }
        else
        {
            mLoadEnergy.LevelLoad = getLevelNum-1;
        }
        byte[] strSend;
        strSend = Serialization.Serialize(mLoadEnergy);
        GameServerMgr.GetInstance().StartCorSend(strSend, 633);
    }

    public void BackKJ_1Syn()
    {
        if (ValueSet.isEnterAr)
        { ValueSet.isEnterAr = false; }
        // ValueSet.YRX_DieJia and LoadLanded are cleared before returning to "KJ" through the Load
        // scene, and BackKJDerect does the same but loads "KJ" directly.
        ValueSet.YRX_DieJia = 0;
        ValueSet.LoadLanded = false;
        ValueSet.MapSelect = "KJ";
        SceneManager.LoadScene("Load");
    }
    public void BackKJDerect()
    {
        if (ValueSet.isEnterAr)
        { ValueSet.isEnterAr = false; }
        ValueSet.YRX_DieJia = 0;
        ValueSet.LoadLanded = false;
        ValueSet.MapSelect = "KJ";
        SceneManager.LoadScene(ValueSet.MapSelect);
    }
    public void ShowUINow()
    {
        var strGet="";
        if (ValueSet.Temp_Login == null)
        {
            strGet = "UI/MainScene_begin";
        }
        else
        {
            
            strGet = "UI/MainScene_begin";
        }
        var strTemp = ValueSet.UINow;
        // The base main panel is shown first, then the panel in ValueSet.UINow. After that the
        // UIPast panel captured at the last load is hidden and stored as ValueSet.UILastOne.
        Singleton<UIManager>.Instance.ShowUIPanel(strGet);
        Singleton<UIManager>.Instance.ShowUIPanel(strTemp);
        Singleton<UIManager>.Instance.HideUIPanel(UIPast);
        ValueSet.UILastOne = UIPast;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void IResourceListener.OnLoaded(string assetName, object asset)
    {
        // This receives the prefab requested in Awake and instantiates it under this object, which
        // DontDestroyOnLoad keeps across scenes.
        this.messageTip = asset as GameObject;
        Instantiate(messageTip, transform);
    }
}
