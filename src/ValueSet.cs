/*
 * Holds static client state that outlives any single scene: login and registration scratch data,
 * per-mode selection indices, land and question data, and four content catalogs (AR, energy and
 * two audio-style modes). Accessors take a DynaMode plus series, child and audio indices and route
 * to the matching catalog, returning an empty string, 0 or false for modes that lack the field;
 * they assume the catalog is filled and the indices are valid. Download helpers walk a catalog and
 * hand each bundle path from getAbPath to GameManager, and LoadLandLevel chains resource
 * extraction, two bundle loads and a scene load through LoadQuestion and LoadLevelDo.
 */
using System.Collections.Generic;
using System.IO;
using YouKe.Data;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using LuaFramework;

public class ValueSet : MonoBehaviour
{

    public const string down = "down";
    public const string body = "body";
    public const string head = "head";
    /// <summary>
    /// The limits in this text, 5 Chinese or 10 other characters, match JudgeString with a total of
    /// 10, because each CJK character counts as 2.
    /// </summary>
    public const string longSet5Str = "昵称超过长度限制\r\n(中文昵称字数限制5个，\r\n非中文字符限制10个)";
    /// <summary>
    /// Matches JudgeString with a total of 12: 6 CJK characters at width 2, or 12 others at width
    /// 1.
    /// </summary>
    public const string longSet6Str = "家族昵称超过长度限制\r\n(中文昵称字数限制6个，\r\n非中文字符限制12个)";
    public const string PayUrl = "http://127.0.0.1:8058/api/Alipay/Alipay_ulr";
    /// <summary>
    /// Every accessor below switches on this mode to pick a catalog. AR and Energy read the
    /// UrlAndSerialMsg catalogs, while zhiying and bandu read the SerialsAudio catalogs that carry
    /// per-child audio details.
    /// </summary>
    public enum DynaMode
    {
        /// <summary>
        /// Ar
        /// </summary>
        AR = 0,
        /// <summary>
        /// Energy
        /// </summary>
        Energy = 1,

        English = 2,
        /// <summary>
        /// Zhiying
        /// </summary>
        zhiying=3,
        /// <summary>
        /// bandu
        /// </summary>
        bandu=4
    }
    /// <summary>
    /// Selects which image field getImgName returns. In getSelect it also picks the selection
    /// dictionary: serial and child each have their own, and Imgmain and ImgDetail share
    /// AudioClicked.
    /// </summary>
    public enum ImgMode
    {
        serial = 0,
        child = 1,
        Imgmain = 2,
        ImgDetail=3
    }

    //landdatas
    public static DotaMsgData.res_LandDatas landdatas = null;
    public enum loginMethod
    {
        wx, phone
    }

    public enum headKind
    {
        /// <summary>
        /// member is an alias with the same value as child (0), so comparisons against either name
        /// behave identically and a switch cannot list both as cases.
        /// </summary>
        child, guaid, family, member = child
    }
    #region 预设
    public static loginMethod _loginMethod;
    /// <summary>
    /// These are PlayerPrefs keys. clearPrefb blanks all three, and Test.login_Set sends a login
    /// only when the phone or wx key holds a non-empty string.
    /// </summary>
    public const string prefeb_phoneNum = "prefeb_phoneNum";
    public const string prefeb_pass = "prefeb_pass";
    public const string prefeb_wxid = "prefeb_wxid";

    #endregion

    #region 临时注册信息
    /// <summary>
    /// This is a struct, so a copy taken into a local variable does not write back; update the
    /// shared value through ValueSet.tempInfo1 directly.
    /// </summary>
    public struct info1Regist
    {
        public string phone;
        public string pass;
        public string code;
        public string wxID;
    }
    public static info1Regist tempInfo1 = new info1Regist();
    #endregion
    public static bool isEntered = false;
    public static bool isEnterAr = false;
    public static bool CheckAgree = true;

    public static string PhoneNumRegiter = "";
    public static string AreaTemp = "";

    #region 头像
    public static string Family_徽章 = "1";
    public static string Head_Child = "1";
    public static string Head_Self = "9";
    public static headKind mheadKind = headKind.child;
    public static string changHeadIDtemp = "";
    #endregion

    #region 登陆
    /// <summary>
    /// Every Req_Data* request sends this id, and getLoginUserInfo and isSmallMaster compare
    /// against it; it stays an empty string until assigned.
    /// </summary>
    public static string TempUserId = "";
    /// <summary>
    /// While this is null, isSmallMaster returns false and getLoginUserInfo returns null unless a
    /// family member matches TempUserId.
    /// </summary>
    public static DotaMsgData.PlayerLoginInfoGet Temp_Login = null;
    #endregion

    #region 家族信息
    /// <summary>
    /// getUserInfo and getLoginUserInfo accept null here, but getChildCount and
    /// synTmepChildToFamilyChild read mems directly and need it set.
    /// </summary>
    public static DotaMsgData.Res_FamilyInfo getFamilyInfo = null;
    #endregion
    public static float sendCodeTime = -1;
    public static DotaMsgData.Res_EnergyDataList energyAD = null;

