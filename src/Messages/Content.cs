// Messages: energy, land, AR/audio catalogues, unlock, payment history.
using System.Collections.Generic;
using ProtoBuf;

namespace DotaMsgData
{
    // 只带用户 id 的请求: 632, 638, 652-656, pay list
    [ProtoContract]
    public class Req_EnergyData
    {
        /// <summary>
        /// One class for every request that needs only the user id; the table maps 632, 652-656 and
        /// the pay list to it, each with a different reply class.
        /// </summary>
        [ProtoMember(1)] public string userID;
    }

    [ProtoContract]
    public class Req_EnergyDataSet
    {
        /// <summary>
        /// Sent as both 633 and 651; serial together with childSerial names one item, the same pair
        /// Res_EnergyData and LandData carry.
        /// </summary>
        [ProtoMember(1)] public string userID;
        [ProtoMember(2)] public int serial;
        [ProtoMember(3)] public int childSerial;
        [ProtoMember(4)] public bool isDelete;
        [ProtoMember(5)] public int RYX;
        [ProtoMember(6)] public int LevelLoad;
    }

    [ProtoContract]
    public class Res_EnergyDataList
    {
        /// <summary>
        /// Reply of both the energy search and 652; with no items the list stays empty.
        /// </summary>
        [ProtoMember(1)] public List<Res_EnergyData> datas = new List<Res_EnergyData>();
    }

    [ProtoContract]
    public class Res_EnergyData
    {
        /// <summary>
        /// protobuf-net leaves zero ints out by default, so a missing field reads back as 0.
        /// </summary>
        [ProtoMember(1)] public int serial;
        [ProtoMember(2)] public int childSerial;
    }

    [ProtoContract]
    public class Req_LoadLandLevel
    {
        /// <summary>
        /// Used by both load-land requests; only LOADLANDDATAR gets res_LandDatas back, the other
        /// gets a DefaultMsg.
        /// </summary>
        [ProtoMember(1)] public string userID;
        [ProtoMember(2)] public int serial;
        [ProtoMember(3)] public int childSerial;
    }

    [ProtoContract]
    public class res_LandDatas
    {
        /// <summary>
        /// ret at tag 1 as in the other replies, with the list at tag 2.
        /// </summary>
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public List<LandData> dataGets = new List<LandData>();
    }

    [ProtoContract]
    public class LandData
    {
        [ProtoMember(1)] public int serial;
        [ProtoMember(2)] public int childSerial;
        /// <summary>
        /// One level per serial/childSerial pair.
        /// </summary>
        [ProtoMember(3)] public int level;
    }

    // 能量站/新大陆/AR 的系列数据 (ValueSet.mSeriAndEnery)
    [ProtoContract]
    public class SerialAndLadnEnergy
    {
        [ProtoMember(1)] public List<MSerial> mserials = new List<MSerial>();
    }

    [ProtoContract]
    public class MSerial
    {
        /// <summary>
        /// Each series holds three separate child lists, ars, energys and newlands, each with its
        /// own item class and image field.
        /// </summary>
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public string arName;
        [ProtoMember(3)] public string ABABPath;
        [ProtoMember(4)] public string ImageAR;
        [ProtoMember(5)] public string ImageEnergy;
        [ProtoMember(6)] public string ImageNewLand;
        /// <summary>
        /// isShowEnergy is set per series, not per item.
        /// </summary>
        [ProtoMember(7)] public bool isShowEnergy;
        [ProtoMember(8)] public List<ArItem> ars = new List<ArItem>();
        [ProtoMember(9)] public List<EnergyItem> energys = new List<EnergyItem>();
        [ProtoMember(10)] public List<LandItem> newlands = new List<LandItem>();
    }

    [ProtoContract]
    public class ArItem
    {
        [ProtoMember(1)] public string ChildSerilName;
        [ProtoMember(2)] public string ABABPath;
        [ProtoMember(3)] public string ImageSmall;
        [ProtoMember(4)] public string ImageBig;
        [ProtoMember(5)] public string ImageBigAR;
        [ProtoMember(6)] public string Scence;
    }

    [ProtoContract]
    public class EnergyItem
    {
        [ProtoMember(1)] public string ABPath;
        [ProtoMember(2)] public string ChildSerilName;
        [ProtoMember(3)] public string Image;
        [ProtoMember(4)] public string ImageMain;
        [ProtoMember(5)] public string Scence;
    }

    [ProtoContract]
    public class LandItem
    {
        [ProtoMember(1)] public string ABPath;
        [ProtoMember(2)] public string Image;
        [ProtoMember(3)] public bool isGetted;
        /// <summary>
        /// Questions nest inside each LandItem and carry only a Scene name.
        /// </summary>
        [ProtoMember(4)] public List<LandQuestion> questions = new List<LandQuestion>();
    }

