/*
 * Builds a three-level audiobook browser: a left column of series buttons, a bottom row of child
 * items for the chosen series, and a right list of audio tracks for the chosen child. Each button
 * is cloned from a template transform and offset at a fixed spacing inside a scrollable panel.
 * Content comes from ValueSet keyed by mMode, and the click chain runs Serial_Cilck → creatChild →
 * childSerial_Click → CreateAudios → ClickedAudio, with each step reading the current selection
 * back through ValueSet.getSelect. A locked track starts a code or payment unlock request to the
 * game server, and the registered notifier handles the reply. Clicking the main image downloads
 * the item's asset bundle or, once it is present, loads its scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MessageDefine;
using UnityEngine.SceneManagement;

/// <summary>
/// 有声书的基础类与界面基础类
/// </summary>
public class Mp3Base : UIBase, INotifier
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    [SerializeField]
    Button mBack;
    /// <summary>
    /// 媒体组
    /// </summary>
    [SerializeField]
    AVSet mMediaSet;

    /// <summary>
    /// Opens the outDetai panel through ClickOutDetail.
    /// </summary>
    [SerializeField]
    Button outDetail;
    /// <summary>
    /// Detail panel that ClickOutDetail activates; it must carry an OutControl component.
    /// </summary>
    [SerializeField]
    GameObject outDetai;
    /// <summary>
    /// 系列类别的按钮
    /// </summary>
    [SerializeField]
    Transform serial1;
    /// <summary>
    /// 系列中要显示的按钮
    /// </summary>
    [SerializeField]
    Transform childSer1;
    /// <summary>
    /// 音频名称按钮
    /// </summary>
    [SerializeField]
    Transform audios1;

    /// <summary>
    /// Past this count the series panel grows by DistanceSerial per extra button and shifts down by
    /// half that: 5 series with 3 and 165 add 330 to the height and move the panel 165 down.
    /// </summary>
    [SerializeField]
    private int panelSerialCount = 3; //左侧最多同时出现的个数
    [SerializeField]
    private int panelChildCount = 4; //底部最多同时出现的个数
    [SerializeField]
    private int panelAudioCount = 5; //右侧最多同时出现的个数
    [SerializeField]
    private float DistanceSerial = 165;//左侧序列按钮间的间距
    [SerializeField]
    private float DistanceAudios = 47.4f;//音频名称之间的间距
    [SerializeField]
    private float DistanceChild = 225; //底部子按钮间的间距

    /// <summary>
    /// Its parent must carry a ScrollRectMe, which Start fetches to attach the snapping callback.
    /// </summary>
    [SerializeField]
    RectTransform panelSer;//左侧序列盛放地，用来放置序列按钮
    [SerializeField]
    RectTransform panelChild;//下侧序列盛放地，用来放置子选项按钮
    [SerializeField]
    RectTransform panelAudios;//右侧音频盛放地，用来放置音频名称按钮
    [SerializeField]
    Image mainImage;//主图

    [SerializeField]
    Image ArImage;//AR图

    [SerializeField]
    Text mainText;//主图上面的文字

    /// <summary>
    /// The left and right controls are shown only when the child row holds more items than
    /// panelChildCount.
    /// </summary>
    [SerializeField]
    ShowLRSet left;
    [SerializeField]
    ShowLRSet right;

    //下面是一些位置关系常用值
    float posiSerY;//左侧序列的位置
    float posiAudioY;//右侧序列名称的位置
    /// <summary>
    /// Scroll baseline that mCheckPosiChildX snaps to. It is 0 when the child row fits without
    /// growing.
    /// </summary>
    float posiChildSerX;//下侧子序列的位置
    /// <summary>
    /// Captured by Init from the panel's design width. creatChild restores it before growing, so
    /// Init must run first.
    /// </summary>
    float widthChildSer;//下侧子序列的初始化宽度
    /// <summary>
    /// Captured by Init from the design height so that CreateAudios can reset the panel before
    /// sizing it.
    /// </summary>
    float heightAudios;//右侧音频序列的初始化高度

    //一页有声书的初始化是软固化，
    //需要定义唯一的模式来区分真正需要显示那个有声书的信息
    [SerializeField]
    public ValueSet.DynaMode mMode;

    [SerializeField]
    Font audioNormal;//有声书名称 的普通显示字体
    [SerializeField]
    Font audioPicked;//有声书名称 的选中显示字体

    /// <summary>
    /// Set by ClickedPay: true for a payment request, false for a code request. OnReceiveData uses
    /// it to pick the failure tip.
    /// </summary>
    bool isPaySend;
    /// <summary>
    /// Latched by Update once series data exists and OnShow has been called, which stops further
    /// polling.
    /// </summary>
    bool createdSerial;

    /// <summary>
    /// Rebuilds the series buttons, then reselects the stored series, which in turn rebuilds the
    /// child row.
    /// </summary>
    IEnumerator CreatSerial()
    {
        yield return new WaitForSeconds(0.1f);
        //先清除之前创建的序列
        foreach (Transform trans in panelSer)
        {
            // Only active children are destroyed, so any inactive sibling stays. Destroy takes
            // effect at end of frame, so iterating the transform here is fine.
            if (trans.gameObject.activeSelf)
            {
                Destroy(trans.gameObject);
            }
        }

        int serCount = ValueSet.getCount(mMode, ValueSet.ImgMode.serial);
        //如果序列数大于最小的个数需要做下偏移
        if (serCount > panelSerialCount)
        {
            // The height grows by the surplus and the anchor moves down by half of it, so the
            // extra length is added below. The resulting y becomes the snap baseline posiSerY.
            Vector2 sizeDelta = panelSer.sizeDelta;
            sizeDelta.y += (serCount - panelSerialCount) * DistanceSerial;
            panelSer.sizeDelta = sizeDelta;
            Vector2 ancher = panelSer.anchoredPosition;
            ancher.y -= (serCount - panelSerialCount) * DistanceSerial / 2;
            panelSer.anchoredPosition = ancher;
            posiSerY = ancher.y;
        }

        for (int i = 0; i < serCount; i++)
        {
            // Each clone starts at the template's world position and is then moved down by i ×
            // DistanceSerial; with 165, index 2 sits 330 below the first.
            Transform item = Instantiate(serial1, panelSer);
            item.position = serial1.position;
            item.gameObject.SetActive(true);
            // The index string is the button's identity. The click listener passes it to
            // Serial_Cilck, which compares it with the position count of active children.
            item.name = i.ToString();
            item.Find("Pick").gameObject.SetActive(false);
            item.Find("NoPick").gameObject.SetActive(true);
            //设置标题
            item.Find("Name").GetComponent<Text>().text = ValueSet.getName(mMode, i, -1);
            //设置图片
            string abpath = ValueSet.getAbPath(mMode, i, -1);
            // The image path is the bundle path plus image name, loaded asynchronously into this
            // clone's Image. A -1 is passed as the child index at series level.
            string abName = ValueSet.getImgName(mMode, i, -1, ValueSet.ImgMode.serial);
            StartCoroutine(ValueSet.LoadSpriteByWWW(abpath + abName, item.GetComponent<Image>()));
            //添加按钮监听
            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                // The closure captures item, so the name is read at click time.
                Serial_Cilck(item.name);
            });

            RectTransform rect = item as RectTransform;
            Vector2 pos = rect.anchoredPosition;
            pos.y -= i * DistanceSerial;
            rect.anchoredPosition = pos;
        }
        //第一个为选中
        yield return new WaitForSeconds(0.26f);
        // After a further 0.26 s, the stored series is reselected, which rebuilds the child row
        // for it.
        Serial_Cilck(ValueSet.getSelect(mMode).ToString());
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void OnShow()
    {
        // The series column is only built when its panel is empty, so repeated shows reuse the
        // existing buttons.
        base.OnShow();
        if (panelSer.childCount == 0)
        {
            StartCoroutine(CreatSerial());//新建序列组
        }
        // This runs straight away, before CreatSerial's delayed rebuild; on a first show the
        // selection is applied again when the coroutine finishes.
        Serial_Cilck(ValueSet.getSelect(mMode).ToString());
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        // Playback is paused so audio does not continue while the panel is hidden.
        mMediaSet.Pause();
    }
    /// <summary>
    /// 初始化加显示
    /// </summary>
    public virtual void InitAndShow()
    {
        // Init records the panels' base sizes and registers the unlock notifier, both of which
        // OnShow's rebuilds rely on.
        Init();
        OnShow();
    }

    /// <summary>
    /// 点击序列组之一
    /// </summary>
    /// <param name="clickedName">被点击的序列按钮的名称</param>
    private void Serial_Cilck(string clickedName)
    {
        // Only active children are counted, so the index matches the names CreatSerial gave the
        // clones in creation order.
        int index = 0;
        foreach (Transform trans in panelSer)
        {
            if (trans.gameObject.activeSelf)
            {
                if (index.ToString() == clickedName)
                {
                    //显示序列组中某一个选中后的状态
                    trans.Find("Pick").gameObject.SetActive(true);
                    trans.Find("NoPick").gameObject.SetActive(false);
                }
                else
                {
                    //显示序列组中没被选中的状态
                    trans.Find("Pick").gameObject.SetActive(false);
                    trans.Find("NoPick").gameObject.SetActive(true);
                }
                index++;
            }
        }

        //创建底层子序列按钮组
        StartCoroutine(creatChild(clickedName));
    }

    /// <summary>
    /// 底部清空
    /// </summary>
    void ClearChildSer()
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
    /// 创建片段们
    /// </summary>
    /// <param name="clickedName">被点解的序列按钮的名称</param>
    /// <returns></returns>
    IEnumerator creatChild(string clickedName)
    {
        // The width and position are reset to their design values first, so growth is measured
        // from scratch on every call.
        Vector2 size = panelChild.sizeDelta;
        size.x = widthChildSer;
        panelChild.sizeDelta = size;
        panelChild.anchoredPosition = Vector2.zero;

        // The name is always an integer string set by CreatSerial, so int.Parse succeeds here.
        int id = int.Parse(clickedName);
        // The series is stored before anything else reads it; getSelect below and in later steps
        // reads the selection back.
        ValueSet.serialClicked[mMode] = id;//赋值标识
        int GetChildCount = ValueSet.getCount(mMode, ValueSet.ImgMode.child);
        // Example: 6 children, a limit of 4 and a spacing of 225 widen the panel by 450 and move
        // it 225 right, which becomes the snap baseline. The arrows are shown only in this case.
        if (GetChildCount > panelChildCount)
        {
            size = panelChild.sizeDelta;
            size.x += (GetChildCount - panelChildCount) * DistanceChild;
            panelChild.sizeDelta = size;
            Vector2 pos = panelChild.anchoredPosition;
            pos.x += (GetChildCount - panelChildCount) * DistanceChild / 2;
            panelChild.anchoredPosition = pos;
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

        // The short wait comes before the old clones are cleared and the new ones created.
        yield return new WaitForSeconds(0.1f);
        ClearChildSer();//将之前的片段清除
        int series = ValueSet.getSelect(mMode);
        for (int i = 0; i < GetChildCount; i++)
        {
            // Clones are spaced i × DistanceChild to the right of the template position; with 225,
            // index 3 sits 675 across.
            Transform item = Instantiate(childSer1, panelChild);
            item.position = childSer1.position;
            item.gameObject.SetActive(true);
            item.name = i.ToString();
            RectTransform rect = item as RectTransform;
            Vector2 pos = rect.anchoredPosition;
            pos.x += i * DistanceChild;
            rect.anchoredPosition = pos;

            // New items start unselected with Fill hidden. childSerial_Click sets the picked state
            // afterwards.
            item.Find("PickedNo").gameObject.SetActive(true);
            item.Find("Picked").gameObject.SetActive(false);

            item.Find("Fill").gameObject.SetActive(false);

            //设置标题
            item.Find("Name").GetComponent<Text>().text = ValueSet.getName(mMode, series, i);
            //设置图片
            string abpath = ValueSet.getAbPath(mMode, series, i, -1);
            // Series-level lookups pass -1 as the child. Here the real series and child indices
            // select the child's own image.
            string abName = ValueSet.getImgName(mMode, series, i, ValueSet.ImgMode.child);
            StartCoroutine(ValueSet.LoadSpriteByWWW(abpath + abName, item.GetComponent<Image>()));

            item.name = i.ToString();
            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                childSerial_Click(item.name);
            });
        }

        //首次加载时默认选中第一个
        yield return new WaitForFixedUpdate();
        // An index past this series' last child is moved to that child.
        childSerial_Click(Mathf.Clamp(ValueSet.getSelect(mMode, ValueSet.ImgMode.child), 0, GetChildCount - 1).ToString(), false);
    }

    /// <summary>
    /// Starts extracting the bundle for the current series and the given child. It skips this when
    /// the path is empty or when GameManager already tracks that URL in downloadProgress.
    /// </summary>
    void DownLoadRes(int ClickChild)
    {
        int serial = ValueSet.getSelect(mMode);

        string pathAb = ValueSet.getAbPath(mMode, serial, ClickChild, -1);
        // The progress key is the full web URL, not the relative bundle path.
        string webPath = LuaFramework.AppConst.WebUrl + pathAb;

        if (!Singleton<GameManager>.Instance.downloadProgress.ContainsKey(webPath) && !string.IsNullOrEmpty(pathAb))
        {
            Singleton<GameManager>.Instance.CheckExtractResource(pathAb);
        }

    }

    /// <summary>
    /// 点击主图，资源已下载时加载并打开对应的场景，否则开始下载
    /// </summary>
    protected virtual void MainClick()
    {
        int serial = ValueSet.getSelect(mMode);
        int child = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);

        string pathAb = ValueSet.getAbPath(mMode, serial, child, -1);
        // Until the bundle is downloaded, a tip is shown and the download starts, and no scene is
        // opened.
        if (!Singleton<GameManager>.Instance.CheckIsDowned(pathAb))
        {
            Singleton<MessageTip>.Instance.Show("资源下载中，灰色图标消失即可打开");
            DownLoadRes(child);
            return;
        }

        string dynaScene = ValueSet.getScene(mMode, serial, child);
        string pathDynaAb = ValueSet.getAbPath(mMode, serial, child, -1);
        string dynaBundle = ValueSet.getAbName(mMode, serial, child, -1);
        // The scene bundle name is the text before the first dot plus "scene.unity3d", e.g.
        // "book.unity3d" becomes "bookscene.unity3d". dynaBundle must contain a dot, or Substring
        // throws.
        int index = dynaBundle.IndexOf(".");
        string scenesBundle = dynaBundle.Substring(0, index) + "scene.unity3d";

        if (!string.IsNullOrEmpty(dynaScene) && !string.IsNullOrEmpty(pathDynaAb)
            && !string.IsNullOrEmpty(dynaBundle) && !string.IsNullOrEmpty(dynaScene))
        {
            // The array order (path, content bundle, scene bundle, scene name) is the order that
            // LoadLevel and LoadLevelDo index into.
            Singleton<GameManager>.Instance.CheckExtractResource(pathDynaAb, LoadLevel, new object[] { pathDynaAb, dynaBundle, scenesBundle, dynaScene }, true);
        }
    }

    /// <summary>
    /// 点击底部子序列按钮后，创建有声书音频按钮组
    /// </summary>
    /// <param name="childName">被点击的子序列按钮的名称</param>
    /// <param name="checkRes">检查资源</param>
    protected virtual void childSerial_Click(string childName, bool checkRes = true)
    {
        // Stores the chosen child index before CreateAudios reads it back through getSelect.
        int id = int.Parse(childName);
        ValueSet.childClicked[mMode] = id; //保存标识

        // Every child of the panel is compared by name, so the clone named after the index gets
        // the picked look and all others the unpicked look.
        foreach (Transform trans in panelChild)
        {
            if (trans.name == childName)
            {
                trans.Find("PickedNo").gameObject.SetActive(false);
                trans.Find("Picked").gameObject.SetActive(true);
            }
            else
            {
                trans.Find("PickedNo").gameObject.SetActive(true);
                trans.Find("Picked").gameObject.SetActive(false);
            }
        }

        CreateAudios();
    }

    /// <summary>
    /// 点击底部子序列按钮后，创建有声书音频按钮组
    /// </summary>
    void CreateAudios()
    {
        // Destroys the active track clones and keeps inactive ones.
        foreach (Transform trans in panelAudios)
        {
            if (trans.gameObject.activeSelf)
            {
                Destroy(trans.gameObject);
            }
        }

        //回到初始坐标，大小
        Vector2 size = panelAudios.sizeDelta;
        // Resets the panel to its design height and zero position so it can be resized from a
        // clean state.
        size.y = heightAudios;
        panelAudios.sizeDelta = size;
        panelAudios.anchoredPosition = Vector2.zero;

        int AudioCount = ValueSet.getAudioCount(mMode);
        // Example: 8 tracks, a limit of 5 and a spacing of 47.4 add 142.2 to the height and move
        // the panel 71.1 down.
        if (AudioCount > panelAudioCount)// 如果比最小的个数较大，需要重设右侧最大高度
        {
            size = panelAudios.sizeDelta;
            size.y += (AudioCount - panelAudioCount) * DistanceAudios;
            panelAudios.sizeDelta = size;
            Vector2 pos = panelAudios.anchoredPosition;
            pos.y -= (AudioCount - panelAudioCount) * DistanceAudios / 2;
            panelAudios.anchoredPosition = pos;
            posiAudioY = pos.y;
        }

        for (int i = 0; i < AudioCount; i++)
        {
            Transform item = Instantiate(audios1, panelAudios);
            item.position = audios1.position;
            item.gameObject.SetActive(true);
            item.name = i.ToString();

            // The play marker is hidden on every new clone; ClickedAudio shows it only on the
            // selected unlocked track.
            item.Find("Play").gameObject.SetActive(false);
            int serial = ValueSet.getSelect(mMode);
            int child = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);

            // The lock state is checked per track index within the current series and child.
            if (ValueSet.checkIslocked(mMode, serial, child, i))
            {
                item.Find("Lock").gameObject.SetActive(true);
            }
            else
            {
                item.Find("Lock").gameObject.SetActive(false);
            }

            item.Find("Txt").GetComponent<Text>().text = ValueSet.getAudioName(mMode, i);

            // Each track is placed i × DistanceAudios below the template, e.g. 94.8 lower for
            // index 2.
            RectTransform rect = item as RectTransform;
            Vector2 pos = rect.anchoredPosition;
            pos.y -= i * DistanceAudios;
            rect.anchoredPosition = pos;

            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                ClickedAudio(item.name);
            });
        }

        int SoundIndext = Mathf.Clamp(ValueSet.getSelect(mMode, ValueSet.ImgMode.ImgDetail), 0, AudioCount - 1);//默认播放第一个
        // Selects the stored track (one past this book's last is moved to the last), which starts
        // playback, then pauses right away so nothing plays until the user taps.
        ClickedAudio(SoundIndext.ToString());
        mMediaSet.Pause();

    }

    /// <summary>
    /// Plays an unlocked track and marks it as selected. For a locked track it asks for login or
    /// opens the unlock choice instead.
    /// </summary>
    public void ClickedAudio(string AudioNum)
    {
        int serial = ValueSet.getSelect(mMode);
        int child = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);
        int ClickNum = int.Parse(AudioNum);
        bool IsLocked = ValueSet.checkIslocked(mMode, serial, child, ClickNum);

        //锁住时不更改选中状态
        if (!IsLocked)
        {
            // The highlight only changes for an unlocked track, so clicking a locked one keeps the
            // previous selection marked.
            foreach (Transform trans in panelAudios)
            {
                if (trans.name == AudioNum)
                {
                    trans.Find("Play").gameObject.SetActive(true);
                    // The font goes to the first Text found under the clone.
                    trans.GetComponentInChildren<Text>().font = audioPicked;
                }
                else
                {
                    trans.Find("Play").gameObject.SetActive(false);
                    trans.GetComponentInChildren<Text>().font = audioNormal;
                }
            }
        }


        //未锁时可以对音频操作
        if (!IsLocked)
        {
            // Records the playing track, then builds the stream URL as the web base plus the
            // bundle path and file name.
            ValueSet.AudioClicked[mMode] = ClickNum;
            string pathAb = ValueSet.getAbPath(mMode, serial, child, ClickNum);
            string fileName = ValueSet.getAbName(mMode, serial, child, ClickNum);
            string pathMusic = LuaFramework.AppConst.WebUrl + pathAb + fileName;
            string pathSpeaker = ValueSet.GetAudioUrlWeb(mMode, serial, child, ClickNum);

            // A non-empty speaker URL from ValueSet replaces the built URL.
            if (!string.IsNullOrEmpty(pathSpeaker))
            {
                pathMusic = pathSpeaker;
            }
            mMediaSet.PlaySet(pathMusic);
        }
        else//锁住时可以对应不同的解锁流程进行解锁,目前的demo是输入提取码
        {
            // An empty TempUserId means no user is logged in; only a tip is shown.
            if (string.IsNullOrEmpty(ValueSet.TempUserId))
            {
                Singleton<MessageTip>.Instance.Show("请先登录！");
            }
            else
            {
                //钱数需要填充
                Singleton<MessageTip>.Instance.payChoice.starValue.text = ValueSet.getMoney(mMode, serial, child).ToString("f2");

                // The price goes into the choice dialog with two decimals (3 becomes "3.00").
                // ClickedPay runs when the dialog is confirmed.
                Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.payChoice.gameObject, ClickedPay);
            }
        }
    }

    private void ClickedPay()
    {
        // isChecked picks between the payment path and the code-entry path.
        bool IsGo = Singleton<MessageTip>.Instance.payChoice.isChecked; //true的话，提交到服务器验证是否真正存在这个提取码，是的话则解锁
        string CodeGet = Singleton<MessageTip>.Instance.payChoice.codeGet.text;
        if (IsGo)
        {
            isPaySend = true;
            // After 0.1 s, the pay panel opens showing the same price text. PayCallBack sends the
            // request when it is confirmed.
            Singleton<DoDelay>.Instance.DoDelaySet(0.1f, () =>
            {
                Singleton<MessageTip>.Instance.payPanel.payValue.text = Singleton<MessageTip>.Instance.payChoice.starValue.text;
                Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.payPanel.gameObject, PayCallBack);
            });
        }
        else
        {
            isPaySend = false;

            // An empty code sends nothing, and isPaySend stays false.
            if (!string.IsNullOrEmpty(CodeGet))
            {
                ReqCode(CodeGet);
            }
        }
    }

    /// <summary>
    /// Sends an unlock request carrying the entered code and the IDs of the selected series and
    /// child. The data set and message ID depend on mMode; other modes send nothing.
    /// </summary>
    private void ReqCode(string CodeGet)
    {
        int serial = ValueSet.getSelect(mMode);
        int child = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);
        if (mMode == ValueSet.DynaMode.zhiying)
        {
            DotaMsgData.ReqUnLock msgBytes = new DotaMsgData.ReqUnLock()
            {
                UserID = ValueSet.TempUserId,
                CodeGet = CodeGet,
                serialID = ValueSet.mZhiYinDatas.seriales[serial].ID.ToString(),
                childSerial = ValueSet.mZhiYinDatas.seriales[serial].childGet[child].ID.ToString()
            };
            var sendBytes = YouKe.Data.Serialization.Serialize(msgBytes);
            GameServerMgr.GetInstance().StartCorSend(sendBytes, (uint)NotifyID.MSG_REQ_ZYSB_UNLOCK);
        }

        if (mMode == ValueSet.DynaMode.bandu)
        {
            DotaMsgData.ReqUnLock msgBytes = new DotaMsgData.ReqUnLock()
            {
                UserID = ValueSet.TempUserId,
                CodeGet = CodeGet,
                serialID = ValueSet.mBanDuDatas.seriales[serial].ID.ToString(),
                childSerial = ValueSet.mBanDuDatas.seriales[serial].childGet[child].ID.ToString()
            };
            var sendBytes = YouKe.Data.Serialization.Serialize(msgBytes);
            GameServerMgr.GetInstance().StartCorSend(sendBytes, (uint)NotifyID.MSG_REQ_BDYW_UNLOCK);
        }
    }

    /// <summary>
    /// Same request as ReqCode but without a code, sent after the pay panel is confirmed.
    /// </summary>
    private void PayCallBack()
    {
        int serial = ValueSet.getSelect(mMode);
        int child = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);
        if (mMode == ValueSet.DynaMode.zhiying)
        {
            DotaMsgData.ReqUnLock msgBytes = new DotaMsgData.ReqUnLock()
            {
                UserID = ValueSet.TempUserId,
                serialID = ValueSet.mZhiYinDatas.seriales[serial].ID.ToString(),
                childSerial = ValueSet.mZhiYinDatas.seriales[serial].childGet[child].ID.ToString()
            };
            var sendBytes = YouKe.Data.Serialization.Serialize(msgBytes);
            GameServerMgr.GetInstance().StartCorSend(sendBytes, (uint)NotifyID.MSG_REQ_ZYSB_UNLOCK);
        }

        if (mMode == ValueSet.DynaMode.bandu)
        {
            DotaMsgData.ReqUnLock msgBytes = new DotaMsgData.ReqUnLock()
            {
                UserID = ValueSet.TempUserId,
                serialID = ValueSet.mBanDuDatas.seriales[serial].ID.ToString(),
                childSerial = ValueSet.mBanDuDatas.seriales[serial].childGet[child].ID.ToString()
            };
            var sendBytes = YouKe.Data.Serialization.Serialize(msgBytes);
            GameServerMgr.GetInstance().StartCorSend(sendBytes, (uint)NotifyID.MSG_REQ_BDYW_UNLOCK);
        }
    }

    /// <summary>
    /// 加载主图
    /// </summary>
    /// <param name="sended">加载时携带的参数，具体方法携带了ab包的路径，ab包的名称，ab包内要加载的没有后缀的文件名称</param>
    void LoadMainImage(object[] sended)
    {
        // Loads bundle sended[1] from path sended[0], then assigns the sprite named sended[2] once
        // the bundle is ready.
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (get) =>
        {
            mainImage.sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }

    /// <summary>
    /// 加载AR图
    /// </summary>
    /// <param name="sended">加载时携带的参数，具体方法携带了ab包的路径，ab包的名称，ab包内要加载的没有后缀的文件名称</param>
    void LoadArImage(object[] sended)
    {
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (get) =>
        {
            ArImage.sprite = get.LoadAsset<Sprite>(sended[2].ToString());
        });
    }

    /// <summary>
    /// 处理加载成功后的东西
    /// </summary>
    /// <param name="sended">加载时携带的参数，具体方法携带了ab包的路径，ab包的名称，ab包内要加载的没有后缀的文件名称</param>
    void DealLoaded(object[] sended)
    {
        // The element sended[3] must be a Transform with an Image; otherwise the loaded bundle is
        // not applied.
        Singleton<LoadSource>.Instance.loadSource(sended[0].ToString(), sended[1].ToString(), (get) =>
        {
            if (sended[3] as Transform == null)
            {
                return;
            }

            Image image = (sended[3] as Transform).GetComponent<Image>();

            Singleton<DoDelay>.Instance.LoadImg(get, image, sended[2].ToString());
        });
    }

    void LoadLevel(object[] send)
    {
        // The content bundle (send[1]) is loaded first. The scene bundle is only loaded from its
        // callback, so the two loads run in sequence.
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[1].ToString(), (get) =>
        {
            LoadLevelDo(send);
        });
    }

    void LoadLevelDo(object[] send)
    {
        // Once the scene bundle (send[2]) is loaded, MessageInit is told about the scene and this
        // panel's name is stored in ValueSet.UINow. Then the scene named send[3] is loaded.
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[2].ToString(), (get) =>
        {
            Singleton<MessageInit>.Instance.LoadLevel(send[3].ToString());
            ValueSet.UINow = UIName();
            UnityEngine.SceneManagement.SceneManager.LoadScene(send[3].ToString());
        });
    }

    void LoadName()
    {

    }

    private void BackClick()
    {
        // Shows the main panel, then hides this one by the mode-based name from UIName.
        Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }

    public virtual void Start()
    {
        mBack.onClick.AddListener(BackClick);

        // Each scroll area's ScrollRectMe calls back when scrolling stops, so the child and series
        // panels can snap to whole steps.
        panelChild.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiChildX;
        panelSer.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiSerialY;
        panelAudios.parent.GetComponent<ScrollRectMe>().stopScrollCallback = mCheckPosiSerialAudio;
        // mainImage must carry a Button, which triggers MainClick.
        mainImage.GetComponent<Button>().onClick.AddListener(MainClick);

        outDetail.onClick.AddListener(ClickOutDetail);



    }

    void ClickOutDetail()
    {
        // Activating the panel first triggers OutControl's OnEnable slide-in, then the detail
        // image of the current series and child is set.
        outDetai.SetActive(true);
        OutControl outcontrol = outDetai.GetComponent<OutControl>();

        int serial = ValueSet.getSelect(mMode);
        int child = ValueSet.getSelect(mMode, ValueSet.ImgMode.child);
        string pathAb = ValueSet.getAbPath(mMode, serial, child, -1);
        string imgDetail = ValueSet.getImgName(mMode, serial, child, ValueSet.ImgMode.ImgDetail);
        outcontrol.SetImgShow(pathAb, imgDetail);
    }

    public void mCheckPosiSerialY(GameObject get)
    {
        // Snaps to the nearest whole button step from posiSerY. Example: posiSerY -165 and y -10
        // give round(-0.94) = -1, so y becomes 0.
        int steps = Mathf.RoundToInt((posiSerY - panelSer.anchoredPosition.y) / DistanceSerial);
        Vector2 pos = panelSer.anchoredPosition;
        pos.y = posiSerY - DistanceSerial * steps;
        panelSer.anchoredPosition = pos;
    }

    public void mCheckPosiSerialAudio(GameObject get)
    {

    }

    public void mCheckPosiChildX(GameObject get)
    {
        // Horizontal version of the series snap. Example: posiChildSerX 225 and x 100 give
        // round(0.56) = 1, so x becomes 0.
        int steps = Mathf.RoundToInt((posiChildSerX - panelChild.anchoredPosition.x) / DistanceChild);
        Vector2 pos = panelChild.anchoredPosition;
        pos.x = posiChildSerX - DistanceChild * steps;
        panelChild.anchoredPosition = pos;
    }

    /// <summary>
    /// Builds the AR scene load for an energy entry of the first series, using a different folder
    /// on iPhone. The bundle and scene-bundle names are formed from the same ABPath.
    /// </summary>
    private void LoadBookAR(int bookNum)
    {
        string dynaScene = "AR";//场景的名称
        string pathAb = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "/AR/";//包的路径
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            pathAb = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "IOS/AR//";
        }
        string dynaBundle = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "ar.unity3d";//包名式子暂定
        string scenesBundle = ValueSet.mSeriAndEnery.mserials[0].energys[bookNum].ABPath + "arscene.unity3d";//场景名暂定
        if (!string.IsNullOrEmpty(dynaScene) && !string.IsNullOrEmpty(pathAb) && !string.IsNullOrEmpty(dynaBundle) && !string.IsNullOrEmpty(scenesBundle))
        {
            object[] obj = new object[] { pathAb, dynaBundle, scenesBundle, dynaScene };
            Singleton<GameManager>.Instance.CheckExtractResource(pathAb, LoadLevel, obj);
        }
    }

    public virtual void Update()
    {
        // UpdateSet is given BackClick every frame, before the one-time creation latch is checked.
        UpdateSet(BackClick);

        if (createdSerial)
        {
            return;
        }

        // While the child row is still empty, a 0.9 load progress is shown. Once any series data
        // exists, the latch is set, progress 1 is shown, and OnShow builds the page.
        if (panelChild.childCount == 0)
        {
            Singleton<MessageTip>.Instance.ShowLoadProess(0.9f);
            if (!createdSerial && ValueSet.getCount(mMode, ValueSet.ImgMode.serial) > 0)
            {
                createdSerial = true;
                Singleton<MessageTip>.Instance.ShowLoadProess(1);
                OnShow();
            }
        }
    }

    /// <summary>
    /// The panel path depends on mMode; any other mode returns an empty string.
    /// </summary>
    public override string UIName()
    {
        if (mMode == ValueSet.DynaMode.zhiying)
        {
            return "UI/ZhiYinBookDynamic";
        }
        else if (mMode == ValueSet.DynaMode.bandu)
        {
            return "UI/BanDuBookDynamic";
        }
        return "";
    }

    public override void Init()
    {
        // The design sizes are taken here, before any rebuild changes them.
        widthChildSer = panelChild.sizeDelta.x;
        heightAudios = panelAudios.sizeDelta.y;

        // Only the unlock reply that matches this mode is registered; OnDestroy unregisters the
        // same ID.
        if (mMode == ValueSet.DynaMode.zhiying)
        {
            GameServerMgr.GetInstance().RegisterNotifier((uint)NotifyID.MSG_RETURN_ZYSB_UNLOCK, this);
        }

        if (mMode == ValueSet.DynaMode.bandu)
        {
            GameServerMgr.GetInstance().RegisterNotifier((uint)NotifyID.MSG_RETURN_BDYW_UNLOCK, this);
        }

    }

    public override void OnDestroy()
    {
        if (mMode == ValueSet.DynaMode.zhiying)
        {
            GameServerMgr.GetInstance().UnregisterNotifier((uint)NotifyID.MSG_RETURN_ZYSB_UNLOCK, this);
        }

        if (mMode == ValueSet.DynaMode.bandu)
        {
            GameServerMgr.GetInstance().UnregisterNotifier((uint)NotifyID.MSG_RETURN_BDYW_UNLOCK, this);
        }
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch ((NotifyID)cmdId)
        {
            case NotifyID.MSG_RETURN_ZYSB_UNLOCK://解锁
                DotaMsgData.DefaultMsg msgData = param1 as DotaMsgData.DefaultMsg;
                // A ret of 1 means success: the unlock is recorded in ValueSet and OnShow rebuilds
                // the page so the lock icons update.
                if (msgData.ret == 1)//解锁成功
                {
                    Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.paySuc);
                    ValueSet.UnLockSet(mMode);
                    OnShow();
                }
                else// 服务器验证失败
                {
                    // On failure, isPaySend decides whether the payment-error or wrong-code tip is
                    // shown.
                    if (isPaySend)
                    {
                        Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.payErr);
                    }
                    else
                    {
                        Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.wrongCode);
                    }

                }
                break;
            case NotifyID.MSG_RETURN_BDYW_UNLOCK://解锁
                DotaMsgData.DefaultMsg msgData2 = param1 as DotaMsgData.DefaultMsg;
                if (msgData2.ret == 1)//解锁成功
                {
                    Singleton<MessageTip>.Instance.ShowTip(Singleton<MessageTip>.Instance.paySuc);
                    ValueSet.UnLockSet(mMode);
                    OnShow();
                }
                else// 服务器验证失败
                {
                    if (isPaySend)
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

/// <summary>
/// Adds nothing to Mp3Base; it serves as a concrete component type for it.
/// </summary>
public class ShowAudio : Mp3Base
{
}