    #region 修改临时数据
    public static string TempChangName = "";
    public static string TempBitYear = "";
    public static string TempBitMonth = "";
    public static string TempBitDay = "";
    public static bool IsSmall_ChangRole = false;
    #endregion

    public static string MapSelect = "";

    public static string UINow = "";
    public static string UILastOne = "";
    public static bool IsInstallApp()
    {
        // The && short-circuits, so the ShareSDK component is queried for a valid WeChat client
        // only on Android or iPhone; every other platform returns false without touching it.
        return ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            && Singleton<ResourcesManager>.Instance.GetComponent<cn.sharesdk.unity3d.ShareSDK>().IsClientValid(cn.sharesdk.unity3d.PlatformType.WeChat));

    }

    #region 聊天
    public static DotaMsgData.Res_Messages getMsg = null;
    public static int MsgClicked = -1;
    #endregion

    #region 重新登陆
    public static bool reLogin = false;
    #endregion

    #region 缓存
    public static int SerialSelect = 0;
    public static int SerialSelectLand = 0;
    public static int SerialSelectAr = 0;
    public static int ChildSerialSelect = 0;
    public static int ChildSerialSelectLand = 0;
    public static int ChildSerialSelectAr = 0;
    public static int LandLevelTemp = 0;
    public static int LandLevelNow = 0;
    public static bool LoadLanded = false;


    //遗忘曲线
    public static int YRX_DieJia = 0;
    public static bool readEnd = false;
    public static float loadEnergyTime = -1;
    #endregion

    #region Api
    /// <summary>
    /// Indexed first by serial, then through newlands or energys. LoadLandLevel and
    /// GetEnergyScenceName check their indices against the counts, while GetLandStarSmall indexes
    /// it directly.
    /// </summary>
    public static DotaMsgData.SerialAndLadnEnergy mSeriAndEnery = null;
    /// <summary>
    /// For each bandu series, downloads the series image into the series bundle folder. For each
    /// child it then downloads both the child image and the detail image into that child's folder.
    /// A series whose childGet is null contributes only its own image.
    /// </summary>
    public static void DownLoadBanduSerial()
    {
        int count = mBanDuDatas.seriales.Count;

        for (int indexSerial = 0; indexSerial < count; indexSerial++)
        {
            var path = getAbPath(DynaMode.bandu, indexSerial);
            var Name = getImgName(DynaMode.bandu, indexSerial, -1, ImgMode.serial);
            Singleton<GameManager>.Instance.DownloadImage(path, Name);
            if (mBanDuDatas.seriales[indexSerial].childGet != null)
            {
                var childCount = mBanDuDatas.seriales[indexSerial].childGet.Count;
                for (int indexChild = 0; indexChild < childCount; indexChild++)
                {
                    // ChildAudio defaults to -1, so this resolves to the child-level ABPath and
                    // both images of the child share one folder.
                    path = getAbPath(DynaMode.bandu, indexSerial, indexChild);
                    Name = getImgName(DynaMode.bandu, indexSerial, indexChild, ImgMode.child);
                    Singleton<GameManager>.Instance.DownloadImage(path, Name);
                    Name = getImgName(DynaMode.bandu, indexSerial, indexChild, ImgMode.ImgDetail);
                    Singleton<GameManager>.Instance.DownloadImage(path, Name);
                }
            }

        }
    }

    /// <summary>
    /// 申请遗忘曲线
    /// </summary>
    public static void Req_DataZY()
    {
        // All four Req_Data* methods send this identical payload carrying TempUserId; only the
        // command id passed to StartCorSend differs.
        byte[] send = Serialization.Serialize(new DotaMsgData.Req_EnergyData() { userID = TempUserId });
        GameServerMgr.GetInstance().StartCorSend(send, 654);
    }
    /// <summary>
    /// 申请能量站
    /// </summary>
    public static void Req_DataEner()
    {
        byte[] send = Serialization.Serialize(new DotaMsgData.Req_EnergyData() { userID = TempUserId });
        GameServerMgr.GetInstance().StartCorSend(send, 655);
    }
    /// <summary>
    /// 申请伴读
    /// </summary>
    public static void Req_DataBandu()
    {  
        byte[] send = Serialization.Serialize(new DotaMsgData.Req_EnergyData() { userID = TempUserId });
        GameServerMgr.GetInstance().StartCorSend(send, 656);
    }
    /// <summary>
    /// 申请AR
    /// </summary>
    public static void Req_DataAR()
    {
        byte[] send = Serialization.Serialize(new DotaMsgData.Req_EnergyData() { userID = TempUserId });
        GameServerMgr.GetInstance().StartCorSend(send, 653);
    }

    /// <summary>
    /// Follows the same walk as DownLoadBanduSerial, but over mZhiYinDatas and with zhiying paths,
    /// so mARDataes must also be set for the path prefix.
    /// </summary>
    public static void DownLoadZhiYinSerial()
    {
        int count = mZhiYinDatas.seriales.Count;

        for (int indexSerial = 0; indexSerial < count; indexSerial++)
        {
            var path = getAbPath(DynaMode.zhiying, indexSerial);
            var Name = getImgName(DynaMode.zhiying, indexSerial, -1, ImgMode.serial);
            Singleton<GameManager>.Instance.DownloadImage(path, Name);
            if (mZhiYinDatas.seriales[indexSerial].childGet != null)
            {
                var childCount = mZhiYinDatas.seriales[indexSerial].childGet.Count;
                for (int indexChild = 0; indexChild < childCount; indexChild++)
                {
                    path = getAbPath(DynaMode.zhiying, indexSerial, indexChild);
                    Name = getImgName(DynaMode.zhiying, indexSerial, indexChild, ImgMode.child);
                    Singleton<GameManager>.Instance.DownloadImage(path, Name);
                    Name = getImgName(DynaMode.zhiying, indexSerial, indexChild, ImgMode.ImgDetail);
                    Singleton<GameManager>.Instance.DownloadImage(path, Name);
                }
            }

        }
    }

    /// <summary>
    /// Extracts only series-level bundles, with no callback or argument; child bundles are not
    /// visited.
    /// </summary>
    public static void DownLoadArSerial()
    {
        int count = mARDataes.seriales.Count;

        for (int indexSerial = 0; indexSerial < count; indexSerial++)
        {
            var path = getAbPath(DynaMode.AR, indexSerial);
            Singleton<GameManager>.Instance.CheckExtractResource(path, null, null, true);
        }
    }

    public static void DownLoadEnerSerial()
    {
        int count = mEnerDataes.seriales.Count;

        for (int indexSerial = 0; indexSerial < count; indexSerial++)
        {
            // The path prefix comes from mARDataes.Energy, so this also requires mARDataes to be
            // set.
            var path = getAbPath(DynaMode.Energy, indexSerial);
            Singleton<GameManager>.Instance.CheckExtractResource(path, null, null, true);
            
        }
    }
    #endregion

    #region LandLogic
    /// <summary>
    /// Finds the landdatas entry for this serial/child pair and converts its level into 0 to 3
    /// stars, using the question count of the matching mSeriAndEnery land. The thresholds use
    /// integer thirds of that count.
    /// </summary>
    public static int GetLandStarSmall(int serial, int childSerial)
    {
        foreach (var item in landdatas.dataGets)
        {
            if (item.serial == serial && item.childSerial == childSerial)
            {
                var tempInfo = mSeriAndEnery.mserials[serial].newlands[childSerial];
                int Count = tempInfo.questions.Count;

                // Example with Count 9: Count/3 is 3, so levels 0–2 give 0, 3–5 give 1, 6–8 give 2
                // and 9 gives 3. With Count 2, Count/3 is 0, so level 0 already yields 2 stars.
                if (item.level < Count / 3)
                {
                    return 0;
                }

                else if (item.level < 2 * (Count / 3))
                {
                    return 1;
                }

                else if (item.level < Count)
                {
                    return 2;
                }

                else if (item.level == Count)
                {
                    return 3;
                }



            }
        }

        // Also reached when the matching entry's level exceeds the question count, because the
        // loop then keeps scanning and finds no other return.
        return 0;
    }
    #endregion
    /// <summary>
    /// These hold the selected series, child and audio index per mode; getSelect fills a missing
    /// mode with 0 on first read.
    /// </summary>
    public static Dictionary<DynaMode, int> serialClicked = new Dictionary<DynaMode, int>();
    public static Dictionary<DynaMode, int> childClicked = new Dictionary<DynaMode, int>();
    public static Dictionary<DynaMode, int> AudioClicked = new Dictionary<DynaMode, int>();

    #region 静态变量
    public static void clearPrefb()
    {
        // Keys are set to an empty string rather than deleted, so later GetString calls return an
        // empty string and the IsNullOrEmpty checks treat the login as absent.
        PlayerPrefs.SetString(prefeb_phoneNum, "");
        PlayerPrefs.SetString(prefeb_pass, "");
        PlayerPrefs.SetString(prefeb_wxid, "");
    }
    /// <summary>
    /// Returns false when there is no login or when the current id belongs to the logged-in Master.
    /// It returns true for a logged-in non-Master and whenever TempUserId refers to a different
    /// user than Temp_Login.
    /// </summary>
    public static bool isSmallMaster()
    {
        if (Temp_Login == null)
            return false;
        if (TempUserId == Temp_Login.IdGet)
        {
            if (Temp_Login.Charactor == StaticValue.Charactor.Master.ToString())
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return true;
    }

    public static void Relogin(bool isAuto = true)
    {
        reLogin = isAuto;
        // UINow is copied before ShowUIPanel, so the hide targets the panel that was current when
        // Relogin was called, whatever UINow holds afterward.
        var tempNow = UINow;
        Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene");
        Singleton<UIManager>.Instance.HideUIPanel(tempNow);
    }
    #endregion
    /// <summary>
    /// Prefers the family-member entry whose id equals TempUserId and falls back to Temp_Login,
    /// which may itself be null.
    /// </summary>
    public static DotaMsgData.PlayerLoginInfoGet getLoginUserInfo()
    {
        if (getFamilyInfo != null)
        {
            foreach (var item in getFamilyInfo.mems)
            {
                if (item.IdGet == TempUserId)
                {
                    return item;
                }
            }
        }
        return Temp_Login;
    }

    public static DotaMsgData.PlayerLoginInfoGet getUserInfo(string IDfind)
    {
        if (getFamilyInfo != null)
        {
            foreach (var item in getFamilyInfo.mems)
            {
                if (item.IdGet == IDfind)
                {
                    return item;
                }
            }
        }
        return null;
    }

    public static int getChildCount()
    {
        int tempCount = 0;
        foreach (var item in getFamilyInfo.mems)
        {
            // Role matching compares strings, so a member counts only when Charactor equals the
            // enum name produced by StaticValue.Charactor.Child.ToString().
            if (item.Charactor == StaticValue.Charactor.Child.ToString())
            {
                tempCount++;
            }
        }
        return tempCount;
    }

    /// <summary>
    /// Rebuilds Temp_Login.childs from the family members whose role is Child, copying each
    /// member's fields into a new ChildInfoGet. Both Temp_Login and getFamilyInfo must be non-null.
    /// </summary>
    public static void synTmepChildToFamilyChild()
    {
        // Clearing first makes the sync idempotent, so calling it twice does not duplicate
        // children.
        Temp_Login.childs.Clear();
        foreach (var item in getFamilyInfo.mems)
        {
            if (item.Charactor == StaticValue.Charactor.Child.ToString())
            {
                DotaMsgData.ChildInfoGet tempChild = new DotaMsgData.ChildInfoGet();
                tempChild.PlayerName = item.PlayerName;
                tempChild.PhoneNum = item.PhoneNum;
                tempChild.IdGet = item.IdGet;
                tempChild.SexGet = item.sexGet;
                tempChild.headGet = item.headGet;
                tempChild.ZHDorYYX = item.ZHDorYYX;
                tempChild.birthGet = item.birthGet;
                Temp_Login.childs.Add(tempChild);
            }
        }

    }

    #region 关卡逻辑

    public static void LoadLandLevel()
    {
        // All three indices (series, land and question) are checked against their counts before
        // any indexing, and an out-of-range selection does nothing.
        if (mSeriAndEnery.mserials.Count > SerialSelectLand &&
                                     mSeriAndEnery.mserials[SerialSelectLand].newlands.Count > ChildSerialSelectLand &&
                                     mSeriAndEnery.mserials[SerialSelectLand].newlands[ChildSerialSelectLand].questions.Count > LandLevelTemp)
        {

            var SceneTemp = mSeriAndEnery.mserials[SerialSelectLand].newlands[ChildSerialSelectLand].questions[LandLevelTemp].Scene;
            // Example with ABPath "land1": the folder is "land1/" (or "land1IOS/" on iPhone), the
            // bundle is "land1.unity3d" and the scene bundle is "land1scene.unity3d".
            var UrlTemp = mSeriAndEnery.mserials[SerialSelectLand].newlands[ChildSerialSelectLand].ABPath + "/";
            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
                UrlTemp = mSeriAndEnery.mserials[SerialSelectLand].newlands[ChildSerialSelectLand].ABPath + "IOS/";
            var UrlTemp1 = mSeriAndEnery.mserials[SerialSelectLand].newlands[ChildSerialSelectLand].ABPath + ".unity3d";
            var UrlTemp2 = mSeriAndEnery.mserials[SerialSelectLand].newlands[ChildSerialSelectLand].ABPath + "scene.unity3d";
            if (!string.IsNullOrEmpty(SceneTemp) && !string.IsNullOrEmpty(UrlTemp) && !string.IsNullOrEmpty(UrlTemp1) && !string.IsNullOrEmpty(UrlTemp2))
            {
                LoadLanded = true;
                // LoadQuestion and LoadLevelDo read this array by position: [0] folder, [1] main
                // bundle, [2] scene bundle, [3] scene name. Keep the order if an entry is added.
                object[] temp = new object[4] { UrlTemp, UrlTemp1, UrlTemp2, SceneTemp };
                // LoadLanded is already true when this call is made, and CheckExtractResource
                // receives LoadQuestion together with the argument array.
                Singleton<GameManager>.Instance.CheckExtractResource(UrlTemp, LoadQuestion, temp, true);
            }

        }
    }


    #endregion

    /// <summary>
    /// 判断字符串显示宽度是否超长
    /// </summary>
    /// <param name="input"></param>
    /// <param name="total"></param>
    /// <returns></returns>
    public static bool JudgeString(string input, int total)
    {
        // Adds up a display width and returns false as soon as it exceeds total, so the rest of
        // the input is never scanned; an empty input returns true. With total 10, "ab中" reaches 4
        // and passes, while six CJK characters reach 12 and fail on the sixth.
        int length = 0;
        foreach (char c in input)
        {
            // Characters in the CJK Unified Ideographs range count as width 2, and every other
            // character counts as width 1.
            if (c >= 0x4E00 && c <= 0x9FBB)
            {
                length += 2;
            }
            else
            {
                length += 1;
            }
            if (length > total)
            {
                return false;
            }
        }
        return true;
    }

    #region 加载关卡
    private static void LoadQuestion(object[] send)
    {
        // Loads the main bundle first and requests the scene bundle only from its completion
        // callback, so the main bundle is loaded before the scene bundle is requested.
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[1].ToString(),
                    (AssetBundle get) =>
                    {
                        LoadLevelDo(send);
                    });

    }
    private static void LoadLevelDo(object[] send)
    {
        Singleton<LoadSource>.Instance.loadSource(send[0].ToString(), send[2].ToString(),
                    (AssetBundle get) =>
                    {
                        // LoadEnergyDeal receives the scene name before LoadScene is called, and
                        // both calls use the same name from slot 3.
                        Singleton<MessageInit>.Instance.LoadEnergyDeal(send[3].ToString());
                        SceneManager.LoadScene(send[3].ToString());
                    });
    }

    #endregion

    /// <summary>
    /// 获取能量字符串
    /// </summary>
    /// <returns></returns>
    public static string GetEnergyScenceName()
    {
        // A value of -1 in either selection means nothing is selected, and an empty string is
        // returned; out-of-range indices also return an empty string instead of throwing.
        if (SerialSelect != -1 && ChildSerialSelect != -1)
        {
            if (SerialSelect < mSeriAndEnery.mserials.Count && ChildSerialSelect < mSeriAndEnery.mserials[SerialSelect].energys.Count)
            {

                return mSeriAndEnery.mserials[SerialSelect].energys[ChildSerialSelect].Scence;
            }
            return "";
        }
        return "";
    }

    /// <summary>
    ///动态的数据获取
    /// </summary>
    public static DotaMsgData.UrlAndSerialMsg mARDataes = null;
    /// <summary>
    /// These catalogs are read without null checks by the accessors below, so they must be assigned
    /// before use. getAbPath takes its per-mode URL prefixes from mARDataes for every mode.
    /// </summary>
    public static DotaMsgData.UrlAndSerialMsg mEnerDataes = null;
    public static DotaMsgData.SerialsAudio mZhiYinDatas = null;
    public static DotaMsgData.SerialsAudio mBanDuDatas = null;

    public static int getAudioCount(DynaMode getMode)
    {
        // The audio count always refers to the currently selected series and child, not to
        // arguments; AR and Energy return 0.
        var Serialstmepselect = getSelect(getMode, ImgMode.serial);
        var childSerialstemp = getSelect(getMode, ImgMode.child);
        switch (getMode)
        {
            case DynaMode.zhiying:
                return mZhiYinDatas.seriales[Serialstmepselect].childGet[childSerialstemp].details.Count;
            case DynaMode.bandu:
                return mBanDuDatas.seriales[Serialstmepselect].childGet[childSerialstemp].details.Count;
        }
        return 0;
    }



    public static int GetChildCountBySerial(DynaMode getMode, int serial)
    {

        // No null check is made on childGet here, whereas getCount returns 0 for a null Energy
        // childGet.
        switch (getMode)
        {
          case DynaMode.AR:
                return mARDataes.seriales[serial].childGet.Count;
            case DynaMode.zhiying:
                return mZhiYinDatas.seriales[serial].childGet.Count;

            case DynaMode.bandu:
                return mBanDuDatas.seriales[serial].childGet.Count;
            case DynaMode.Energy:
                return mEnerDataes.seriales[serial].childGet.Count;

        }
        return 0;
    }

    /// <summary>
    /// With ImgMode.serial this returns the number of series in the mode's catalog. Any other
    /// ImgMode returns the child count of the series currently selected through getSelect.
    /// </summary>
    public static int getCount(DynaMode getMode, ImgMode selcetMode)
    {
        switch (getMode)
        {
            case DynaMode.AR:
                if (selcetMode == ImgMode.serial)
                {

                    return mARDataes.seriales.Count;
                }
                else
                {

                    var SerialsTemp = getSelect(getMode, ImgMode.serial);
                    return mARDataes.seriales[SerialsTemp].childGet.Count;
                }

            case DynaMode.zhiying:
                if (selcetMode == ImgMode.serial)
                {

                    return mZhiYinDatas.seriales.Count;
                }
                else
                {
                    var SerialsTemp = getSelect(getMode, ImgMode.serial);
                    return mZhiYinDatas.seriales[SerialsTemp].childGet.Count;
                }
            case DynaMode.bandu:
                if (selcetMode == ImgMode.serial)
                {

                    return mBanDuDatas.seriales.Count;
                }
                else
                {
                    var SerialsTemp = getSelect(getMode, ImgMode.serial);

                    return mBanDuDatas.seriales[SerialsTemp].childGet.Count;
                }

            case DynaMode.Energy:
                if (selcetMode == ImgMode.serial)
                {

                    return mEnerDataes.seriales.Count;
                }
                else
                {
                    var SerialsTemp = getSelect(getMode, ImgMode.serial);
                    // Only Energy treats a missing child list as 0; the other modes require
                    // childGet to be non-null.
                    if (mEnerDataes.seriales[SerialsTemp].childGet == null)
                    {
                        return 0;
                    }
                    return mEnerDataes.seriales[SerialsTemp].childGet.Count;
                }

        }
        return 0;
    }

    public static int getSelect(DynaMode getMode, ImgMode selcetMode = ImgMode.serial)
    {
        // Reading also writes: the first lookup of a mode stores 0 in the chosen dictionary, so
        // ContainsKey is true afterwards.
        if (selcetMode == ImgMode.serial)
        {
            if (!serialClicked.ContainsKey(getMode))
            {
                serialClicked[getMode] = 0;
            }
            return serialClicked[getMode];
        }

        if (selcetMode == ImgMode.child)
        {
            if (!childClicked.ContainsKey(getMode))
            {
                childClicked[getMode] = 0;
            }
            return childClicked[getMode];
        }
        else
        {
            if (!AudioClicked.ContainsKey(getMode))
            {
                AudioClicked[getMode] = 0;
            }
            return AudioClicked[getMode];
        }

    }



    /// <summary>
    /// Child -1 returns the series image. Otherwise imgmode chooses the child field: child gives
    /// Image, Imgmain gives ImageMain and ImgDetail gives the detail image. Combinations that have
    /// no case end at the empty string.
    /// </summary>
    public static string getImgName(DynaMode getMode, int Serial, int Child = -1, ImgMode imgmode = ImgMode.serial)
    {

        switch (getMode)
        {

            case DynaMode.AR:
                if (Child == -1)
                {
                    return mARDataes.seriales[Serial].Image;
                }
                else
                {
                    switch (imgmode)
                    {
                        case ImgMode.child:
                            return mARDataes.seriales[Serial].childGet[Child].Image;
                        case ImgMode.Imgmain:
                            return mARDataes.seriales[Serial].childGet[Child].ImageMain;
                        case ImgMode.ImgDetail:
                            return mARDataes.seriales[Serial].childGet[Child].ImageMainDetail;
                    }
                }
                break;
            case DynaMode.Energy:
                if (Child == -1)
                {
                    return mEnerDataes.seriales[Serial].Image;
                }
                else
                {
                    switch (imgmode)
                    {

                        case ImgMode.child:
                            return mEnerDataes.seriales[Serial].childGet[Child].Image;
                        case ImgMode.Imgmain:
                            return mEnerDataes.seriales[Serial].childGet[Child].ImageMain;
                        case ImgMode.ImgDetail:
                            return mEnerDataes.seriales[Serial].childGet[Child].ImageMainDetail;
                    }
                }

                break;

            case DynaMode.zhiying:
                if (Child == -1)
                {
                    return mZhiYinDatas.seriales[Serial].Image;
                }
                else
                {
                    // The audio modes have no Imgmain field, so Imgmain (or serial with a child
                    // index) returns an empty string for zhiying and bandu.
                    switch (imgmode)
                    {
                        case ImgMode.child:
                            return mZhiYinDatas.seriales[Serial].childGet[Child].Image;
                        case ImgMode.ImgDetail:
                            return mZhiYinDatas.seriales[Serial].childGet[Child].ImageDetail;

                    }

                }
                break;
            case DynaMode.bandu:
                if (Child == -1)
                {
                    return mBanDuDatas.seriales[Serial].Image;
                }
                else
                {
                    switch (imgmode)
                    {
                        case ImgMode.child:
                            return mBanDuDatas.seriales[Serial].childGet[Child].Image;
                        case ImgMode.ImgDetail:
                            return mBanDuDatas.seriales[Serial].childGet[Child].ImageDetail;
                    }

                }

                break;
        }

        return "";
    }

    public static string getAudioName(DynaMode getMode, int audionum)
    {
        // The series and child come from the current selection, and only audionum is supplied by
        // the caller; non-audio modes return an empty string.
        var Serial = getSelect(getMode, ImgMode.serial);
        var Child = getSelect(getMode, ImgMode.child);
        switch (getMode)
        {

            case DynaMode.zhiying:
                return mZhiYinDatas.seriales[Serial].childGet[Child].details[audionum].Name;
            case DynaMode.bandu:
                return mBanDuDatas.seriales[Serial].childGet[Child].details[audionum].Name;
        }
        return "";
    }
    /// <summary>
    /// 检查是否锁定
    /// </summary>
    /// <param name="getMode"></param>
    /// <param name="Serial"></param>
    /// <param name="Child"></param>
    /// <param name="childAudio"></param>
    /// <returns></returns>
    public static bool checkIslocked(DynaMode getMode, int Serial, int Child, int childAudio = -1)
    {

        // The audio modes lock each detail, so childAudio must be a valid detail index for them.
        // Energy locks at the child level and ignores childAudio, and AR is never locked.
        switch (getMode)
        {

            case DynaMode.AR:
                break;
            case DynaMode.zhiying:
                return mZhiYinDatas.seriales[Serial].childGet[Child].details[childAudio].isLock;

            case DynaMode.bandu:
                return mBanDuDatas.seriales[Serial].childGet[Child].details[childAudio].isLock;

            case DynaMode.Energy:
                return mEnerDataes.seriales[Serial].childGet[Child].isLocked;

        }

        return false;
    }

    public static double getMoney(DynaMode getMode, int Serial, int Child)
    {

        // AR has no price here and returns 0; the other modes read moneyNeed from the child entry.
        switch (getMode)
        {

            case DynaMode.AR:
                break;
            case DynaMode.zhiying:
                return mZhiYinDatas.seriales[Serial].childGet[Child].moneyNeed;

            case DynaMode.bandu:
                return mBanDuDatas.seriales[Serial].childGet[Child].moneyNeed;

            case DynaMode.Energy:

                return mEnerDataes.seriales[Serial].childGet[Child].moneyNeed;

        }

        return 0;
    }
    /// <summary>
    /// 强制解锁
    /// </summary>
    /// <param name="mode"></param>
    public static void UnLockSet(DynaMode mode)
    {

        // Unlocks only in the in-memory catalog, for the currently selected series and child: all
        // audio details for zhiying and bandu, or the child flag for Energy. AR is left unchanged.
        var Serial = getSelect(mode, ImgMode.serial);
        var Child = getSelect(mode, ImgMode.child);
        switch (mode)
        {
            case DynaMode.zhiying:
                foreach (var item in mZhiYinDatas.seriales[Serial].childGet[Child].details)
                {
                    item.isLock = false;
                }
                break;

            case DynaMode.bandu:
                foreach (var item in mBanDuDatas.seriales[Serial].childGet[Child].details)
                {
                    item.isLock = false;
                }
                break;
            case DynaMode.Energy:
                mEnerDataes.seriales[Serial].childGet[Child].isLocked = false;
                break;

        }

    }

    public static string getName(DynaMode getMode, int Serial, int Child = -1)
    {
        // Child -1 returns the series name; any other value returns that child's ChildSerilName.
        switch (getMode)
        {

            case DynaMode.AR:
                if (Child == -1)
                {
                    return mARDataes.seriales[Serial].Name;
                }
                else
                {
                    return mARDataes.seriales[Serial].childGet[Child].ChildSerilName;
                }

            case DynaMode.Energy:
                if (Child == -1)
                {
                    return mEnerDataes.seriales[Serial].Name;
                }
                else
                {
                    return mEnerDataes.seriales[Serial].childGet[Child].ChildSerilName;
                }

            case DynaMode.zhiying:
                if (Child == -1)
                {
                    return mZhiYinDatas.seriales[Serial].Name;
                }
                else
                {
                    return mZhiYinDatas.seriales[Serial].childGet[Child].ChildSerilName;
                }
            case DynaMode.bandu:
                if (Child == -1)
                {
                    return mBanDuDatas.seriales[Serial].Name;
                }
                else
                {
                    return mBanDuDatas.seriales[Serial].childGet[Child].ChildSerilName;
                }


        }
        return "";
    }

    public static string GetAudioUrlWeb(DynaMode getMode, int Serial, int Child, int childAudio)
    {

        var tempUrl = "";
        // Only the audio modes have a playback URL, and AR and Energy return the empty initial
        // value.
        switch (getMode)
        {

            case DynaMode.zhiying:
                return mZhiYinDatas.seriales[Serial].childGet[Child].details[childAudio].UrlPlay;
            case DynaMode.bandu:
                return mBanDuDatas.seriales[Serial].childGet[Child].details[childAudio].UrlPlay;

        }

        return tempUrl;
    }

    public static string getAbName(DynaMode getMode, int Serial, int Child = -1, int childAudio = -1)
    {
        // AR and Energy append ".unity3d" to the series or child AbName. The audio modes return an
        // empty string at series level, and otherwise return the detail's AudioName, so childAudio
        // must be a valid index there.
        switch (getMode)
        {

            case DynaMode.AR:
                if (Child == -1)
                {
                    return mARDataes.seriales[Serial].AbName + ".unity3d"; ;
                }
                else
                {
                    return mARDataes.seriales[Serial].childGet[Child].AbName + ".unity3d"; ;
                }

            case DynaMode.Energy:
                if (Child == -1)
                {
                    return mEnerDataes.seriales[Serial].AbName + ".unity3d"; ;
                }
                else
                {
                    return mEnerDataes.seriales[Serial].childGet[Child].AbName + ".unity3d"; ;
                }

            case DynaMode.zhiying:
                if (Child == -1)
                {
                    return ""; ;
                }
                else
                {
                    return mZhiYinDatas.seriales[Serial].childGet[Child].details[childAudio].AudioName; ;
                }
            case DynaMode.bandu:
                if (Child == -1)
                {
                    return ""; ;
                }
                else
                {
                    return mBanDuDatas.seriales[Serial].childGet[Child].details[childAudio].AudioName; ;
                }

        }
        return "";
    }

    public static string getScene(DynaMode getMode, int Serial, int Child)
    {
        var tempName = "";

        // Only AR and Energy have scenes, and Child must be a real index; other modes return an
        // empty string.
        switch (getMode)
        {

            case DynaMode.AR:
                tempName = mARDataes.seriales[Serial].childGet[Child].Scence;
                break;

            case DynaMode.Energy:
                tempName = mEnerDataes.seriales[Serial].childGet[Child].Scence;
                break;
        }

        return tempName;
    }

    public static string getAbPath(DynaMode getMode, int Serial, int Child = -1, int ChildAudio = -1)
    {
        var tempUrl = "";

        // Builds prefix + "/" + a relative path + "/", where the prefix always comes from
        // mARDataes. AR and Energy switch to the IOS path fields on iPhone, and the audio modes
        // have no iOS variant but can go down to a detail's AbPath.
        switch (getMode)
        {

            case DynaMode.AR:
                tempUrl = mARDataes.Ar + "/";

                if (Child == -1)
                {
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        tempUrl += mARDataes.seriales[Serial].ABABPathIOS;
                    }
                    else
                        tempUrl += mARDataes.seriales[Serial].ABABPath;
                }
                else
                {
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        tempUrl += mARDataes.seriales[Serial].childGet[Child].ABPathIOS;
                    }
                    else
                        tempUrl += mARDataes.seriales[Serial].childGet[Child].ABPath;
                }
                break;

            case DynaMode.Energy:
                // This mode's prefix is read from mARDataes, not mEnerDataes, so both catalogs
                // must be set.
                tempUrl = mARDataes.Energy + "/";
                if (Child == -1)
                {
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        tempUrl += mEnerDataes.seriales[Serial].ABABPathIOS;
                    }
                    else
                        tempUrl += mEnerDataes.seriales[Serial].ABABPath;
                }
                else
                {
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        tempUrl += mEnerDataes.seriales[Serial].childGet[Child].ABPathIOS;
                    }
                    else
                        tempUrl += mEnerDataes.seriales[Serial].childGet[Child].ABPath;
                }
                break;

            case DynaMode.zhiying:
                tempUrl = mARDataes.zhiying + "/";
                if (Child == -1)
                {
                    tempUrl += mZhiYinDatas.seriales[Serial].ABABPath;
                }
                else
                {
                    // ChildAudio -1 stops at the child folder; any other value descends to that
                    // detail's AbPath.
                    if (ChildAudio == -1)
                    {
                        tempUrl += mZhiYinDatas.seriales[Serial].childGet[Child].ABPath;
                    }
                    else
                    {
                        tempUrl += mZhiYinDatas.seriales[Serial].childGet[Child].details[ChildAudio].AbPath;
                    }

                }

                break;
            case DynaMode.bandu:
                tempUrl = mARDataes.bandu + "/";
                if (Child == -1)
                {
                    tempUrl += mBanDuDatas.seriales[Serial].ABABPath;
                }
                else
                {
                    if (ChildAudio == -1)
                    {
                        tempUrl += mBanDuDatas.seriales[Serial].childGet[Child].ABPath;
                    }
                    else
                    {
                        tempUrl += mBanDuDatas.seriales[Serial].childGet[Child].details[ChildAudio].AbPath;
                    }

                }
                break;


        }
        // Example: prefix "ar" with series ABABPath "s1" gives "ar/s1/", so every returned path
        // ends with a slash.
        return tempUrl + "/";

    }

    public const int childSerImage = 0;

    public const int childSerScene = 1;
    public const int childSerName = 2;
    public const int childSerIsGet = 3;

    /// <summary>
    /// This coroutine must be started with StartCoroutine. It reads a file under Util.DataPath and,
    /// on success, replaces the sprite on Img; on failure it logs the error and leaves Img
    /// unchanged.
    /// </summary>
    public static IEnumerator LoadSpriteByWWW(string _url, Image Img)
    {
        _url = Util.DataPath + _url;
        _url = "file://" + _url;


        WWW _www = new WWW(_url);
        yield return _www;

        if (_www.error == null)
        {
            // The sprite covers the whole texture, and the pivot (0.5, 0.5) is its centre.
            Img.sprite = Sprite.Create(_www.texture, new Rect(0, 0, _www.texture.width, _www.texture.height), new Vector2(0.5f, 0.5f)); //从www中获取下载的图片;
        }
        else
        {
            Debug.LogError(_www.error);
        }
        // Dispose runs after either branch, so the request is released whether or not loading
        // succeeded.
        _www.Dispose();
    }
}
