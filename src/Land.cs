/*
 * Drives a screen for choosing a series and then an island. It builds one scrollable button per
 * series in ValueSet.mSeriAndEnery. Picking a series shows the island group (Land2, Land4, Land6
 * or Land8) that matches that series' land count, with stars, energy-stone markers and download
 * fills on each island. Tapping an island either starts its asset-bundle download or, once the
 * bundle is downloaded and its stone is shown, asks the server to load that level. Server replies
 * arrive through INotifier.OnReceiveData, update ValueSet, and then SerialClick redraws. Init must
 * run before OnShow, because it captures the panel width, builds the series buttons and registers
 * the four reply commands that OnDestroy removes.
 */
using System;
using DotaMsgData;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using YouKe.Data;

public class Land : UIBase, INotifier
{
    [SerializeField]Button mClose;
    [SerializeField]Button trans;
    //单选里面所布置的物体
    [SerializeField]Transform Land2;
    /// <summary>
    /// Each of Land2, Land4, Land6 and Land8 holds one button per island, for series with that many
    /// lands. SerialClick keeps exactly one of them active and renames its children to their land
    /// index.
    /// </summary>
    [SerializeField]Transform Land4;
    [SerializeField]Transform Land6;
    [SerializeField]Transform Land8;


    /// <summary>
    /// Scroll content that holds one button per series, placed 233 units apart; CreateSerial widens
    /// it when there are more than four series.
    /// </summary>
    [SerializeField]RectTransform showPanel;

    //单选同物体的不同物体
    [SerializeField]GameObject SerialCreate;
    /// <summary>
    /// Shows the star count from the latest successful star reply.
    /// </summary>
    [SerializeField]Text StarValue;

    /// <summary>
    /// Design width of showPanel, read in Init before CreateSerial resizes the panel, so every
    /// width calculation starts from the same base.
    /// </summary>
    private float panelX;

