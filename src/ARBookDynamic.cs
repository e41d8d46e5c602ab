/*
 * Builds a two-level book picker: a vertical column of series buttons and, for the selected
 * series, a horizontal row of book buttons, each labelled and given a thumbnail from the series'
 * asset bundle. The chosen indices are kept in ValueSet.SerialSelectAr and
 * ValueSet.ChildSerialSelectAr, so the picker reopens on the last choice. Serial_Cilck highlights
 * a series and starts creatChild, which rebuilds the row and then calls childSerial_Click to
 * highlight a book and load its large and AR images. Tapping the large image either starts the
 * book's download or loads its two bundles and switches scene, and both lists snap to whole steps
 * after scrolling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DotaMsgData;
using CytaTia.Data;
using LuaFramework;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ARBookDynamic : UIBase
{
    [SerializeField] private Button mBack;
    /// <summary>
    /// Templates cloned for each series button (serial1) and each book button (childSer1); each
    /// clone is placed at its template's world position and then offset by index.
    /// </summary>
    [SerializeField] private Transform serial1;
    [SerializeField] private Transform childSer1;

    /// <summary>
    /// Content panels holding the clones; they are resized and shifted to fit the entry count, and
    /// their ScrollRectMe parents call the snap methods.
    /// </summary>
    [SerializeField] private RectTransform panelSer;
    [SerializeField] private RectTransform panelChild;

    [SerializeField] private Image mainImage;
    [SerializeField] private Image ArImage;

    [SerializeField] private Text mainText;

    [SerializeField] private ShowLRSet left;
    [SerializeField] private ShowLRSet right;

    /// <summary>
    /// posiSerY and posiChildSerX are the panel offsets that the snap methods count whole steps
    /// from; widthChildSer is panelChild's width before any growth, taken in Init.
    /// </summary>
    private float posiSerY;
    private float posiChildSerX;
    private float widthChildSer;

    #region 系列设置
    //设置系列按钮
    IEnumerator CreatSerial()
    {
        yield return new WaitForSeconds(0.1f);
        // Only active children are destroyed, so inactive children of the panel stay; Destroy
        // itself takes effect at the end of the frame.
        foreach (Transform t in panelSer)
        {
            if (t.gameObject.activeSelf) Destroy(t.gameObject);
        }

        int getSerACount = ValueSet.mSeriAndEnery.mserials.Count;

        //为让居中，y值设置
        if (getSerACount > 3)
        {
            Vector2 getvec = panelSer.sizeDelta;
            getvec.y += (getSerACount - 3) * 165;
            panelSer.sizeDelta = getvec;

            Vector2 getposi = panelSer.anchoredPosition;
            getposi.y -= (getSerACount - 3) * 165f / 2f;
            panelSer.anchoredPosition = getposi;
            posiSerY = getposi.y;
        }

        for (int i = 0; i < getSerACount; i++)
        {
            // Each clone moves down 165 units per index from the template's spot, the same step
            // the panel grows by.
            Transform item = Instantiate(serial1, panelSer);
            item.position = serial1.position;
            item.gameObject.SetActive(true);
            // The name is the series index; both the click handler and Serial_Cilck compare
            // against it.
            item.name = i.ToString();
            item.Find("Pick").gameObject.SetActive(false);
            item.Find("NoPick").gameObject.SetActive(true);
            item.Find("Name").GetComponent<Text>().text = ValueSet.mSeriAndEnery.mserials[i].arName;

            #region 加载登陆后书籍图片
            // On iPhone the bundle folder gets the suffix "IOS/" instead of "/"; the bundle file
            // name and the asset name (ImageAR) are the same on every platform.
            string getbundles = ValueSet.mSeriAndEnery.mserials[i].ABABPath + "/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                getbundles = ValueSet.mSeriAndEnery.mserials[i].ABABPath + "IOS/";
            }
            string clipsPath = ValueSet.mSeriAndEnery.mserials[i].ABABPath + ".unity3d";
            string assetName = ValueSet.mSeriAndEnery.mserials[i].ImageAR;
            if (!string.IsNullOrEmpty(getbundles) && !string.IsNullOrEmpty(clipsPath) && !string.IsNullOrEmpty(assetName))
            {
                // Layout read by DealLoaded: bundle folder, bundle file, asset name, target
                // button.
                object[] send = { getbundles, clipsPath, assetName, item };
                DoDelay.Instance.BeginCheckCallBack(getbundles, send, DealLoaded);
            }
            #endregion

            // The lambda reads item.name at click time, so it gets the index set above.
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                Serial_Cilck(item.name);
            });

            RectTransform mRect = item as RectTransform;
            Vector2 getPosiUi = mRect.anchoredPosition;
            getPosiUi.y -= i * 165;
            mRect.anchoredPosition = getPosiUi;
        }
        // After the rebuild the stored series is selected again, so the new buttons get their
        // highlight and the book row is built.
        yield return new WaitForSeconds(0.26f);
        Serial_Cilck(ValueSet.SerialSelectAr.ToString());
    }

    public override void OnShow()
    {
        base.OnShow();
        // Every time the panel is shown, the stored series is selected again, which also rebuilds
        // its book row.
        Serial_Cilck(ValueSet.SerialSelectAr.ToString());
    }
    /// <summary>
    /// 系列按钮点击
    /// </summary>
    private void Serial_Cilck(string clickedName)
    {
        // Only active children advance i, so the counter lines up with the buttons CreatSerial
        // made and inactive children do not shift it; each active button is set to picked or not
        // picked.
        int i = 0;
        foreach (Transform t in panelSer)
        {
            if (t.gameObject.activeSelf)
            {
                if (i.ToString() == clickedName)
                {
                    t.Find("Pick").gameObject.SetActive(true);
                    t.Find("NoPick").gameObject.SetActive(false);
                }
                else
                {
                    t.Find("Pick").gameObject.SetActive(false);
                    t.Find("NoPick").gameObject.SetActive(true);
                }
                i++;
            }
        }
        // The book row is rebuilt even when the already selected series is clicked again.
        StartCoroutine(creatChild(clickedName));
    }
    #endregion

    #region 书籍设置
    //清除书籍列表
    private void ClearChildSer()
    {
        foreach (Transform t in panelChild)
        {
            if (t.gameObject.activeSelf) Destroy(t.gameObject);
        }
    }
    //设置等级按钮
    IEnumerator creatChild(string clickedName)
    {
        // Width goes back to the Init value and the offset to zero first, so growth from a
        // previously selected series does not add up.
        Vector2 getvec = panelChild.sizeDelta;
        getvec.x = widthChildSer;
        panelChild.sizeDelta = getvec;
        panelChild.anchoredPosition = Vector2.zero;

        // Every caller passes an index as a string: a button name or SerialSelectAr. It is saved
        // as the selected series before the row is built.
        int click = int.Parse(clickedName);
        ValueSet.SerialSelectAr = click;
        int GetChildCount = ValueSet.mSeriAndEnery.mserials[click].ars.Count;

        // Past four books the width grows 225 per extra book and the panel shifts right by half of
        // that: with 6 books the width grows by 450 and x becomes 225. The arrows only show when
        // the row is wider than its base width.
        if (GetChildCount > 4)
        {
            getvec = panelChild.sizeDelta;
            getvec.x += (GetChildCount - 4) * 225;
            panelChild.sizeDelta = getvec;

            Vector2 pos = panelChild.anchoredPosition;
            pos.x += (GetChildCount - 4) * 225f / 2f;
            panelChild.anchoredPosition = pos;
            // posiChildSerX is the snap origin for mCheckPosiChildX.
            posiChildSerX = pos.x;
            left.gameObject.SetActive(true);
            right.gameObject.SetActive(true);
        }
        else
        {
            posiChildSerX = 0;
            left.gameObject.SetActive(false);
            right.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
        // Cleared after the wait, so a second selection within it does not leave both rows.
        ClearChildSer();
        for (int i = 0; i < GetChildCount; i++)
        {
            // Clones step right 225 units per index from the template's position, the same step
            // the panel grows by.
            Transform item = Instantiate(childSer1, panelChild);
            item.position = childSer1.position;
            item.gameObject.SetActive(true);
            item.name = i.ToString();


            RectTransform mRect = item as RectTransform;
            Vector2 getvec2 = mRect.anchoredPosition;
            getvec2.x += i * 225;
            mRect.anchoredPosition = getvec2;

            item.Find("PickedNo").gameObject.SetActive(true);
            item.Find("Picked").gameObject.SetActive(false);

            #region Efill显示
            // The Fill overlay is hidden for a downloaded book. Otherwise it gets WebUrl plus the
            // book folder ending in "/", which is the key DownLoadRes builds, so FillSet can
            // follow that download.
            string bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[click].ars[i].ABABPath;
            if (Application.platform == RuntimePlatform.IPhonePlayer) { bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[click].ars[i].ABABPath + "IOS"; }
            bundlesDowndPath += "/";
            if (GameManager.Instance.CheckIsDowned(bundlesDowndPath))
            {
                item.Find("Fill").gameObject.SetActive(false);
            }
            else
            {
                item.Find("Fill").GetComponent<FillSet>().UrlKey = AppConst.WebUrl + bundlesDowndPath;
            }
            #endregion

            #region 加载登陆后书籍图片
            item.Find("Name").GetComponent<Text>().text = ValueSet.mSeriAndEnery.mserials[click].ars[i].ChildSerilName;
            // Thumbnails (ImageSmall) come from the series bundle, not from the book's own folder
            // that the download check looks at.
            string getbundles = ValueSet.mSeriAndEnery.mserials[click].ABABPath + "/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                getbundles = ValueSet.mSeriAndEnery.mserials[click].ABABPath + "IOS/";
            }
            string clipsPath = ValueSet.mSeriAndEnery.mserials[click].ABABPath + ".unity3d";
            string assetName = ValueSet.mSeriAndEnery.mserials[click].ars[i].ImageSmall;
            if (!string.IsNullOrEmpty(getbundles) && !string.IsNullOrEmpty(clipsPath) && !string.IsNullOrEmpty(assetName))
            {
                object[] send = { getbundles, clipsPath, assetName, item };
                DoDelay.Instance.BeginCheckCallBack(getbundles, send, DealLoaded);
            }
            #endregion

            // The name is set again before the listener is added; the click lambda reads it as the
            // book index.
            item.name = i.ToString();
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                childSerial_Click(item.name);
            });
        }

        yield return new WaitForFixedUpdate();
        // checkRes is false so that rebuilding the list only restores the highlight. It does not
        // start a download for the previously selected volume. An index past the new series'
        // last book is moved to that book.
        childSerial_Click(Mathf.Clamp(ValueSet.ChildSerialSelectAr, 0, GetChildCount - 1).ToString(), false);
    }
    /// <summary>
    /// 下载当前资源
    /// </summary>
    /// <param name="ClickChild"></param>
    private void DownLoadRes(int ClickChild)
    {
        // Same folder rule as elsewhere: "/" appended, or "IOS/" on iPhone.
        string bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ClickChild].ABABPath + "/";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ClickChild].ABABPath + "IOS/";
        }
        // The same key as GameManager's downloadProgress: the path already ends with "/".
        string progressKey = AppConst.WebUrl + bundlesDowndPath;

        #region 开始下载
        // A key already present in downloadProgress means this book's download is tracked, so no
        // second one is started; GameManager gets no callback for it.
        if (!GameManager.Instance.downloadProgress.ContainsKey(progressKey) && !string.IsNullOrEmpty(bundlesDowndPath))
        {
            GameManager.Instance.CheckExtractResource(bundlesDowndPath, null, null, true);
        }
        #endregion
    }
    //单本书截图点击
    private void MainClick()
    {
        // While GameManager does not report the book as downloaded, a tap only shows the tip and
        // asks DownLoadRes to start the download; the scene opens on a later tap.
        string bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "/";
        if (Application.platform == RuntimePlatform.IPhonePlayer) { bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "IOS/"; }
        if (!GameManager.Instance.CheckIsDowned(bundlesDowndPath))
        {
            MessageTip.Instance.Show("资源下载中，灰色图标消失即可打开");
            DownLoadRes(ValueSet.ChildSerialSelectAr);
            return;
        }
        string SceneName = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].Scence;
        string getbundles = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "/";
        if (Application.platform == RuntimePlatform.IPhonePlayer) { getbundles = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "IOS/"; }

        string clipsPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + ".unity3d"; ;
        // Two bundles are read from the book's folder: the ".unity3d" file with its assets and the
        // "scene.unity3d" file holding the scene.
        string ScenePath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "scene.unity3d";

        if (!string.IsNullOrEmpty(SceneName) && !string.IsNullOrEmpty(getbundles) && !string.IsNullOrEmpty(clipsPath) && !string.IsNullOrEmpty(ScenePath))
        {
            //判断是否有资源
            object[] send = { getbundles, clipsPath, ScenePath, SceneName };
            #region 加载资源
            GameManager.Instance.CheckExtractResource(getbundles, LoadLevel, send, true);
            #endregion
        }
    }
    /// <summary>
    /// 子系列按钮点击
    /// </summary>
    /// <param name="childName"></param>
    private void childSerial_Click(string childName, bool checkRes = true)
    {
        // The selection is saved first, and the download check below reads it back from ValueSet.
        int click = int.Parse(childName);
        ValueSet.ChildSerialSelectAr = click;
        // A tap on a book uses the default true, so picking a book that is not yet downloaded
        // starts its download at once.
        if (checkRes)
        {
            string bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "/";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bundlesDowndPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[ValueSet.ChildSerialSelectAr].ABABPath + "IOS/";
            }

            //是否不需要下载
            if (!GameManager.Instance.CheckIsDowned(bundlesDowndPath))
            {
                DownLoadRes(ValueSet.ChildSerialSelectAr);
            }
        }

        // Highlighting goes by name, so it depends on creatChild naming each row by its index.
        foreach (Transform t in panelChild)
        {
            if (t.name == childName)
            {
                t.Find("PickedNo").gameObject.SetActive(false);
                t.Find("Picked").gameObject.SetActive(true);
            }
            else
            {
                t.Find("PickedNo").gameObject.SetActive(true);
                t.Find("Picked").gameObject.SetActive(false);
            }
        }

        #region  加载主界面图片
        // The large image (ImageBig) and the AR image (ImageBigAR) both come from the series
        // bundle; each gets its own callback because each writes to a different Image.
        string getbundles = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ABABPath + "/";
        if (Application.platform == RuntimePlatform.IPhonePlayer) { getbundles = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ABABPath + "IOS/"; }
        string clipsPath = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ABABPath + ".unity3d";

        string assetName = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[click].ImageBig;
        if (!string.IsNullOrEmpty(getbundles) && !string.IsNullOrEmpty(clipsPath) && !string.IsNullOrEmpty(assetName))
        {
            object[] send = { getbundles, clipsPath, assetName };
            DoDelay.Instance.BeginCheckCallBack(getbundles, send, LoadMainImage);
        }
        mainImage.GetComponentInChildren<Text>().text = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[click].ChildSerilName;

        assetName = ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectAr].ars[click].ImageBigAR;
        if (!string.IsNullOrEmpty(getbundles) && !string.IsNullOrEmpty(clipsPath) && !string.IsNullOrEmpty(assetName))
        {
            object[] send = { getbundles, clipsPath, assetName };
            DoDelay.Instance.BeginCheckCallBack(getbundles, send, LoadArImage);
        }
        #endregion
    }
    //加载主界面图片
    private void LoadMainImage(object[] sended)
    {
        // Loads the bundle file from the folder, then sets the named sprite on mainImage;
        // LoadArImage does the same for ArImage.
        LoadSource.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (get) =>
        {
            mainImage.sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }
    private void LoadArImage(object[] sended)
    {
        LoadSource.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (get) =>
        {
            ArImage.sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }

    private void DealLoaded(object[] sended)
    {
        LoadSource.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (get) =>
        {
            // The as-cast is compared with Unity's == operator, which also treats a destroyed
            // object as null, so a button already removed by ClearChildSer or CreatSerial is
            // skipped.
            if (sended[3] as Transform == null)
            {
                return;
            }
            Image mImage = (sended[3] as Transform).GetComponent<Image>();
            DoDelay.Instance.LoadImg(get, mImage, sended[2].ToString());
        });
    }
    #endregion
    #region 跳转
    #region 切换AR场景
    //加载或下载场景，打开
    private void LoadLevel(object[] send)
    {
        // Two steps in order: the clips bundle first, then LoadLevelDo loads the scene bundle.
        LoadSource.Instance.loadSource(send[0].ToString(), send[1].ToString(), (get) =>
        {
            LoadLevelDo(send);
        });
    }
    //加载或下载energy场景资源，打开
    private void LoadLevelDo(object[] send)
    {
        LoadSource.Instance.loadSource(send[0].ToString(), send[2].ToString(), (get) =>
        {
            // isEnterAr and UINow are set before SceneManager.LoadScene replaces the current
            // scene; loading the scene by name from a bundle works only after that bundle is
            // loaded, which is why this runs inside the callback.
            ValueSet.isEnterAr = true;
            MessageInit.Instance.LoadEnergyDeal(send[3].ToString());
            ValueSet.UINow = UIName();
            SceneManager.LoadScene(send[3].ToString());
        });
    }
    #endregion
    #region 传值到下一个场景
    private void LoadName()
    {
    }
    #endregion
    #endregion

    private void BackClick()
    {
        // Goes back by showing the main menu panel and hiding this one.
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    // Use this for initialization
    void Start()
    {
        mBack.onClick.AddListener(BackClick);
        StartCoroutine(CreatSerial());
        // Each list's ScrollRectMe parent calls its snap method when scrolling stops.
        panelChild.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiChildX;
        panelSer.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiSerialY;

        mainImage.GetComponent<Button>().onClick.AddListener(MainClick);
    }

    public void mCheckPosiSerialY(GameObject get)
    {
        // Rounds the panel to the nearest whole 165-unit step from posiSerY. With posiSerY -165
        // and y 100: (-165 - 100) / 165 = -1.6, rounded to -2, so y becomes -165 + 330 = 165.
        int getLen = Mathf.RoundToInt((posiSerY - panelSer.anchoredPosition.y) / 165);
        Vector2 getPosition = panelSer.anchoredPosition;
        getPosition.y = posiSerY - 165 * getLen;
        panelSer.anchoredPosition = getPosition;
    }
    public void mCheckPosiChildX(GameObject get)
    {

        // Same snap for the book row in 225-unit steps. With posiChildSerX 225 and x -130: (225 +
        // 130) / 225 = 1.58, rounded to 2, so x becomes 225 - 450 = -225.
        int getLen = Mathf.RoundToInt((posiChildSerX - panelChild.anchoredPosition.x) / 225);
        Vector2 getPosition = panelChild.anchoredPosition;
        getPosition.x = posiChildSerX - 225 * getLen;
        panelChild.anchoredPosition = getPosition;
    }
    #region AR
    /// <summary>
    /// AR加载场景
    /// </summary>
    /// <param name="bookNum"></param>
    private void LoadBookAR(int bookNum)
    {
        string SceneName = "AR";
        string getbundles = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "/AR/";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            getbundles = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "IOS/AR//";
        }
        string clipsPath = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "ar.unity3d"; ;
        string ScenePath = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "arscene.unity3d";

        if (!string.IsNullOrEmpty(SceneName) && !string.IsNullOrEmpty(getbundles) && !string.IsNullOrEmpty(clipsPath) && !string.IsNullOrEmpty(ScenePath))
        {
            //判断是否有资源
            object[] send = { getbundles, clipsPath, ScenePath, SceneName };
            #region 加载资源
            GameManager.Instance.CheckExtractResource(getbundles, LoadLevel, send, true);

            #endregion
        }
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        UpdateSet(BackClick);
    }

    public override string UIName()
    {
        return "UI/ARBookDynamic";
    }

    public override void Init()
    {
        // Base width that creatChild restores before every rebuild.
        widthChildSer = panelChild.sizeDelta.x;
    }

    public override void OnDestroy()
    {

    }
}
