/*
 * Builds a two-level picker from ValueSet data: a vertical column of series and a horizontal row
 * with the children of the selected series, each row getting a thumbnail from an asset bundle.
 * Init records the child row's base width, registers for server command 859 in Energy mode and
 * starts CreatSerial. CreatSerial builds the series rows and then calls Serial_Cilck, which
 * highlights a series and starts creatChild, and creatChild rebuilds the child row and reselects a
 * child through childSerial_Click. Clicking the main image either starts the child's bundle
 * download or loads its scene, and a locked child opens a pay-or-code dialog whose unlock request
 * (659) is answered through OnReceiveData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;
using LuaFramework;
/// <summary>
/// Implements INotifier so the unlock reply (command 859) is delivered to OnReceiveData while the
/// panel is registered in Init.
/// </summary>
public class DynamicBase : UIBase,INotifier
{
    [SerializeField]
    Button mBack;
    /// <summary>
    /// Row template cloned once per series, and childSer1 is the template for child rows; clones
    /// copy the template's sub-objects (Pick, NoPick, Name, Fill, lock) in their current state.
    /// </summary>
    [SerializeField]
    Transform serial1;
    [SerializeField]
    Transform childSer1;

    [SerializeField]
    RectTransform panelSer;
    [SerializeField]
    RectTransform panelChild;

    [SerializeField]
    Image mainImage;
    [SerializeField]
    Image ArImage;
    [SerializeField]
    Text mainText;

    [SerializeField]
    ShowLRSet left;
    [SerializeField]
    ShowLRSet right;

     /// <summary>
     /// Snap reference for the series column, assigned only when the series overflow
     /// panelSerialCount; otherwise it keeps its previous value, or 0 on the first build.
     /// </summary>
     float posiSerY;
     float posiChildSerX;
     /// <summary>
     /// Child row width captured in Init; creatChild restores it before growing, so repeated
     /// selections do not add up extra width.
     /// </summary>
     float widthChildSer;

    [SerializeField]
    ValueSet.DynaMode mMode;


    /// <summary>
    /// Vertical spacing between series rows; it is also the step the column snaps to when scrolling
    /// stops.
    /// </summary>
    [SerializeField]
    float DistanceSerial = 165;
    [SerializeField]
    float DistanceChild = 225;

    /// <summary>
    /// Number of series rows that fit before panelSer is enlarged, and panelChildCount plays the
    /// same role for the child row.
    /// </summary>
    [SerializeField]
    int panelSerialCount =3;
    [SerializeField]
    int panelChildCount = 4;


    /// <summary>
    /// Records which path sent the last unlock request, so a failed 859 reply can show the pay
    /// error or the wrong-code message.
    /// </summary>
    protected bool isPaySend = false;


    /// <summary>
    /// Guards Update so that the first OnShow, triggered when series data becomes available,
    /// happens only once.
    /// </summary>
    protected bool createdSerial = false;
    IEnumerator CreatSerial()
    {
        // Coroutine: waits, removes old rows, resizes the column, clones one row per series, then
        // after a further wait selects the stored series.
        yield return new WaitForSeconds(0.1f);
        // Only active children are destroyed, so an inactive child of panelSer, such as the
        // template, survives a rebuild.
        foreach(Transform t in panelSer)
        {
            if(t.gameObject.activeSelf)
            {
                GameObject.Destroy(t.gameObject);
            }
        }
        int GetCount = ValueSet.getCount(mMode, ValueSet.ImgMode.serial);
        if(GetCount > panelSerialCount)
        {
            var sizeDelta = panelSer.sizeDelta;
            // Example: 5 series, panelSerialCount 3, DistanceSerial 165 gives an extra height of 2
            // * 165 + 20 = 350.
            sizeDelta.y += (GetCount - panelSerialCount) * DistanceSerial;
            sizeDelta.y += 20;
            panelSer.sizeDelta = sizeDelta;
            Vector2 posi = panelSer.anchoredPosition;
                   
            // The panel moves down by half the added row height (330 / 2 = 165 in the example),
            // not half of the extra 20.
            posi.y -= (GetCount - panelSerialCount) * DistanceSerial / 2;
            panelSer.anchoredPosition = posi;

            posiSerY = posi.y;
               
                
        }
        for(int i = 0;i < GetCount; i++)
        {
            // Each clone starts at the template's world position and is then moved down by i *
            // DistanceSerial, so row 2 sits 330 below row 0.
            Transform item = GameObject.Instantiate(serial1, panelSer);
            item.position = serial1.position;
            item.gameObject.SetActive(true);
            // The row's name is its index string; Serial_Cilck and the click listener both rely on
            // it.
            item.name = i.ToString();
            item.Find("Pick").gameObject.SetActive(false);
            item.Find("NoPick").gameObject.SetActive(true);
            item.Find("Name").GetComponent<Text>().text = ValueSet.getName(mMode,i);

            string path = ValueSet.getAbPath(mMode, i);
            string abName = ValueSet.getAbName(mMode, i);
            string imgName = ValueSet.getImgName(mMode, i, -1, ValueSet.ImgMode.serial);

            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(abName)&& !string.IsNullOrEmpty(imgName))
            {
                object[] sended = { path, abName, imgName,item };
                // The thumbnail is loaded through DealLoaded, and the array order {path, abName,
                // imgName, row} must match the indexes DealLoaded reads.
                Singleton<DoDelay>.Instance.BeginCheckCallBack(path, sended, DealLoaded);
            }



            // Reads item.name when clicked instead of capturing the loop variable, so each button
            // reports its own index.
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                Serial_Cilck(item.name);
            });

            RectTransform rect = item as RectTransform;
            var posi = rect.anchoredPosition;
            posi.y -= i * DistanceSerial;
            rect.anchoredPosition = posi;
           
        }
        // The extra wait lets the rows destroyed above disappear before Serial_Cilck counts active
        // rows.
        yield return new WaitForSeconds(0.26f);
        Serial_Cilck(ValueSet.getSelect(mMode, ValueSet.ImgMode.serial).ToString());
    }
    public override void OnShow()
    {
        base.OnShow();
        Serial_Cilck(ValueSet.getSelect(mMode, ValueSet.ImgMode.serial).ToString());
    }
    public virtual void InitAndShow()
    {
        Init();
        OnShow();

    }
    void Serial_Cilck(string clickedName)
    {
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
        // Every call starts a new creatChild coroutine without stopping any earlier one.
        StartCoroutine(creatChild(clickedName));
    }

    void ClearChildSer()
    {
        foreach (Transform t in panelChild)
        {
            if (t.gameObject.activeSelf)
            {
                GameObject.Destroy(t.gameObject);
            }
        }
    }
    IEnumerator creatChild(string clickedName)
    {
        var sizeDelta = panelChild.sizeDelta;
        sizeDelta.x = widthChildSer;
        panelChild.sizeDelta = sizeDelta;
        panelChild.anchoredPosition = Vector2.zero;

        // Throws if clickedName is not an integer; the callers pass index strings taken from row
        // names or from ValueSet.getSelect.
        int serIndex = int.Parse(clickedName);
        ValueSet.serialClicked[mMode] = serIndex;

        int GetChildCount = ValueSet.getCount(mMode, ValueSet.ImgMode.child);

        if (GetChildCount > panelChildCount)
        {
            sizeDelta = panelChild.sizeDelta;
            // Example: 6 children, panelChildCount 4, DistanceChild 225 widens the row by 450 and
            // shifts it right by 225.
            sizeDelta.x += (GetChildCount - panelChildCount) * DistanceChild;
            panelChild.sizeDelta = sizeDelta;
            Vector2 posi = panelChild.anchoredPosition;
            posi.x += (GetChildCount - panelChildCount)* DistanceChild/2;
            panelChild.anchoredPosition = posi;

            // Saved as the reference point for snapping. Below the overflow count it is the reset
            // position.
            posiChildSerX = posi.x;
            // The left and right arrows appear only when the children overflow the visible row.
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
        // Reads the series index back through getSelect after it was stored above, and uses it for
        // every child in this series.
        int serIndex1 = ValueSet.getSelect(mMode, ValueSet.ImgMode.serial);
        for (int i = 0; i < GetChildCount; i++)
        {
            Transform item = GameObject.Instantiate(childSer1, panelChild);
            item.position = childSer1.position;
            item.gameObject.SetActive(true);
            item.name = i.ToString();
            RectTransform rect = item as RectTransform;
            var posi = rect.anchoredPosition;
            posi.x += i * DistanceChild;
            rect.anchoredPosition = posi;

            item.Find("PickedNo").gameObject.SetActive(true);
            item.Find("Picked").gameObject.SetActive(false);
            string path = ValueSet.getAbPath(mMode, serIndex1, i);

            // The Fill overlay stays only for children whose own bundle is not downloaded yet; its
            // UrlKey is WebUrl + path, which is the same key DownLoadRes and MainClick look up in
            // downloadProgress.
            if (Singleton<GameManager>.Instance.CheckIsDowned(path))
            {
                item.transform.Find("Fill").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("Fill").GetComponent<FillSet>().UrlKey = AppConst.WebUrl + path;
            }
            item.transform.Find("Name").GetComponent<Text>().text = ValueSet.getName(mMode, serIndex1, i);
           

                // Child thumbnails come from the series bundle (a path without a child index), not
                // from the child's own bundle.
                path = ValueSet.getAbPath(mMode, serIndex1);
                string abName = ValueSet.getAbName(mMode, serIndex1);
                string imgName = ValueSet.getImgName(mMode, serIndex1, i, ValueSet.ImgMode.child);

                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(abName) && !string.IsNullOrEmpty(imgName))
                {
                    object[] sended = { path, abName, imgName, item };
                    Singleton<DoDelay>.Instance.BeginCheckCallBack(path, sended, DealLoaded);
                }

                // The lock icon is only switched on here, so an unlocked child keeps the
                // template's state for it.
                if (ValueSet.checkIslocked(mMode, serIndex1, i))
                {
                    item.Find("lock").gameObject.SetActive(true);
                }
            

            item.name = i.ToString();
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                childSerial_Click(item.name);
            });
        }
        yield return new WaitForFixedUpdate();
        // checkRes is false, so an automatic reselect never opens the pay dialog or starts a
        // download. Only a real click does that. An index past this series' last child is moved
        // to that child.
        childSerial_Click(Mathf.Clamp(ValueSet.getSelect(mMode, ValueSet.ImgMode.child), 0, GetChildCount - 1).ToString(), false);
    }
     /// <summary>
     /// Starts extracting a child's bundle only if its URL is not already being tracked and the
     /// path is not empty; while any other download is in progress it shows a one-at-a-time message
     /// instead.
     /// </summary>
     void DownLoadRes(int ClickChild)
    {
        int index = ValueSet.getSelect(mMode, ValueSet.ImgMode.serial);
        string path = ValueSet.getAbPath(mMode, index, ClickChild);
        string url = AppConst.WebUrl + path;


        if ((!Singleton<GameManager>.Instance.downloadProgress.ContainsKey(url)) && !string.IsNullOrEmpty(path))
        {
            if(Singleton<GameManager>.Instance.downloadProgress.Count > 0)
            {
                Singleton<MessageTip>.Instance.Show("有资源正在下载中，请逐个下载", null, -1);
                return;
            }
           
            Singleton<GameManager>.Instance.CheckExtractResource(path);
        }
    }

    protected virtual void MainClick()
    {
        int index = ValueSet.getSelect(mMode, ValueSet.ImgMode.serial);
        int cIndex = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);
        string path = ValueSet.getAbPath(mMode, index, cIndex);
        if (!Singleton<GameManager>.Instance.CheckIsDowned(path))
        {
            path = ValueSet.getAbPath(mMode, index, cIndex);
            string url = AppConst.WebUrl + path;

            if (Singleton<GameManager>.Instance.downloadProgress.ContainsKey(url))
            {
                Singleton<MessageTip>.Instance.Show("资源下载中，灰色图标消失即可打开", null, -1);
                return;
            }
            else
            {
                DownLoadRes(cIndex);
            }
            return;
        }
        string sceneName = ValueSet.getScene(mMode, index, cIndex);
      
        string path1 = ValueSet.getAbPath(mMode, index, cIndex);
        string abName = ValueSet.getAbName(mMode, index, cIndex);
        int dotIn = abName.IndexOf(".");
        // abName must contain a dot, because Substring(0, -1) throws; for example, "book1.unity3d"
        // becomes "book1scene.unity3d".
        string ArsceneName = abName.Substring(0, dotIn) + "scene.unity3d";


        if (!string.IsNullOrEmpty(sceneName)
            && !string.IsNullOrEmpty (path1) && !string.IsNullOrEmpty(abName) &&!string.IsNullOrEmpty(sceneName))
        {
            object[] sended = { path1, abName, ArsceneName, sceneName };
            // After extraction, LoadLevel loads abName (index 1), then LoadLevelDo loads the scene
            // bundle (index 2) and opens sceneName (index 3).
            Singleton<GameManager>.Instance.CheckExtractResource(path1,LoadLevel,sended);
        }
    }

    void ClickedPay()
    {
        bool open = Singleton<MessageTip>.Instance.payChoice.isChecked;
        string getCode = Singleton<MessageTip>.Instance.payChoice.codeGet.text;
        if (open)
        {
            isPaySend = true;
            // The pay panel opens after a 0.1 s delay, with the price copied from the choice
            // dialog, and PayCallBack sends the request when the user confirms.
            Singleton<DoDelay>.Instance.DoDelaySet(0.1f, () =>
             {
                 Singleton<MessageTip>.Instance.payPanel.payValue.text = Singleton<MessageTip>.Instance.payChoice.starValue.text;
                 Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.payPanel.gameObject, PayCallBack, null);
             });
            
        }
        else
        {
            isPaySend = false;
            if (!string.IsNullOrEmpty(getCode))
            {
                ReqCode(getCode);
            }
        }
    }

    /// <summary>
    /// 请求解锁
    /// </summary>
    /// <param name="CodeGet"></param>
    void ReqCode(string CodeGet)
    {
        int serNum = ValueSet.getSelect(mMode, ValueSet.ImgMode.serial);
        int EnergyNum = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);


        if (mMode == ValueSet.DynaMode.Energy)
        {
            DotaMsgData.ReqUnLock msg = new DotaMsgData.ReqUnLock();
            msg.UserID = ValueSet.TempUserId;
            msg.CodeGet = CodeGet;

            msg.serialID = ValueSet.mZhiYinDatas.seriales[serNum].ID.ToString();
            msg.childSerial = ValueSet.mZhiYinDatas.seriales[serNum].childGet[EnergyNum].ID.ToString();

            byte[] ms = Serialization.Serialize(msg);
            GameServerMgr.GetInstance().StartCorSend(ms, 659);
        }
    }

    void PayCallBack()
    {
        int serNum = ValueSet.getSelect(mMode, ValueSet.ImgMode.serial);
        int EnergyNum = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);


        if (mMode == ValueSet.DynaMode.Energy)
        {
            DotaMsgData.ReqUnLock msg = new DotaMsgData.ReqUnLock();
            msg.UserID = ValueSet.TempUserId;

            msg.serialID = ValueSet.mZhiYinDatas.seriales[serNum].ID.ToString();
            msg.childSerial = ValueSet.mZhiYinDatas.seriales[serNum].childGet[EnergyNum].ID.ToString();
            byte[] ms = Serialization.Serialize(msg);
            GameServerMgr.GetInstance().StartCorSend(ms, 659);
        }
    }

    protected virtual void childSerial_Click(string childName, bool checkRes = true)
    {
        int seleindex = int.Parse(childName);
        ValueSet.childClicked[mMode] = seleindex;

        int serIndex = ValueSet.getSelect(mMode, ValueSet.ImgMode.serial);
        // With checkRes false (the automatic reselect in creatChild), locked children are shown
        // without opening the dialog.
        if (ValueSet.checkIslocked(mMode, serIndex, seleindex) && checkRes)
        {
            if (string.IsNullOrEmpty(ValueSet.TempUserId))
            {
                Singleton<MessageTip>.Instance.Show("请先登录！");
                return;
            }
            // The price is shown with two decimals, for example 3 becomes "3.00".
            Singleton<MessageTip>.Instance.payChoice.starValue.text = ValueSet.getMoney(mMode, serIndex, seleindex).ToString("f2");
            Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.payChoice.gameObject, ClickedPay);
            return;
        }

        if(checkRes)
        {
            string url = ValueSet.getAbPath(mMode, serIndex, seleindex);
            if (!Singleton<GameManager>.Instance.CheckIsDowned(url))
            {
                // The child index comes from getSelect, which is read after the stored selection
                // has been updated above.
                DownLoadRes(ValueSet.getSelect(mMode, ValueSet.ImgMode.child));
            }
        }
       
        // Unlike Serial_Cilck, the highlight here matches by row name.
        foreach (Transform t in panelChild)
        {
            if (t.name == childName)
            {
                //变绿箭头转换
                t.Find("PickedNo").gameObject.SetActive(false);
                t.Find("Picked").gameObject.SetActive(true);
            }
            else
            {
                //变白箭头转换
                t.Find("PickedNo").gameObject.SetActive(true);
                t.Find("Picked").gameObject.SetActive(false);
            }
        }

        // The main and detail images come from the series bundle, selected by the child index
        // inside getImgName.
        string path = ValueSet.getAbPath(mMode, serIndex);
        string abName = ValueSet.getAbName(mMode, serIndex);
        string imgName = ValueSet.getImgName(mMode, serIndex, seleindex, ValueSet.ImgMode.Imgmain);

        if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(abName) && !string.IsNullOrEmpty(imgName))
        {
            object[] sended = { path, abName, imgName };
            Singleton<DoDelay>.Instance.BeginCheckCallBack(path, sended, LoadMainImage);
        }
        mainImage.GetComponentInChildren<Text>().text = ValueSet.getName(mMode, serIndex, seleindex);

        imgName = ValueSet.getImgName(mMode, serIndex, seleindex,ValueSet.ImgMode.ImgDetail);

        if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(abName) && !string.IsNullOrEmpty(imgName))
        {
            object[] sended = { path, abName, imgName };
            Singleton<DoDelay>.Instance.BeginCheckCallBack(path, sended, LoadArImage);

        }

       
    }

    void LoadMainImage(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            mainImage.sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });

    }

    void LoadArImage(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            ArImage.sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }
   

    void DealLoaded(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (AssetBundle get) =>
        {
            if((sended[3] as Transform) == null)
            {
                return;
            }
            Image mImg = (sended[3] as Transform).GetComponent<Image>(); 
            Singleton<DoDelay>.Instance.LoadImg(get, mImg, sended[2].ToString());
        });
    }
    void LoadLevel(object[] send)
    {
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[1].ToString(), (AssetBundle get) =>
        {
            LoadLevelDo(send);
        });

    }

    void LoadLevelDo(object[] send)
    {
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[2].ToString(), (AssetBundle get) =>
        {
            Singleton<MessageInit>.Instance.LoadLevel(send[3].ToString());
            // UINow is set to this panel's name before the scene switches.
            ValueSet.UINow = UIName();
           
            UnityEngine.SceneManagement.SceneManager.LoadScene(send[3].ToString());
        });
    }



    void LoadName()
    {
       
    }

    void BackClick()
    {
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public virtual void Start()
    {
        mBack.onClick.AddListener(BackClick);
        // Hooks the snapping methods to the scroll views that are the parents of the two panels.
        panelChild.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiChildX;
        panelSer.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiSerialY;

        mainImage.GetComponent<Button>().onClick.AddListener(MainClick);

        if(outDeBtn != null)
        {
            outDeBtn.onClick.AddListener(ClickOutDetail);
        }
    }
    public void mCheckPosiSerialY(GameObject get)
    {


        int minus = Mathf.RoundToInt((posiSerY - panelSer.anchoredPosition.y) / DistanceSerial);
        Vector2 posi = panelSer.anchoredPosition;

        posi.y = posiSerY - DistanceSerial * minus;

        panelSer.anchoredPosition = posi;
    }
    public void mCheckPosiChildX(GameObject get)
    {


        int minus = Mathf.RoundToInt((posiChildSerX - panelChild.anchoredPosition.x) / DistanceChild);
        Vector2 posi = panelChild.anchoredPosition;

        posi.x = posiChildSerX - DistanceChild * minus;

        panelChild.anchoredPosition = posi;
    }

    void LoadBookAR(int bookNum)
    {
        
        string arSceneName = "AR";
        string url = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath+"/AR/";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "IOS/AR//";

        }
        string res = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "ar.unity3d";
        string sceneRes = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "arscene.unity3d";

        if (!string.IsNullOrEmpty(arSceneName)
            && !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(res) && !string.IsNullOrEmpty(sceneRes))
        {
            object[] sended = { url, res, sceneRes, arSceneName };
            Singleton<GameManager>.Instance.CheckExtractResource(url,LoadLevel, sended);
        }

    }

    public virtual void Update()
    {
        UpdateSet(BackClick);
        if (!createdSerial)
        {
            if (panelChild.childCount == 0)
            {
                // Shows 0.9 progress while waiting for series data and 1 once the data arrives.
                Singleton<MessageTip>.Instance.ShowLoadProess(0.9f);
                if(!createdSerial && ValueSet.getCount(mMode,ValueSet.ImgMode.serial) > 0)
                {
                    createdSerial = true;
                    Singleton<MessageTip>.Instance.ShowLoadProess(1);
                    OnShow();
                }
            }
        }
    }

    public override string UIName()
    {
        if (mMode == ValueSet.DynaMode.AR)
        {
            return "UI/ARBookDynamic";
        }
        else if (mMode == ValueSet.DynaMode.Energy)
        {
            return "UI/EnerBookDynamic";
        }
        return "";
    }

    [SerializeField]
    GameObject outDetai;
    [SerializeField]
    Button outDeBtn;
    void ClickOutDetail()
    {
        if(outDetai == null)
        {
            return;
        }
        outDetai.SetActive(true);
    }

    public override void Init()
    {
        // Captured before any creatChild call changes the width, so it holds the designed base
        // width.
        widthChildSer = panelChild.sizeDelta.x;

        switch (mMode)
        {
            case ValueSet.DynaMode.Energy:
                GameServerMgr.GetInstance().RegisterNotifier(859, this); break;

        }

        StartCoroutine(CreatSerial());
    }

    public override void OnDestroy()
    {
        switch (mMode)
        {
            case ValueSet.DynaMode.Energy:
                GameServerMgr.GetInstance().UnregisterNotifier(859, this); break;

        }
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
	{
		switch(cmdId)
		{
            case 859:
                {
                    // ret 1 means the unlock succeeded: the success tip is shown, ValueSet unlocks
                    // the mode and OnShow rebuilds the rows so their locks update.
                    if ((param1 as DotaMsgData.DefaultMsg).ret == 1)
                    {
                        Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.paySuc);
                        ValueSet.UnLockSet(mMode);
                        OnShow();
                    }
                    else
                    {
                        // For any other ret, isPaySend decides whether the pay error or the
                        // wrong-code message is shown.
                        if(isPaySend)
                        {
                            Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.payErr);

                        }
                        else
                        {
                            Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.wrongCode);

                        }
                       
                    }
                    break;
                }
		}
	}
}