    /// <summary>
    /// Panel x position right after CreateSerial centres it; mCheckPosiChildX snaps relative to
    /// this origin.
    /// </summary>
    private float posiX;
    /// <summary>
    /// Returns to LoginedMain and hides this panel; Update also hands this to UpdateSet every
    /// frame.
    /// </summary>
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public override void Init()
    {

        // Must come before CreateSerial, which overwrites sizeDelta; reading it afterwards would
        // stack the extra width on top of an already widened panel.
        panelX = showPanel.sizeDelta.x;
        CreateSerial();
        // When scrolling stops, the panel is snapped so that a series button lines up on the
        // 233-unit grid.
        showPanel.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiChildX;
        mClose.onClick.AddListener(BackSet);
        // The same four commands are unregistered in OnDestroy, so keep both lists in step.
        GameServerMgr.GetInstance().RegisterNotifier((uint)CmdID.TEACHSING_RES_ENERYSEARCH_BACK, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)CmdID.TEACHSING_RES_LOADLANDLEVEL_BACK, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)CmdID.TEACHSING_RES_USERSTAR_BACK, this);
        GameServerMgr.GetInstance().RegisterNotifier((uint)CmdID.TEACHSING_BACK_UPDATALANDORIMAGE, this);

        // Listeners are added once, but each one reads the child's name only at click time, so the
        // renaming done in SerialClick decides which land index a click uses.
        AddChildListen(Land2);
        AddChildListen(Land4);
        AddChildListen(Land6);
        AddChildListen(Land8);
    }

    private void AddChildListen(Transform parent)
    {
        foreach (Transform get in parent)
        {
            get.GetComponent<Button>().onClick.AddListener(() => Click_Child(get));
        }
    }

    /// <summary>
    /// Starts the bundle download for one land of the selected series. The URL built here, WebUrl
    /// plus the platform path ending in "/", is the same string SerialClick puts in FillSet.UrlKey
    /// and the key checked in downloadProgress.
    /// </summary>
    private void DownLoadRes(int ClickChild)
    {
        string PathSub = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ClickChild].ABPath+"/";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PathSub = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ClickChild].ABPath + "IOS/";
        }
        string Url = AppConst.WebUrl + PathSub;


        // Skips the request if a download for this URL is already under way, so repeated taps do
        // not start a second one.
        if (!Singleton<GameManager>.Instance.downloadProgress.ContainsKey(Url)
            && !string.IsNullOrEmpty(PathSub))
        {
            Singleton<GameManager>.Instance.CheckExtractResource(PathSub);
        }

    }

    /// <summary>
    /// Flow on an island tap: store the land index, then download the bundle if it is missing. If
    /// it is present, refuse while the stone marker is hidden; otherwise send a level-load request,
    /// whose reply lands in Res_LoadLandLevel.
    /// </summary>
    void Click_Child(Transform getBtn)
    {
        // The button name is the land index that SerialClick assigned, for example "3" becomes
        // ChildSerialSelectLand 3.
        ValueSet.ChildSerialSelectLand = int.Parse(getBtn.name);
        
        
        string PathSub = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].ABPath;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PathSub = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].ABPath + "IOS";
        }

        PathSub +="/";
        if (!Singleton<GameManager>.Instance.CheckIsDowned(PathSub+""))
        {
            DownLoadRes(ValueSet.ChildSerialSelectLand);
        }
        else
        {
            // The stone marker is active only when SerialClick found isGetted set for this land,
            // so this tests whether the energy stone was already obtained.
            if (!getBtn.Find("Stone").gameObject.activeSelf)
            {
                Singleton<MessageTip>.Instance.Show("请先阅读获得能量石", null, -1f);
                return;
            }

            Req_LoadLandLevel toSee = new Req_LoadLandLevel();
            toSee.userID = ValueSet.TempUserId;
            toSee.serial = ValueSet.SerialSelectLand;
            toSee.childSerial = ValueSet.ChildSerialSelectLand;

            byte[] toSendByte = Serialization.Serialize(toSee);

            GameServerMgr.GetInstance().StartCorSend(toSendByte, (uint)CmdID.TEACHSING_REQ_LOADLANDLEVEL);
        }

    }
    //销毁时候需要进行的
    public override void OnDestroy()
    {
        // The manager may already be gone during shutdown, and then there is nothing to
        // unregister.
        if (GameServerMgr.GetInstance() != null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier((uint)CmdID.TEACHSING_RES_ENERYSEARCH_BACK, this);
            GameServerMgr.GetInstance().UnregisterNotifier((uint)CmdID.TEACHSING_RES_LOADLANDLEVEL_BACK, this);
            GameServerMgr.GetInstance().UnregisterNotifier((uint)CmdID.TEACHSING_RES_USERSTAR_BACK, this);
            GameServerMgr.GetInstance().UnregisterNotifier((uint)CmdID.TEACHSING_BACK_UPDATALANDORIMAGE, this);
        }
    }
    /// <summary>
    /// Each time the panel is shown it asks for the user's energy stones. It then either requests
    /// level data (isSmallMaster) or redraws the current series straight away.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        #region   獲取個人第一位的能量石信息幷發送
        Req_EnergyData reqEnergyData = new Req_EnergyData();
        reqEnergyData.userID = ValueSet.TempUserId;
        byte[] toSendByte;
        toSendByte = Serialization.Serialize(reqEnergyData);
        GameServerMgr.GetInstance().StartCorSend(toSendByte, (uint)CmdID.TEACHSING_REQ_USER_ENERGY_STONE);
        #endregion
        if (ValueSet.isSmallMaster())
        {
            ReqLevelData();
        }
        else
        {
            SerialClick(ValueSet.SerialSelectLand.ToString());
        }
    }
    //请求能量的数据
    private void ReqEnergyData()
    {
        // Sends TEACHSING_REQ_ENERYSEARCH; the list that comes back marks lands as obtained in
        // Res_EnergyDataSet.
        Req_EnergyData reqEnergyData = new Req_EnergyData();
        reqEnergyData.userID = ValueSet.TempUserId;
        byte[] toSendByte;
        toSendByte = Serialization.Serialize(reqEnergyData);
        GameServerMgr.GetInstance().StartCorSend(toSendByte, (uint)CmdID.TEACHSING_REQ_ENERYSEARCH);
    }

    //请求关卡数据
    private void ReqLevelData()
    {
        // Asks for level data of the current series and land selection under
        // TEACHSING_REQ_LOADLANDDATAR.
        Req_LoadLandLevel req_LoadLandLevel = new Req_LoadLandLevel();
        req_LoadLandLevel.userID = ValueSet.TempUserId;
        req_LoadLandLevel.serial = ValueSet.SerialSelectLand;
        req_LoadLandLevel.childSerial = ValueSet.ChildSerialSelectLand;

        byte[] toSendByte;
        toSendByte = Serialization.Serialize(req_LoadLandLevel);
        GameServerMgr.GetInstance().StartCorSend(toSendByte, (uint)CmdID.TEACHSING_REQ_LOADLANDDATAR);
    }
    //页面名称
    public override string UIName()
    {
        // Key used by UIManager to show and hide this panel.
        return "UI/Land";
    }

    /// <summary>
    /// Each param1 is cast with as, so it is null if the message type does not match the command.
    /// </summary>
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies that arrive while the panel is hidden are dropped without being stored.
        if (!isShow()) return;
        switch (cmdId)
        {
            case (uint)CmdID.TEACHSING_RES_ENERYSEARCH_BACK:
                DotaMsgData.Res_EnergyDataList mEnergyMsg = param1 as DotaMsgData.Res_EnergyDataList;
                Res_EnergyDataSet(mEnergyMsg);
                break;
            //单字段返回
            case (uint)CmdID.TEACHSING_RES_LOADLANDLEVEL_BACK:
                DefaultMsg mLevelBack = param1 as DefaultMsg;
                Res_LoadLandLevel(mLevelBack);
                break;
            case (uint)CmdID.TEACHSING_RES_USERSTAR_BACK:
                DefaultMsg mStarBack = param1 as DefaultMsg;
                Res_UserStar(mStarBack);
                break;
            case (uint)CmdID.TEACHSING_BACK_UPDATALANDORIMAGE:
                res_LandDatas getDatas = param1 as res_LandDatas;
                // Stored only on success, but energy data is requested either way, so the islands
                // still refresh after a failed update.
                if (getDatas.ret == 1)
                {
                    ValueSet.landdatas = getDatas;
                }
                ReqEnergyData();
                break;
        }
    }

    /// <summary>
    /// On success, detail carries the star count as text, parsed with int.Parse.
    /// </summary>
    private void Res_UserStar(DefaultMsg msgStar)
    {
        if (msgStar.ret == 1)
        {
            // Updates the logged-in record only when the viewed user is the logged-in user; the
            // cached user info is updated too if it exists, and the label shows whichever value
            // was written last.
            if (ValueSet.Temp_Login.IdGet == ValueSet.TempUserId)
            {
                ValueSet.Temp_Login.ZHDorYYX = int.Parse(msgStar.detail);
                StarValue.text = ValueSet.Temp_Login.ZHDorYYX.ToString();
            }
            if (ValueSet.getUserInfo(ValueSet.TempUserId) != null)
            {
                ValueSet.getUserInfo(ValueSet.TempUserId).ZHDorYYX = int.Parse(msgStar.detail);
                StarValue.text = ValueSet.getUserInfo(ValueSet.TempUserId).ZHDorYYX.ToString();
            }
        }
    }

    private void Res_LoadLandLevel(DefaultMsg getMsg)
    {
        // On success, detail holds the level number, which goes into LandLevelTemp before
        // ValueSet.LoadLandLevel is called.
        if (getMsg.ret == 1)
        {
            ValueSet.LandLevelTemp = int.Parse(getMsg.detail);
            ValueSet.LoadLandLevel();

        }
    }
    //返回测试的数据
    private void Res_EnergyDataSet(Res_EnergyDataList msg)
    {

        // Flags are only ever set here, never cleared, so lands obtained earlier stay marked.
        foreach (var item in msg.datas)
        {
            // Entries with serial -1 carry no land and are skipped.
            if (item.serial != -1)
            {
                ValueSet.mSeriAndEnery.mserials[item.serial].newlands[item.childSerial].isGetted = true;
            }

        }
        // Redraws the current series so that the new isGetted flags show as stone markers.
        SerialClick(ValueSet.SerialSelectLand.ToString());
    }


    //初始化AR的集合
    private void CreateSerial()
    {
        // Removes series buttons from an earlier build; only active children are destroyed, so
        // inactive ones stay.
        foreach (Transform get in showPanel)
        {
            if (get.gameObject.activeSelf)
                GameObject.Destroy(get.gameObject);
        }
        ;
        int count = ValueSet.mSeriAndEnery.mserials.Count ;
        // Four buttons fit the design width, and each extra series adds 233. For example, panelX
        // 932 with 6 series gives 932 + 2 × 233 = 1398.
        if (count>4)
        {
            float width = panelX + (count - 4) * 233f;
            showPanel.sizeDelta = new Vector2(width, showPanel.sizeDelta.y);
        }
        else
        {
            showPanel.sizeDelta = new Vector2(panelX, showPanel.sizeDelta.y);
        }
 
        Vector2 panelPos = showPanel.anchoredPosition;
        // Sets x to half the width (699 in the example above), which becomes the snapping origin
        // posiX.
        panelPos.x = showPanel.sizeDelta.x/2;
        showPanel.anchoredPosition = panelPos;

        posiX = panelPos.x;

        for (int i = 0; i < ValueSet.mSeriAndEnery.mserials.Count; i++)
        {
            GameObject ins = Instantiate(SerialCreate, showPanel);
            ins.SetActive(true);
            RectTransform rectTransform = ins.GetComponent<RectTransform>();
            //根据R修改位置
            Vector2 pos = rectTransform.anchoredPosition;
            // Button i is shifted 233 × i from the template position, the same step
            // mCheckPosiChildX snaps to.
            pos.x += 233 * i;
            rectTransform.anchoredPosition = pos;

            ins.transform.Find("pick").gameObject.SetActive(false);
            // SerialClick matches on this name and parses it back into the series index.
            ins.name = i.ToString();
            ins.GetComponent<Button>().onClick.AddListener(() => { SerialClick(ins.name); });
            ins.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[i].Name;

            // iOS bundles live under a separate "IOS/" path; the bundle file name itself does not
            // change with platform.
            string PathSub = ValueSet.mSeriAndEnery.mserials[i].ABABPath+"/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PathSub = ValueSet.mSeriAndEnery.mserials[i].ABABPath + "IOS/";
            }
            string BundleName = ValueSet.mSeriAndEnery.mserials[i].ABABPath + ".unity3d";
            string NameInAssetBundle = ValueSet.mSeriAndEnery.mserials[i].ImageNewLand;

            if (!string.IsNullOrEmpty(PathSub)
            && !string.IsNullOrEmpty(BundleName)
            && !string.IsNullOrEmpty(NameInAssetBundle))
            {
                // The order must match what DealLandImage reads: path, bundle name, asset name,
                // target Image.
                object[] sended = new object[]
                {
                    PathSub,
                    BundleName,
                    NameInAssetBundle,
                    rectTransform.GetComponent<Image>(),
                 };
                Singleton<GameManager>.Instance.CheckExtractResource(PathSub, DealLandImage, sended);
            }
        }

    }
    /// <summary>
    /// Highlights the chosen series button, stores it in SerialSelectLand, shows the island group
    /// matching its land count, and sets each island's stone, stars and download fill.
    /// </summary>
    private void SerialClick(string serialName)
    {
        // Every series button is switched to either its pick or its NoPick state, so exactly the
        // matching one looks selected.
        foreach (Transform get in showPanel)
        {
            if (get.name == serialName)
            {
                get.Find("pick").gameObject.SetActive(true);
                get.Find("NoPick").gameObject.SetActive(false);
            }
            else
            {
                get.Find("pick").gameObject.SetActive(false);
                get.Find("NoPick").gameObject.SetActive(true);
            }

        }

        //修改AR集合
        int serialInt = int.Parse(serialName);


        ValueSet.SerialSelectLand = serialInt;
        Transform choose = null;
        // Land counts of 2, 4, 6 or 8 choose the island group with the same number of children.
        int landCount = ValueSet.mSeriAndEnery.mserials[serialInt].newlands.Count;
        if (landCount == 2)
        {
            choose = Land2;
            showIsland(Land2);
        }
        if (landCount == 4)
        {
            choose = Land4;
            showIsland(Land4);
        }
        if (landCount == 6)
        {
            choose = Land6;
            showIsland(Land6);
        }
        if (landCount == 8)
        {
            choose = Land8;
            showIsland(Land8);
        }

        // t walks the group's children in hierarchy order and serves both as the land index and as
        // the new child name that Click_Child parses.
        int t = 0;
        foreach (Transform get in choose)
        {
            if(ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[t].isGetted)
            {
                get.transform.Find("Stone").gameObject.SetActive(true);
            }
            else
            {
                get.transform.Find("Stone").gameObject.SetActive(false);
            }
            

            get.name = t.ToString();
            // Turns on the first star children up to the star count; with star 2 and three star
            // icons, icons 0 and 1 are active and icon 2 is hidden.
            int star = ValueSet.GetLandStarSmall(serialInt, t);
            int i = 0;
            foreach(Transform getStar in get.Find("Star"))
            {
                if (i < star)
                {
                    getStar.gameObject.SetActive(true);
                }
                else
                {
                    getStar.gameObject.SetActive(false);
                }
                i++;
            }


            //检验是否下载
            string PathSub = ValueSet.mSeriAndEnery.mserials[serialInt].newlands[t].ABPath;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PathSub = ValueSet.mSeriAndEnery.mserials[serialInt].newlands[t].ABPath + "IOS";
            }
            PathSub += "/";
            // The fill shows while the land's bundle is not yet downloaded, and its UrlKey matches
            // the download URL used in DownLoadRes.
            get.Find("Fill").GetComponent<FillSet>().UrlKey = AppConst.WebUrl + PathSub;
            if (Singleton<GameManager>.Instance.CheckIsDowned(PathSub))
            {
                get.Find("Fill").gameObject.SetActive(false);
            }
            else
            {
                get.Find("Fill").gameObject.SetActive(true);
            }
            t++;
        }
        
    }

    /// <summary>
    /// Activates only the given group, then loads each island's large image from the series bundle,
    /// matching children to newlands by position.
    /// </summary>
    private void showIsland(Transform get)
    {
        if (Land2 == get)
        {
            Land2.gameObject.SetActive(true);
            Land4.gameObject.SetActive(false);
            Land6.gameObject.SetActive(false);
            Land8.gameObject.SetActive(false);
        }
        if (Land4 == get)
        {
            Land2.gameObject.SetActive(false);
            Land4.gameObject.SetActive(true);
            Land6.gameObject.SetActive(false);
            Land8.gameObject.SetActive(false);
        }
        if (Land6 == get)
        {
            Land2.gameObject.SetActive(false);
            Land4.gameObject.SetActive(false);
            Land6.gameObject.SetActive(true);
            Land8.gameObject.SetActive(false);
        }
        if (Land8 == get)
        {
            Land2.gameObject.SetActive(false);
            Land4.gameObject.SetActive(false);
            Land6.gameObject.SetActive(false);
            Land8.gameObject.SetActive(true);
        }
        int t = 0;
        // Child t gets the image named newlands[t].Image.
        foreach (Transform getLargeSmall in get)
        {
            //此处只负责大图展示
            string PathSub = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].ABABPath+"/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                PathSub = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].ABABPath + "IOS/";
            }
            string BundleName = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].ABABPath+".unity3d";
            string NameInAssetBundle = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[t].Image;
            if (!string.IsNullOrEmpty(PathSub)
            && !string.IsNullOrEmpty(BundleName)
            && !string.IsNullOrEmpty(NameInAssetBundle))
            {
                object[] sended = new object[]
                {
                    PathSub,
                    BundleName,
                    NameInAssetBundle,
                    getLargeSmall.GetComponent<Image>(),
                };
                Singleton<GameManager>.Instance.CheckExtractResource(PathSub, DealLandImage, sended);
            }
            t++;
        }
    }

    /// <summary>
    /// 处理加载的AR关卡
    /// </summary>
    /// <param name="sended">“0 添加的AB路径
    /// 1 ARNAMEBY
    /// 2 AR名字
    /// 3 Image”</param>
    private void DealLandImage(object[] sended)
    {
        // Loads the bundle, then assigns the named sprite to the Image that was passed in as the
        // fourth element.
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            (sended[3] as Image).sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }

    /// <summary>
    /// 给LandImage加标签
    /// </summary>
    /// <param name="path"></param>
    /// <param name="plus"></param>
    /// <returns></returns>
    private string dealWithPathPlus(string path, string plus)
    {
        // Inserts plus in front of ".png", so "a.png" with "_s" gives "a_s.png". The path must
        // contain ".png"; otherwise IndexOf returns -1 and Substring throws.
        int pos = path.IndexOf(".png");
        return path.Substring(0, pos) + plus + path.Substring(pos);
    }
    /// <summary>
    /// Snaps the panel to the nearest button slot. With posiX 699 and the panel at 420, (699 − 420)
    /// / 233 ≈ 1.2, which rounds to 1, so x becomes 699 − 233 = 466.
    /// </summary>
    public void mCheckPosiChildX(GameObject get)
    {
        int index = Mathf.RoundToInt((posiX - showPanel.anchoredPosition.x) / 233);
        Vector2 pos = showPanel.anchoredPosition;
        pos.x = posiX - 233 * index;
        showPanel.anchoredPosition = pos;
    }

    /// <summary>
    /// Cache of sprites built by LoadImage, keyed by the path string exactly as it was passed in.
    /// </summary>
    Dictionary<string, Sprite> loads = new Dictionary<string, Sprite>();
    private IEnumerator LoadImage(string path, Image image)
    {
        
        // A cached path is assigned at once without a request; failed loads are not cached, so
        // they are tried again next time.
        if (loads.ContainsKey(path))
        {
            image.sprite = loads[path];
        }
        else
        {
            WWW www;
            // A path that already contains a "file:" scheme (any case of the f) is used as it is;
            // other paths are treated as local files.
            if (path.Contains("ile:"))
            {
                www = new WWW(path);
            }
            else
            {
                www = new WWW("file://" + path);
            }
            yield return www;
            if (www != null && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                image.sprite = sprite;
                loads[path] = sprite;
            }
        }
    }

    void Start()
    {
        // The trans button opens the Energy panel for the currently selected series.
        trans.onClick.AddListener(transClick);
    }

    void transClick()
    {
        // Copies the selection into SerialSelect, so the Energy panel opens on the same series.
        ValueSet.SerialSelect = ValueSet.SerialSelectLand;
        Singleton<UIManager>.Instance.ShowUIPanel("UI/Energy");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
    void Update()
    {
        UpdateSet(BackSet);

    }
}