    [ProtoContract]
    public class LandQuestion
    {
        [ProtoMember(1)] public string Scene;
    }

    // 853 AR, 855 能量站
    [ProtoContract]
    public class UrlAndSerialMsg
    {
        /// <summary>
        /// One class for both the AR and energy-station catalogues (653, 655): url and four strings
        /// first, with the series list last at tag 6.
        /// </summary>
        [ProtoMember(1)] public string url;
        [ProtoMember(2)] public string Ar;
        [ProtoMember(3)] public string Energy;
        [ProtoMember(4)] public string zhiying;
        [ProtoMember(5)] public string bandu;
        [ProtoMember(6)] public List<UrlSerial> seriales = new List<UrlSerial>();
    }

    [ProtoContract]
    public class UrlSerial
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public string Image;
        [ProtoMember(3)] public string AbName;
        [ProtoMember(4)] public string ABABPath;
        /// <summary>
        /// iOS paths sit beside the other paths at their own tags, in both UrlSerial and UrlChild.
        /// </summary>
        [ProtoMember(5)] public string ABABPathIOS;
        [ProtoMember(6)] public List<UrlChild> childGet = new List<UrlChild>();
    }

    [ProtoContract]
    public class UrlChild
    {
        [ProtoMember(1)] public string Image;
        [ProtoMember(2)] public string ImageMain;
        [ProtoMember(3)] public string ImageMainDetail;
        [ProtoMember(4)] public string ChildSerilName;
        [ProtoMember(5)] public string AbName;
        [ProtoMember(6)] public string ABPath;
        [ProtoMember(7)] public string ABPathIOS;
        [ProtoMember(8)] public string Scence;
        [ProtoMember(9)] public bool isLocked;
        /// <summary>
        /// moneyNeed is a protobuf double, so an amount such as 9.9 travels as a 64-bit float, not
        /// a decimal.
        /// </summary>
        [ProtoMember(10)] public double moneyNeed;
    }

    // 854 知音, 856 伴读
    [ProtoContract]
    public class SerialsAudio
    {
        /// <summary>
        /// Shared by 654 and 656.
        /// </summary>
        [ProtoMember(1)] public List<AudioSerial> seriales = new List<AudioSerial>();
    }

    [ProtoContract]
    public class AudioSerial
    {
        /// <summary>
        /// Audio series and children carry int IDs, unlike the URL catalogue, which names children
        /// only by strings.
        /// </summary>
        [ProtoMember(1)] public int ID;
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public string Image;
        [ProtoMember(4)] public string ABABPath;
        [ProtoMember(5)] public List<AudioChild> childGet = new List<AudioChild>();
    }

    [ProtoContract]
    public class AudioChild
    {
        [ProtoMember(1)] public int ID;
        [ProtoMember(2)] public string Image;
        [ProtoMember(3)] public string ImageDetail;
        [ProtoMember(4)] public string ChildSerilName;
        [ProtoMember(5)] public string ABPath;
        [ProtoMember(6)] public double moneyNeed;
        [ProtoMember(7)] public List<AudioDetail> details = new List<AudioDetail>();
    }

    [ProtoContract]
    public class AudioDetail
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public string UrlPlay;
        [ProtoMember(3)] public string AudioName;
        [ProtoMember(4)] public string AbPath;
        /// <summary>
        /// Lock state sits on each track here (isLock), while the URL catalogue locks whole
        /// children (isLocked).
        /// </summary>
        [ProtoMember(5)] public bool isLock;
    }

    // 657-659 解锁
    [ProtoContract]
    public class ReqUnLock
    {
        /// <summary>
        /// Every unlock id is a string, though series numbers are ints in the energy and land
        /// messages.
        /// </summary>
        [ProtoMember(1)] public string UserID;
        [ProtoMember(2)] public string CodeGet;
        [ProtoMember(3)] public string serialID;
        [ProtoMember(4)] public string childSerial;
    }

    [ProtoContract]
    public class ResPayDetailList
    {
        /// <summary>
        /// The pay list reply; each item keeps time and paycount as strings, and nothing here
        /// parses or sums them.
        /// </summary>
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public List<PayDetailItem> lists = new List<PayDetailItem>();
    }

    [ProtoContract]
    public class PayDetailItem
    {
        [ProtoMember(1)] public string time;
        [ProtoMember(2)] public string model;
        [ProtoMember(3)] public string lanmu;
        [ProtoMember(4)] public string jiemu;
        [ProtoMember(5)] public string paycount;
    }
}
