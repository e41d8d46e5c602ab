/*
 * Builds and drives a two-level picker screen: a vertical column of series tiles (165 units per
 * row) and a horizontal row of child tiles (225 units per column) for the selected series, plus a
 * large main image. Series tiles are built once, after a short delay. A series click rebuilds the
 * child row, and a child click highlights that tile, may start a download and updates the main
 * image. Selection indices live in the static ValueSet.SerialSelect and
 * ValueSet.ChildSerialSelect, so they persist across panel shows. Images come asynchronously from
 * asset bundles. Clicking the main image loads the selected child's bundles and switches to its
 * scene. Server replies arrive through INotifier.OnReceiveData and are ignored while the panel is
 * hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DotaMsgData;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using MessageDefine;
using LuaFramework;

public class Energy : UIBase, INotifier
{

    /// <summary>
    /// Sprite cache keyed by path, filled only by LoadImage after a successful load.
    /// </summary>
    private Dictionary<string, Sprite> loads = new Dictionary<string, Sprite>();

    [SerializeField]
    private Button mback;
    [SerializeField]
    private Transform serial1;

    [SerializeField]
    private Transform serial2;

    [SerializeField]
    private Transform childSer1;

    [SerializeField]
    private Transform childSer2;

    [SerializeField]
    private RectTransform panelSer;

    [SerializeField]
    private RectTransform panelChild;

    [SerializeField]
    private Image main;

    [SerializeField]
    private ShowLRSet left;

    [SerializeField]
    private ShowLRSet right;

    /// <summary>
    /// Main image's sprite captured in Init, before any bundle sprite replaces it.
    /// </summary>
    private Sprite defaltMain;

    /// <summary>
    /// Captured in Init; creatChild resets panelChild to this width before adding 225 per child
    /// beyond four.
    /// </summary>
    private float widthChildSer;//Child总宽度

    /// <summary>
    /// Anchored x that mCheckPosiChildX snaps against; 0 when four or fewer children fit without
    /// scrolling.
    /// </summary>
    private float posiChildSerX;//Child定位点

    /// <summary>
    /// Anchored y that mCheckPosiSerialY snaps against; only set when more than three series tiles
    /// are shown, otherwise it keeps its default 0.
    /// </summary>
    private float posiSerY;//Ser定位点

    /// <summary>
    /// Set at the end of CreatSerial; SelectSerial polls it so a server reply cannot select a
    /// series before the tiles exist.
    /// </summary>
    private bool created = false;


    /// <summary>
    /// Rebuilds the series column. Active children are destroyed, while the inactive template
    /// stays.
    /// </summary>
    private void CreatSerial()
    {
        foreach (Transform trans in panelSer)
        {
            if (trans.gameObject.activeSelf)
            {
                Destroy(trans.gameObject);
            }
        }
        // The list count is overwritten at once; the variable is reused to count the series whose
        // isShowEnergy is false.
        int GetChildCount = ValueSet.mSeriAndEnery.mserials.Count;
        GetChildCount = 0;
        bool isFirst = false;
        for (int i = 0; i < ValueSet.mSeriAndEnery.mserials.Count; i++)
        {
            if (!ValueSet.mSeriAndEnery.mserials[i].isShowEnergy)
            {
                // The first series not flagged isShowEnergy becomes the selection, so any earlier
                // SerialSelect is replaced on each rebuild.
                if (!isFirst)
                {
                    isFirst = true;
                    ValueSet.SerialSelect = i;
                }
                GetChildCount++;
            }
        }
        // Grows the panel by 165 per tile beyond three and moves it down by half that, keeping the
        // top edge in place; for 5 tiles the height grows by 330 and y drops by 165.
        if (GetChildCount > 3)
        {
            Vector2 v2 = panelSer.sizeDelta;
            v2.y += (GetChildCount - 3) * 165;
            panelSer.sizeDelta = v2;
            v2 = panelSer.anchoredPosition;
            v2.y -= (GetChildCount - 3) * 165f / 2f;
            panelSer.anchoredPosition = v2;
            posiSerY = v2.y;
        }

        GetChildCount = ValueSet.mSeriAndEnery.mserials.Count;
        int childCount = 0;
        for (int i = 0; i < GetChildCount; i++)
        {
            if (ValueSet.mSeriAndEnery.mserials[i].isShowEnergy == false)
            {
                Transform item = GameObject.Instantiate(serial1, panelSer);
                item.position = serial1.position;
                item.gameObject.SetActive(true);
                // The tile is named by its index in mserials, not by its row, so Serial_Cilck can
                // parse the name straight back into a series index.
                item.name = i.ToString();

                item.Find("Pick").gameObject.SetActive(false);
                item.Find("NoPick").gameObject.SetActive(true);

                item.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[i].Name;

                string folderName0 = ValueSet.mSeriAndEnery.mserials[i].ABABPath + "/";
                // On iPhone the bundle folder is ABABPath followed by "IOS/" instead of "/".
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    folderName0 = ValueSet.mSeriAndEnery.mserials[i].ABABPath + "IOS/";
                }
                string fileName = ValueSet.mSeriAndEnery.mserials[i].ABABPath + ".unity3d";
                string name = ValueSet.mSeriAndEnery.mserials[i].ImageEnergy;
                if (!string.IsNullOrEmpty(folderName0) && !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(name))
                {
                    // Array layout expected by DealLoadedSerial: folder, file, asset name, tile.
                    object[] send = { folderName0, fileName, name, item };
                    Singleton<DoDelay>.Instance.BeginCheckCallBack(folderName0, send, DealLoadedSerial);
                }

                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Serial_Cilck(item.name);
                });

                RectTransform rtCopy = item as RectTransform;
                Vector2 v2 = rtCopy.anchoredPosition;

                // childCount counts only the tiles placed so far, so hidden series leave no gaps
                // in the 165 spacing.
                v2.y -= childCount * 165;
                childCount++;
                rtCopy.anchoredPosition = v2;
            }
        }
        created = true;
        // Selecting here builds the child row for the first visible series.
        Serial_Cilck(ValueSet.SerialSelect.ToString());
    }

    /// <summary>
    /// Registers for server commands 832 and 852 and records the starting sprite and child-panel
    /// width used as baselines later.
    /// </summary>
    override public void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(832, this);
        GameServerMgr.GetInstance().RegisterNotifier(852, this);

        defaltMain = main.sprite;
        widthChildSer = panelChild.sizeDelta.x;
    }

    /// <summary>
    /// Loads the bundle named by sended[1] from folder sended[0], then loads the sprite sended[2]
    /// into the tile's "Image" child.
    /// </summary>
    private void DealLoadedSerial(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            Image img = (sended[3] as Transform).Find("Image").GetComponent<Image>();
            Singleton<DoDelay>.Instance.LoadImg(get, img, sended[2].ToString());
        });
    }

    /// <summary>
    /// Same layout as DealLoadedSerial, but it sets the sprite on the tile's own Image.
    /// </summary>
    private void DealLoaded(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            // The tile may already have been destroyed by ClearChildSer before the bundle arrives;
            // UnityEngine.Object's equality treats a destroyed object as null, so the callback
            // exits.
            if ((sended[3] as Transform) == null)
            {
                return;
            }
            (sended[3] as Transform).GetComponent<Image>().sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }

    //进入皮肤码1
    private void LoadEnergLevel(object[] send)
    {
        // send holds folder, main bundle, scene bundle, scene name; the main bundle is loaded
        // first and LoadLevelDo runs only from its callback.
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[1].ToString(), (AssetBundle get) =>
        {
            LoadLevelDo(send);
        });
    }

    //进入皮肤码2
    private void LoadLevelDo(object[] send)
    {
        // Loads the scene bundle from send[2]; only after it is loaded does it call LoadEnergyDeal
        // and switch to the scene named send[3].
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[2].ToString(), (AssetBundle get) =>
        {
            Singleton<MessageInit>.Instance.LoadEnergyDeal(send[3].ToString());
            SceneManager.LoadScene(send[3].ToString());
        });
    }

    /// <summary>
    /// Serves two array shapes: six elements (from the selected child) set sended[5], the main
    /// image, to sprite sended[4]; four elements set sended[3] to sprite sended[2].
    /// </summary>
    private void LoadPickedAndMain(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            if (sended.Length > 5)//加载主屏 
            {
                (sended[5] as Image).sprite = get.LoadAsset<Sprite>(sended[4].ToString());
            }
            else//加载Picked
            {
                (sended[3] as Image).sprite = get.LoadAsset<Sprite>(sended[2].ToString());
            }
        });
    }

    #region Click
    //系列点击切换
    private void Serial_Cilck(string clickedName)
    {
        // Only active tiles are considered, which skips the inactive template. If no tile name
        // matches, SerialSelect keeps its old value.
        foreach (Transform trans in panelSer)
        {
            if (trans.gameObject.activeSelf)
            {
                if (trans.name == clickedName)
                {
                    ValueSet.SerialSelect = int.Parse(clickedName);
                    if (!trans.Find("Pick").gameObject.activeSelf)
                    {
                        trans.Find("Pick").gameObject.SetActive(true);
                    }
                    if (trans.Find("NoPick").gameObject.activeSelf)
                    {
                        trans.Find("NoPick").gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (trans.Find("Pick").gameObject.activeSelf)
                    {
                        trans.Find("Pick").gameObject.SetActive(false);
                    }
                    if (!trans.Find("NoPick").gameObject.activeSelf)
                    {
                        trans.Find("NoPick").gameObject.SetActive(true);
                    }
                }
            }
        }

        // The child row is rebuilt after each series click, even when the same series is clicked
        // again.
        StartCoroutine(creatChild(clickedName));
    }

    /// <summary>
    /// Resizes panelChild first, then waits, clears the old tiles and builds one tile per entry in
    /// the series' energys list.
    /// </summary>
    private IEnumerator creatChild(string clickedName)
    {
        Vector2 size = panelChild.sizeDelta;
        size.x = widthChildSer;
        panelChild.sizeDelta = size;
        panelChild.anchoredPosition = Vector2.zero;

        int click = int.Parse(clickedName);

        int GetChildCount = ValueSet.mSeriAndEnery.mserials[click].energys.Count;
        // Widens the row by 225 per child beyond four and shifts it right by half that; for 6
        // children the width grows by 450 and x moves by 225. The left and right arrows show only
        // in this case.
        if (GetChildCount > 4)
        {
            size = panelChild.sizeDelta;
            size.x += (GetChildCount - 4) * 225;
            panelChild.sizeDelta = size;
            Vector2 v2 = panelChild.anchoredPosition;
            v2.x += (GetChildCount - 4) * 225f / 2f;
            panelChild.anchoredPosition = v2;
            posiChildSerX = v2.x;

            left.gameObject.SetActive(true);
            right.gameObject.SetActive(true);
        }
        else
        {
            posiChildSerX = 0;
            left.gameObject.SetActive(false);
            right.gameObject.SetActive(false);
        }

        // The old tiles are cleared after the wait, so a second selection within it does not
        // leave both rows. Destroy is deferred to the end of the frame; chekChildFirst's wait lets
        // them go before the child index in childSerial_Click counts panelChild's children.
        yield return new WaitForSeconds(0.1f);
        ClearChildSer();

        for (int i = 0; i < GetChildCount; i++)
        {
            Transform item = GameObject.Instantiate(childSer1, panelChild);
            item.position = childSer1.position;
            item.gameObject.SetActive(true);
            item.name = i.ToString();
            // Every new tile starts unpicked; chekChildFirst marks the selected one afterwards.
            item.Find("Picked").gameObject.SetActive(false);

            RectTransform rtCopy = item as RectTransform;
            Vector2 v2 = rtCopy.anchoredPosition;
            // Tiles are placed 225 apart, starting from the template's position.
            v2.x += i * 225;
            rtCopy.anchoredPosition = v2;
            //解锁
            if (ValueSet.mSeriAndEnery.mserials[click].newlands.Count > i)
            {
                bool isGetedMineral = ValueSet.mSeriAndEnery.mserials[click].newlands[i].isGetted;
                // The "zuanshi" marker is hidden whether or not a newlands entry exists for this
                // index.
                item.Find("zuanshi").gameObject.SetActive(false);
            }
            else
            {
                item.Find("zuanshi").gameObject.SetActive(false);
            }
            //检测下载item
            string folderName0 = ValueSet.mSeriAndEnery.mserials[click].energys[i].ABPath + "/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                folderName0 = ValueSet.mSeriAndEnery.mserials[click].energys[i].ABPath + "IOS/";
            }
            // The fill element gets the download URL for this child's own folder (ABPath), and it
            // is hidden when that folder is already downloaded.
            item.Find("Fill").GetComponent<FillSet>().UrlKey = AppConst.WebUrl + folderName0;
            if (Singleton<GameManager>.Instance.CheckIsDowned(folderName0))
            {
                item.Find("Fill").gameObject.SetActive(false);
            }
            item.Find("Name").GetComponent<Text>().text = ValueSet.mSeriAndEnery.mserials[click].energys[i].ChildSerilName;
            // Thumbnails come from the series bundle (ABABPath), not from the child's own bundle.
            string folderName = ValueSet.mSeriAndEnery.mserials[click].ABABPath + "/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                folderName = ValueSet.mSeriAndEnery.mserials[click].ABABPath + "IOS/";
            }
            string fileName = ValueSet.mSeriAndEnery.mserials[click].ABABPath + ".unity3d";
            string name = ValueSet.mSeriAndEnery.mserials[click].energys[i].Image;
            if (!string.IsNullOrEmpty(folderName) && !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(name))
            {
                object[] sended = { folderName, fileName, name, item };
                Singleton<DoDelay>.Instance.BeginCheckCallBack(folderName, sended, DealLoaded);
            }
            item.name = i.ToString();
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                SetJudgeChild(item.name);
            });
        }
        // After the tiles exist, the stored child selection is reapplied without checking its
        // download.
        yield return new WaitForFixedUpdate();
        StartCoroutine(chekChildFirst());
    }

    private IEnumerator chekChildFirst()
    {
        yield return new WaitForSeconds(0.1f);
        SetJudgeChild(ValueSet.ChildSerialSelect.ToString(), false);
    }

    //设置选中的儿童系列
    private void SetJudgeChild(string childName, bool checkRes = true)
    {
        int ClickChild = int.Parse(childName);
        ValueSet.ChildSerialSelect = ClickChild;
        //检测资源
        if (checkRes)
        {
            // ChildSerialSelect here is the clicked tile's index, so it lies within energys.
            string folderName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].ABPath + "/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                folderName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].ABPath + "IOS/";
            }
            if (!Singleton<GameManager>.Instance.CheckIsDowned(folderName0))
            {
                DownLoadRes(ClickChild);
            }
        }

        childSerial_Click(childName);
    }

    /// <summary>
    /// Starts extraction of the child's folder unless GameManager.downloadProgress already has an
    /// entry for its URL, so repeated clicks do not queue it twice.
    /// </summary>
    private void DownLoadRes(int ClickChild)
    {
        string folderName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ClickChild].ABPath + "/";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            folderName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ClickChild].ABPath + "IOS/";
        }
        string url = AppConst.WebUrl + folderName0;
        if (!Singleton<GameManager>.Instance.downloadProgress.ContainsKey(url))
        {

            if (!string.IsNullOrEmpty(folderName0))
            {
                Singleton<GameManager>.Instance.CheckExtractResource(folderName0, null, null, true);
            }
        }
    }

    //儿童系列点击切换
    private void childSerial_Click(string childName)
    {
        int i = 0;
        int serial = ValueSet.SerialSelect;
        int mseriesCount = ValueSet.mSeriAndEnery.mserials[serial].energys.Count;
        // Clamps an out-of-range index to the last child; with 3 children a stored 5 becomes "2".
        // With no children it becomes "-1" and no tile matches.
        if (int.Parse(childName) >= mseriesCount)
        {
            childName = (mseriesCount - 1).ToString();
        }
        // i counts the active children of panelChild, so tile names must follow child order; the
        // inactive templates that ClearChildSer keeps are skipped.
        foreach (Transform trans in panelChild)
        {
            if (!trans.gameObject.activeSelf) continue;
            Image img = trans.GetComponent<Image>();
            if (i.ToString() == childName)
            {
                ValueSet.SerialSelect = serial;
                ValueSet.ChildSerialSelect = i;
                trans.Find("Picked").gameObject.SetActive(true);
                trans.Find("PickedNo").gameObject.SetActive(false);

                string folderName = ValueSet.mSeriAndEnery.mserials[serial].ABABPath + "/";
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    folderName = ValueSet.mSeriAndEnery.mserials[serial].ABABPath + "IOS/";
                }

                string fileName = ValueSet.mSeriAndEnery.mserials[serial].ABABPath + ".unity3d";
                // This non-empty placeholder only passes the check below; the six-element array
                // takes the main-image branch in LoadPickedAndMain, which reads nameMain instead.
                string name = "-";
                main.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[i].ChildSerilName;
                string nameMain = ValueSet.mSeriAndEnery.mserials[serial].energys[i].ImageMain;
                if (!string.IsNullOrEmpty(folderName) && !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(nameMain))
                {
                    // Six elements: folder, file, placeholder, tile image, main sprite name, main
                    // image.
                    object[] sended = { folderName, fileName, name, img, nameMain, main };
                    Singleton<DoDelay>.Instance.BeginCheckCallBack(folderName, sended, LoadPickedAndMain);
                }
            }
            else
            {
                trans.Find("Picked").gameObject.SetActive(false);
                trans.Find("PickedNo").gameObject.SetActive(true);

                string folderName = ValueSet.mSeriAndEnery.mserials[serial].ABABPath + "/";
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    folderName = ValueSet.mSeriAndEnery.mserials[serial].ABABPath + "IOS/";
                }
                string fileName = ValueSet.mSeriAndEnery.mserials[serial].ABABPath + ".unity3d";
                string name = ValueSet.mSeriAndEnery.mserials[serial].energys[i].Image;
                if (!string.IsNullOrEmpty(folderName) && !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(name))
                {
                    object[] sended = { folderName, fileName, name, img };
                    // Unselected tiles go through CheckExtractResource, which is given
                    // LoadPickedAndMain as its callback with the four-element array.
                    Singleton<GameManager>.Instance.CheckExtractResource(folderName, LoadPickedAndMain, sended, true);
                }
            }
            i++;
        }

        int.Parse(childName);
    }
    #endregion
    //获取处理后的路径
    private string dealWithPathPlus(string path, string plus)
    {
        int index = path.IndexOf(".png");
        string backstr = path.Substring(0, index) + plus + path.Substring(index);
        Debug.Log("Plus:" + backstr);
        return backstr;
    }

    /// <summary>
    /// Destroys every active child and keeps inactive templates. Destroy completes at the end of
    /// the frame, so the destroyed tiles are still enumerated until then.
    /// </summary>
    private void ClearChildSer()
    {
        foreach (Transform trans in panelChild)
        {
            if (trans.gameObject.activeSelf)
            {
                Destroy(trans.gameObject);
            }
        }
    }

    /// <summary>
    /// Always sends request 652 with the user id. A user for whom ValueSet.isSmallMaster() is true
    /// also gets request 632 and no immediate selection; for everyone else the stored series is
    /// selected at once.
    /// </summary>
    override public void OnShow()
    {
        base.OnShow();

        Req_EnergyData daily = new Req_EnergyData();
        daily.userID = ValueSet.TempUserId;
        byte[] buffer = YouKe.Data.Serialization.Serialize(daily);
        GameServerMgr.GetInstance().StartCorSend(buffer, 652);
        //小系列单独处理
        if (ValueSet.isSmallMaster())
        {
            Req_EnergyData req_EnergyData = new Req_EnergyData();
            req_EnergyData.userID = ValueSet.TempUserId;
            byte[] arraysSend = YouKe.Data.Serialization.Serialize(req_EnergyData);
            GameServerMgr.GetInstance().StartCorSend(arraysSend, 632);
        }
        else
        {
            Serial_Cilck(ValueSet.SerialSelect.ToString());
        }
    }

    override public void OnDestroy()
    {
        // With no server manager instance, nothing is unregistered.
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(832, this);
        GameServerMgr.GetInstance().UnregisterNotifier(852, this);
    }

    private IEnumerator LoadImage(string path, Image image)
    {
        if (loads.ContainsKey(path))
        {
            image.sprite = loads[path];
        }
        else
        {
            WWW www;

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
                Texture2D tex = www.texture;
                // Pivot Vector2.zero places the sprite's origin at its bottom-left corner.
                Sprite nsp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                image.sprite = nsp;
                loads[path] = nsp;
            }
        }
    }

    override public string UIName()
    {
        return "UI/Energy";
    }

    /// <summary>
    /// Going back shows the LoginedMain panel and hides this one.
    /// </summary>
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    void Start()
    {
        mback.onClick.AddListener(BackSet);
        main.GetComponent<Button>().onClick.AddListener(main_Click);

        // The series column is built after a 0.1 second delay, not within Start.
        StartCoroutine(createSer());

        // Both ScrollRectMe components sit on the panels' parents; their stop callbacks snap each
        // panel to its tile grid.
        panelChild.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiChildX;
        panelSer.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiSerialY;
    }

    private IEnumerator createSer()
    {
        yield return new WaitForSeconds(0.1f);
        CreatSerial();
    }

    /// <summary>
    /// Copies the current series into SerialSelectLand before showing the Land panel.
    /// </summary>
    private void transClick()
    {
        ValueSet.SerialSelectLand = ValueSet.SerialSelect;
        Singleton<UIManager>.Instance.ShowUIPanel("UI/Land");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    /// <summary>
    /// Needs the selected child's scene name and two bundles: ABPath with ".unity3d" and ABPath
    /// with "scene.unity3d"; for ABPath "x" these are "x.unity3d" and "xscene.unity3d" in folder
    /// "x/" ("xIOS/" on iPhone).
    /// </summary>
    private void main_Click()
    {
        string sceneName = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].Scence;
        string folderName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].ABPath + "/";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            folderName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].ABPath + "IOS/";
        }
        string fileName0 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].ABPath + ".unity3d";
        string fileName1 = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelect].energys[ValueSet.ChildSerialSelect].ABPath + "scene.unity3d";
        if (!string.IsNullOrEmpty(sceneName) && !string.IsNullOrEmpty(folderName0) && !string.IsNullOrEmpty(fileName0) && !string.IsNullOrEmpty(fileName1))
        {
            object[] send = { folderName0, fileName0, fileName1, sceneName };
            Singleton<GameManager>.Instance.CheckExtractResource(folderName0, LoadEnergLevel, send, true);
        }
    }

    public void mCheckPosiChildX(GameObject get)
    {
        // Rounds the scroll offset to whole tiles; with posiChildSerX 225 and x 100, 125/225
        // rounds to 1, so x becomes 0.
        int sub = Mathf.RoundToInt((posiChildSerX - panelChild.anchoredPosition.x) / 225);
        Vector2 v2 = panelChild.anchoredPosition;
        v2.x = posiChildSerX - 225 * sub;
        panelChild.anchoredPosition = v2;
    }

    public void mCheckPosiSerialY(GameObject get)
    {
        // Same snapping on y with 165-unit rows, measured from posiSerY.
        int sub = Mathf.RoundToInt((posiSerY - panelSer.anchoredPosition.y) / 165);
        Vector2 v2 = panelSer.anchoredPosition;
        v2.y = posiSerY - 165 * sub;
        panelSer.anchoredPosition = v2;
    }

    void Update()
    {
        UpdateSet(BackSet);
    }

    /// <summary>
    /// Entries whose serial is -1 are skipped; every other entry marks newlands[childSerial] of
    /// that series as got, then the stored series is reselected once the tiles exist.
    /// </summary>
    private void Res_EnergyDataSet(Res_EnergyDataList msg)
    {
        foreach (var msgItem in msg.datas)
        {
            if (msgItem.serial != -1)
            {
                ValueSet.mSeriAndEnery.mserials[msgItem.serial].newlands[msgItem.childSerial].isGetted = true;
            }
        }
        StartCoroutine(SelectSerial());
    }

    /// <summary>
    /// 选择系列
    /// </summary>
    private IEnumerator SelectSerial()
    {
        // Polls every 0.1 seconds until CreatSerial has finished.
        while (created == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Serial_Cilck(ValueSet.SerialSelect.ToString());
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies that arrive while the panel is hidden are dropped and not queued.
        if (!isShow())
        {
            return;
        }

        switch (cmdId)
        {
            //经验码页面
            case 832:
                {
                    Res_EnergyDataList msg = param1 as Res_EnergyDataList;
                    Res_EnergyDataSet(msg);
                }
                break;
            case 852:
                {
                    // Stores this reply in ValueSet.energyAD without updating the screen.
                    ValueSet.energyAD = param1 as Res_EnergyDataList;
                }
                break;
            default:
                break;
        }
    }
}
