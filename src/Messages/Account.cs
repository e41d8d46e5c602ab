// Messages: generic reply, register, login, password, role (protobuf contracts).
using System.Collections.Generic;
using ProtoBuf;

namespace DotaMsgData
{
    // 通用回复; also the request of 620 (detail = member id)
    [ProtoContract]
    public class DefaultMsg
    {
        /// <summary>
        /// The table uses this as the reply for most requests, so one ret/detail pair has to serve
        /// all of them.
        /// </summary>
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public string detail;
    }

    /// <summary>
    /// Only the ProtoMember numbers reach the wire; fields may be renamed freely, but renumbering
    /// or reusing a number breaks decoding on whichever side still uses the old number.
    /// </summary>
    [ProtoContract]
    public class Register_Req
    {
        /// <summary>
        /// Also sent as 604 and as the phone check, where the table notes that phoneNum carries a
        /// WeChat id.
        /// </summary>
        [ProtoMember(1)] public string phoneNum;
    }

    [ProtoContract]
    public class Register_Res
    {
        /// <summary>
        /// Register_Ret_Read names the value 1 that msgCode takes.
        /// </summary>
        public enum Ret_MessageCode { Register_Ret_Read = 1 }
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public string detail;
        [ProtoMember(3)] public uint msgCode; // 1 = 验证码已发送
    }

    [ProtoContract]
    public class Register_InfoReq
    {
        /// <summary>
        /// Reused for 605, 629 and 642, so each request fills only the fields its id needs; null
        /// strings are left out of the encoded body.
        /// </summary>
        [ProtoMember(1)] public string PhoneGet;
        [ProtoMember(2)] public string CodeGet;
        [ProtoMember(3)] public string Name;
        [ProtoMember(4)] public string Pass;
        [ProtoMember(5)] public string wxID;
        [ProtoMember(6)] public string Charactor;
        [ProtoMember(7)] public string headSet;
        [ProtoMember(8)] public string Area;
    }

    [ProtoContract]
    public class Register_InfoRes
    {
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public string detail;
    }

    [ProtoContract]
    public class Login_Req
    {
        /// <summary>
        /// Also the request of 630, the password check.
        /// </summary>
        [ProtoMember(1)] public string PhoneGet;
        [ProtoMember(2)] public string Pass;
        [ProtoMember(3)] public string wxID;
        /// <summary>
        /// The network manager also sends the device id as the X-Device-Id header on every request.
        /// </summary>
        [ProtoMember(4)] public string DeviceId;
    }

    [ProtoContract]
    public class Res_Login
    {
        [ProtoMember(1)] public int ret;
        [ProtoMember(2)] public string detail; // ret 1: 登录用户 id
        /// <summary>
        /// Stays null when the reply carries no player info.
        /// </summary>
        [ProtoMember(3)] public PlayerLoginInfoGet playerLoginInfoGet;
    }

    /// <summary>
    /// Also the member record in Res_FamilyInfo.mems.
    /// </summary>
    [ProtoContract]
    public class PlayerLoginInfoGet
    {
        [ProtoMember(1)] public string IdGet;
        [ProtoMember(2)] public string PlayerName;
        [ProtoMember(3)] public string Charactor; // StaticValue.Charactor string
        [ProtoMember(4)] public string headGet;
        [ProtoMember(5)] public int ZHDorYYX;
        [ProtoMember(6)] public bool HaveFamily;
        [ProtoMember(7)] public bool isAdmin;
        [ProtoMember(8)] public string LockPass;
        [ProtoMember(9)] public string wxId;
        [ProtoMember(10)] public string PhoneNum;
        [ProtoMember(11)] public string birthGet;
        [ProtoMember(12)] public string sexGet;
        /// <summary>
        /// Initialised so a reply with no children yields an empty list rather than null.
        /// </summary>
        [ProtoMember(13)] public List<ChildInfoGet> childs = new List<ChildInfoGet>();
    }

    [ProtoContract]
    public class ChildInfoGet
    {
        [ProtoMember(1)] public string IdGet;
        [ProtoMember(2)] public string PlayerName;
        [ProtoMember(3)] public string headGet;
        [ProtoMember(4)] public string birthGet;
        [ProtoMember(5)] public string SexGet;
        /// <summary>
        /// ZHDorYYX and PhoneNum repeat player fields, but at tags 6 and 7 here against 5 and 10 in
        /// PlayerLoginInfoGet.
        /// </summary>
        [ProtoMember(6)] public int ZHDorYYX;
        [ProtoMember(7)] public string PhoneNum;
    }

    [ProtoContract]
    public class Req_CharactorSetSure
    {
        /// <summary>
        /// Sent for both the set and the frozen confirmation requests.
        /// </summary>
        [ProtoMember(1)] public string userid;
        [ProtoMember(2)] public string DeviceId;
    }

    [ProtoContract]
    public class Req_ChangPass
    {
        [ProtoMember(1)] public string roleID;
        [ProtoMember(2)] public string oldPass;
        [ProtoMember(3)] public string NewPass;
    }

    [ProtoContract]
    public class Req_ChangRole
    {
        [ProtoMember(1)] public string roleID;
        [ProtoMember(2)] public string roleHead;
    }

    [ProtoContract]
    public class Req_BindWX
    {
        /// <summary>
        /// WXID is tag 1 and UserID tag 2, the reverse of the usual id-first order.
        /// </summary>
        [ProtoMember(1)] public string WXID;
        [ProtoMember(2)] public string UserID;
    }
}
