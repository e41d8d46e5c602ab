// Messages: family, members, lock time, invitations.
using System.Collections.Generic;
using ProtoBuf;

namespace DotaMsgData
{
    // 613 / 616
    [ProtoContract]
    public class Req_FamilyInfo
    {
        /// <summary>
        /// Sent both for family info and for 616, whose reply is Res_Messages instead.
        /// </summary>
        [ProtoMember(1)] public string userid;
    }

    [ProtoContract]
    public class Res_FamilyInfo
    {
        [ProtoMember(1)] public string familyid; // "-1": 没有家族
        [ProtoMember(2)] public string familyname;
        [ProtoMember(3)] public string familyhead;
        /// <summary>
        /// Members reuse the login class, so each carries the whole player record, childs included.
        /// </summary>
        [ProtoMember(4)] public List<PlayerLoginInfoGet> mems = new List<PlayerLoginInfoGet>();
        /// <summary>
        /// Stays null when the reply carries no time settings.
        /// </summary>
        [ProtoMember(5)] public Set_Time settime;
    }

    [ProtoContract]
    public class Set_Time
    {
        /// <summary>
        /// Fifteen plain ints with no range checks here; the suffixes 1-3 form three parallel
        /// groups of Begin and End fields.
        /// </summary>
        [ProtoMember(1)] public int BeginH1;
        [ProtoMember(2)] public int BeginH2;
        [ProtoMember(3)] public int BeginH3;
        [ProtoMember(4)] public int BeginM1;
        [ProtoMember(5)] public int BeginM2;
        [ProtoMember(6)] public int BeginM3;
        [ProtoMember(7)] public int EndH1;
        [ProtoMember(8)] public int EndH2;
        [ProtoMember(9)] public int EndH3;
        [ProtoMember(10)] public int EndM1;
        [ProtoMember(11)] public int EndM2;
        [ProtoMember(12)] public int EndM3;
        [ProtoMember(13)] public int restH;
        [ProtoMember(14)] public int restM;
        [ProtoMember(15)] public int restMin;
    }

    [ProtoContract]
    public class Req_SetTim
    {
        [ProtoMember(1)] public string userid;
        /// <summary>
        /// The 646 request, wrapping a whole Set_Time together with the user id.
        /// </summary>
        [ProtoMember(2)] public Set_Time settime;
    }

    // id + 值: family/player rename, head, badge, lock password, birthday
    [ProtoContract]
    public class Req_ChangeFamilyName
    {
        /// <summary>
        /// The generic id-plus-value request used for 619, 621, the player rename, the birthday,
        /// 624 and 627; familyid holds whichever id the request targets, and nameget holds the new
        /// value.
        /// </summary>
        [ProtoMember(1)] public string familyid;
        [ProtoMember(2)] public string nameget;
    }

    // 606 / 610
    [ProtoContract]
    public class RegisterFamily
    {
        /// <summary>
        /// Sent for 606 and for the family-child request, both answered by DefaultMsg.
        /// </summary>
        [ProtoMember(1)] public string FamilyName;
        [ProtoMember(2)] public string Sex;
        [ProtoMember(3)] public string Birth;
        [ProtoMember(4)] public string Area;
        [ProtoMember(5)] public string HuiZhang;
        [ProtoMember(6)] public string PhoneNum;
        [ProtoMember(7)] public string wxID;
        [ProtoMember(8)] public string ChildName;
        [ProtoMember(9)] public string childHead;
    }

    [ProtoContract]
    public class AddChild
    {
        /// <summary>
        /// The 625 request, which names the existing family by FamilyID.
        /// </summary>
        [ProtoMember(1)] public string FamilyID;
        [ProtoMember(2)] public string Sex;
        [ProtoMember(3)] public string Birth;
        [ProtoMember(4)] public string childHead;
        [ProtoMember(5)] public string ChildName;
    }

    [ProtoContract]
    public class SureInviteFamily
    {
        [ProtoMember(1)] public string userid;
        [ProtoMember(2)] public string passJion;
        /// <summary>
        /// Sent as Ask_SureInjoin; isAccept chooses between accepting and refusing.
        /// </summary>
        [ProtoMember(3)] public bool isAccept;
        [ProtoMember(4)] public string idMessage;
    }

    [ProtoContract]
    public class FindUserID
    {
        /// <summary>
        /// Shared by AskFindid, askInviteJiTingFamily and Ask_wxInvite; only the first two get
        /// ResFindUserID back, the last a DefaultMsg.
        /// </summary>
        [ProtoMember(1)] public string userid;
        [ProtoMember(2)] public string familyid; // also the join password
        [ProtoMember(3)] public string usersend;
    }

    [ProtoContract]
    public class ResFindUserID
    {
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public string detail;
        /// <summary>
        /// username at tag 3, beside the usual ret and detail.
        /// </summary>
        [ProtoMember(3)] public string username;
    }

    [ProtoContract]
    public class Res_Messages
    {
        /// <summary>
        /// The 616 reply; an empty inbox is an empty list.
        /// </summary>
        [ProtoMember(1)] public List<MessageInfo> messages = new List<MessageInfo>();
    }

    [ProtoContract]
    public class MessageInfo
    {
        [ProtoMember(1)] public string messageType; // StaticValue.messageType.系统 = 邀请
        [ProtoMember(2)] public string message;
        [ProtoMember(3)] public string messageID;
    }
}
