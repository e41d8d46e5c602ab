// Command ids. Requests 6xx, replies = request + 200. Numbers written in the scripts stand; ids known
// only by name got free numbers. Each number is written once; other names for the same id refer to it.
namespace DotaMsgData
{
    public enum Enum_NetCmdData : uint
    {
        Req_Register = 601, Res_ExistPhone = 801,
        Req_RegisterInfo = 602, Res_RegisterInfo = 802,
        Req_PasswordLogin = 603,
        Req_PayDetailList = 615, Res_PayDetailList = 815,
        Res_ChangeHead = 821,
        Req_ChangeFamilyName = 622, Res_ChangeFamilyName = 822, // 玩家改名 (not 619: that renames the family)
    }

    public enum Enum_ResType { Ret_Success = 1 }
}

namespace YouKe.Data
{
    public enum CmdID : uint
    {
        TEACHSING_REQ_LOGIN = (uint)DotaMsgData.Enum_NetCmdData.Req_PasswordLogin,
        ReqLogin = TEACHSING_REQ_LOGIN,
        TEACHSING_RES_LOGIN = 803,
        ReqRegisterPhone = 609, ResLoginWXID = 809, // 微信号查询: own id, so 801 handlers never see it
        TEACHSING_REQ_ENERYSEARCH = 632, TEACHSING_RES_ENERYSEARCH_BACK = 832,
        TEACHSING_REQ_LOADLANDLEVEL = 634, TEACHSING_RES_LOADLANDLEVEL_BACK = 834,
        TEACHSING_REQ_LOADLANDDATAR = 635, TEACHSING_BACK_UPDATALANDORIMAGE = 835,
        TEACHSING_REQ_USER_ENERGY_STONE = 638, TEACHSING_RES_USERSTAR_BACK = 838,
    }

    // test only (TestSend)
    public enum cmdid : uint { Resp_Testid = 800 }
}

namespace MessageDefine
{
    public enum CSEvt : uint
    {
        Req_Login = (uint)YouKe.Data.CmdID.TEACHSING_REQ_LOGIN,
        Req_CharactorSetSure = 607,
        Req_CharactorFrozenSure = 608,
        Req_RegisterFamilyChild = 610, // own id: 606's reply is also handled by Famliy_gurdiar
    }

    public enum SCEvt : uint
    {
        Res_CharactorSet = 807,
        Res_RegisterFamilyChild = 810,
    }

    public enum NotifyID : uint
    {
        MSG_REQ_ZYSB_UNLOCK = 657, MSG_RETURN_ZYSB_UNLOCK = 857,
        MSG_REQ_BDYW_UNLOCK = 658, MSG_RETURN_BDYW_UNLOCK = 858,
    }
}

namespace DotaMsgDefine
{
    public class MessageAndIDConst
    {
        public const uint Req_FamilyInfo = 613;
        public const uint Res_FamilyInfo = 813;
        public const uint Res_ChangeHeadFamily = 827;
        public const uint Req_ChangeFamilyName = (uint)DotaMsgData.Enum_NetCmdData.Req_ChangeFamilyName;
        public const uint Res_ChangeNameFamily = (uint)DotaMsgData.Enum_NetCmdData.Res_ChangeFamilyName;
    }

    public enum GameMessageDefine : uint
    {
        changeName = (uint)DotaMsgData.Enum_NetCmdData.Req_ChangeFamilyName,
        resChangeName = (uint)DotaMsgData.Enum_NetCmdData.Res_ChangeFamilyName,
        changeBirth = 623, resChangeBirth = 823,
        resSetHead = (uint)DotaMsgData.Enum_NetCmdData.Res_ChangeHead,
        AskFindid = 611, resFindid = 811,
        askInviteJiTingFamily = 612, resSureInjionFamily = 812,
        Ask_wxInvite = 614, resWinInviteMSg = 814,
        Ask_SureInjoin = 617, resSureInjionFamily1 = 817,
    }
}
