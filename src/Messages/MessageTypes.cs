// One table, per request id: the class sent and the reply id/class the scripts read. Used by client and server.
using System;
using System.Collections.Generic;
using DotaMsgData;
using MessageDefine;
using YouKe.Data;
using G = DotaMsgDefine.GameMessageDefine;

namespace DotaMsgDefine
{
    public static class MessageTypes
    {
        /// <summary>
        /// Both maps are written only by Add and the static constructor, so every lookup sees the
        /// full table.
        /// </summary>
        static readonly Dictionary<uint, Type> requests = new Dictionary<uint, Type>(), replies = new Dictionary<uint, Type>();

        /// <summary>
        /// A reply id is always the request id plus 200: 604 puts Register_Res at 804, and 620 puts
        /// DefaultMsg at 820. Indexer assignment means a later Add for the same id silently
        /// replaces the earlier types.
        /// </summary>
        static void Add(uint req, Type reqType, Type resType)
        {
            requests[req] = reqType;
            replies[req + 200] = resType;
        }

        static MessageTypes()
        {
            // Short names for the classes that many ids share; id is Req_ChangeFamilyName, the
            // generic id-plus-value request.
            Type def = typeof(DefaultMsg), reg = typeof(Register_Req), info = typeof(Register_InfoReq),
                id = typeof(Req_ChangeFamilyName), user = typeof(Req_EnergyData), find = typeof(FindUserID);
            // Entries keyed by enum members take those members' numeric values; if one equals a
            // number used elsewhere in this list, the later line wins without any error.
            Add((uint)Enum_NetCmdData.Req_Register, reg, typeof(Register_Res));
            Add((uint)Enum_NetCmdData.Req_RegisterInfo, info, typeof(Register_InfoRes));
            Add((uint)CmdID.TEACHSING_REQ_LOGIN, typeof(Login_Req), typeof(Res_Login));
            Add(604, reg, typeof(Register_Res));                        // 忘记密码: 验证码
            Add(605, info, def);                                        // 重设密码
            Add(606, typeof(RegisterFamily), def);                      // 家长建家族
            Add((uint)CSEvt.Req_CharactorSetSure, typeof(Req_CharactorSetSure), def);
            Add((uint)CSEvt.Req_CharactorFrozenSure, typeof(Req_CharactorSetSure), def);
            Add((uint)CmdID.ReqRegisterPhone, reg, def);                // 微信号查询 (phoneNum = 微信 id)
            Add((uint)CSEvt.Req_RegisterFamilyChild, typeof(RegisterFamily), def);
            Add((uint)G.AskFindid, find, typeof(ResFindUserID));
            Add((uint)G.askInviteJiTingFamily, find, typeof(ResFindUserID));
            Add(MessageAndIDConst.Req_FamilyInfo, typeof(Req_FamilyInfo), typeof(Res_FamilyInfo));
            Add((uint)G.Ask_wxInvite, find, def);
            Add((uint)Enum_NetCmdData.Req_PayDetailList, user, typeof(ResPayDetailList));
            Add(616, typeof(Req_FamilyInfo), typeof(Res_Messages));     // 消息
            Add((uint)G.Ask_SureInjoin, typeof(SureInviteFamily), def);
            Add(619, id, def);                                          // 家族改名
            // 620 sends a DefaultMsg as its request too, with the member id in detail.
            Add(620, def, def);                                         // 移除成员/退出家族
            Add(621, id, def);                                          // 头像
            Add((uint)Enum_NetCmdData.Req_ChangeFamilyName, id, def);   // 玩家改名
            Add((uint)G.changeBirth, id, def);
            Add(624, id, def);                                          // 家长锁
            Add(625, typeof(AddChild), def);
            Add(626, typeof(Req_ChangRole), def);
            Add(627, id, def);                                          // 家族徽章
            Add(628, typeof(Req_ChangPass), def);
            Add(629, info, def);                                        // 重设家长锁
            Add(630, typeof(Login_Req), def);                           // 忘记家长锁: 验证密码
            Add(631, typeof(Req_BindWX), def);
            Add((uint)CmdID.TEACHSING_REQ_ENERYSEARCH, user, typeof(Res_EnergyDataList));
            Add(633, typeof(Req_EnergyDataSet), def);
            Add((uint)CmdID.TEACHSING_REQ_LOADLANDLEVEL, typeof(Req_LoadLandLevel), def);
            // Same request class as the line above; only the reply class differs.
            Add((uint)CmdID.TEACHSING_REQ_LOADLANDDATAR, typeof(Req_LoadLandLevel), typeof(res_LandDatas));
            Add((uint)CmdID.TEACHSING_REQ_USER_ENERGY_STONE, user, def);
            Add(642, info, def);                                        // 绑定手机
            Add(646, typeof(Req_SetTim), def);
            Add(651, typeof(Req_EnergyDataSet), def);                   // AR 已读 (no listener)
            Add(652, user, typeof(Res_EnergyDataList));
            Add(653, user, typeof(UrlAndSerialMsg));                    // AR
            Add(654, user, typeof(SerialsAudio));                       // 知音
            Add(655, user, typeof(UrlAndSerialMsg));                    // 能量站
            Add(656, user, typeof(SerialsAudio));                       // 伴读
            Add((uint)NotifyID.MSG_REQ_ZYSB_UNLOCK, typeof(ReqUnLock), def);
            Add((uint)NotifyID.MSG_REQ_BDYW_UNLOCK, typeof(ReqUnLock), def);
            Add(659, typeof(ReqUnLock), def);                           // 能量站解锁
            // Reply-only, with no request: it can arrive in answer to any request, and
            // GameServerMgr hands it to notifiers registered under 837.
            replies[837] = def;                                         // 被顶下线, sent instead of a reply
            // Another reply-only entry, outside the plus-200 pairing.
            replies[(uint)cmdid.Resp_Testid] = def;
        }

        /// <summary>
        /// Unknown ids give null instead of throwing; GameServerMgr logs and drops a reply whose
        /// class is null.
        /// </summary>
        public static Type Request(uint id) => requests.TryGetValue(id, out var t) ? t : null;
        public static Type Reply(uint id) => replies.TryGetValue(id, out var t) ? t : null;
    }
}
