// Game-server stand-in: account commands (codes, register, login, devices, passwords, role, bindings, lock).
using DotaMsgData;
using MessageDefine;
using YouKe.Data;

namespace GameServer
{
    public partial class Server
    {
        const string Register = "register", Reset = "reset"; // code purposes: 601 (sign-up and phone binding), 604

        void AccountCommands()
        {
            // 601 验证码: only for a phone not yet registered (sign-up, or binding a phone to a WeChat account)
            On<Register_Req>(601, (r, d) =>
            {
                if (string.IsNullOrEmpty(r.phoneNum)) return new Register_Res { ret = 0, detail = "请输入手机号" };
                if (State.ByPhone(r.phoneNum) != null) return new Register_Res { ret = 0, detail = "该手机号已注册" };
                SendCode(r.phoneNum, Register);
                return new Register_Res { ret = 1, detail = "验证码已发送", msgCode = 1 };
            });

            // 609 微信号查询 (phoneNum = WeChat id): 1 = unknown, sign up; 0 = known, log in
            On<Register_Req>((uint)CmdID.ReqRegisterPhone, (r, d) =>
                State.ByWx(r.phoneNum) == null ? Msg(1, "请完善注册信息") : Msg(0, "该微信已注册"));

            On<Register_InfoReq>(602, (r, d) =>
            {
                User u;
                if (!string.IsNullOrEmpty(r.PhoneGet))
                {
                    if (State.ByPhone(r.PhoneGet) != null) return new Register_InfoRes { ret = 0, detail = "该手机号已注册" };
                    if (string.IsNullOrEmpty(r.Pass)) return new Register_InfoRes { ret = 0, detail = "请输入密码" };
                    if (!State.UseCode(r.PhoneGet, Register, r.CodeGet)) return new Register_InfoRes { ret = 0, detail = "验证码错误" };
                    u = new User { Phone = r.PhoneGet, Pass = r.Pass, WxId = State.ByWx(r.wxID) == null ? Empty(r.wxID) : null };
                }
                else if (!string.IsNullOrEmpty(r.wxID))
                {
                    if (State.ByWx(r.wxID) != null) return new Register_InfoRes { ret = 0, detail = "该微信已注册" };
                    u = new User { WxId = r.wxID };
                }
                else return new Register_InfoRes { ret = 0, detail = "请输入手机号" };
                u.Id = State.NextId();
                u.Name = r.Name;
                u.Role = State.Role(r.Charactor);
                u.Head = r.headSet;
                State.Users.Add(u);
                return new Register_InfoRes { ret = 1, detail = "注册成功" };
            });

            // 603 登录: by a known WeChat id, else phone + password; the account is held by one device
            On<Login_Req>(603, (r, d) =>
            {
                var u = State.ByWx(r.wxID);
                if (u == null)
                {
                    u = State.ByPhone(r.PhoneGet);
                    if (u == null) return new Res_Login { ret = 0, detail = string.IsNullOrEmpty(r.PhoneGet) ? "账号不存在" : "该手机号未注册" };
                    if (u.Pass != r.Pass) return new Res_Login { ret = 0, detail = "密码错误" };
                }
                if (d != null && u.Device != null && u.Device != d)
                    return new Res_Login { ret = -2, detail = "该账号已在其他设备登录，是否继续登录？", playerLoginInfoGet = State.Info(u) };
                Hold(u, d);
                return new Res_Login { ret = 1, detail = u.Id, playerLoginInfoGet = State.Info(u) };
            });

            On<Register_Req>(604, (r, d) =>
            {
                if (State.ByPhone(r.phoneNum) == null) return new Register_Res { ret = 0, detail = "该手机号未注册" };
                SendCode(r.phoneNum, Reset);
                return new Register_Res { ret = 1, detail = "验证码已发送", msgCode = 1 };
            });

            On<Register_InfoReq>(605, (r, d) =>
            {
                var u = State.ByPhone(r.PhoneGet);
                if (u == null) return Msg(0, "该手机号未注册");
                if (string.IsNullOrEmpty(r.Pass)) return Msg(0, "请输入密码");
                if (!State.UseCode(r.PhoneGet, Reset, r.CodeGet)) return Msg(0, "验证码错误");
                u.Pass = r.Pass;
                return Msg(1, "密码修改成功");
            });

            // 607 选择角色: -2 when another device holds the character; 608 takes it over
            On<Req_CharactorSetSure>((uint)CSEvt.Req_CharactorSetSure, (r, d) =>
            {
                var u = State.User(r.userid);
                if (u == null) return Msg(0, "用户不存在");
                if (d != null && u.Device != null && u.Device != d) return Msg(-2, "该角色已在其他设备登录，是否继续？");
                Hold(u, d);
                return Msg(1, u.Id);
            });

            On<Req_CharactorSetSure>((uint)CSEvt.Req_CharactorFrozenSure, (r, d) =>
            {
                var u = State.User(r.userid);
                if (u == null) return Msg(0, "用户不存在");
                Hold(u, d);
                return Msg(1, u.Id);
            });

            On<Req_ChangRole>(626, (r, d) =>
            {
                var u = State.User(r.roleID);
                if (u == null) return Msg(0, "用户不存在");
                u.Role = u.IsChild ? State.GuardianRole : State.ChildRole;
                if (!string.IsNullOrEmpty(r.roleHead)) u.Head = r.roleHead;
                return Msg(1, "切换成功");
            });

            On<Req_ChangPass>(628, (r, d) =>
            {
                var u = State.User(r.roleID);
                if (u == null) return Msg(0, "用户不存在");
                if (u.Pass != r.oldPass) return Msg(0, "原密码错误");
                if (string.IsNullOrEmpty(r.NewPass)) return Msg(0, "请输入新密码");
                u.Pass = r.NewPass;
                return Msg(1, "密码修改成功");
            });

            On<Req_BindWX>(631, (r, d) =>
            {
                var u = State.User(r.UserID);
                if (u == null || string.IsNullOrEmpty(r.WXID)) return Msg(0, "绑定失败");
                var other = State.ByWx(r.WXID);
                if (other != null && other != u) return Msg(0, "该微信已绑定其他账号");
                u.WxId = r.WXID;
                return Msg(1, "绑定成功");
            });

            // 642 绑定手机: the WeChat account gets the phone (code from 601) and a password
            On<Register_InfoReq>(642, (r, d) =>
            {
                var u = State.ByWx(r.wxID);
                if (u == null) return Msg(0, "请先用微信登录");
                if (State.ByPhone(r.PhoneGet) != null) return Msg(0, "该手机号已注册");
                if (string.IsNullOrEmpty(r.Pass)) return Msg(0, "请输入密码");
                if (!State.UseCode(r.PhoneGet, Register, r.CodeGet)) return Msg(0, "验证码错误");
                u.Phone = r.PhoneGet;
                u.Pass = r.Pass;
                return Msg(1, "绑定成功");
            });

            // 624 家长锁 (familyid = user id)
            On<Req_ChangeFamilyName>(624, (r, d) =>
            {
                var u = State.User(r.familyid);
                if (u == null) return Msg(0, "用户不存在");
                if (!FourDigits(r.nameget)) return Msg(0, "请输入4位数字密码");
                u.LockPass = r.nameget;
                return Msg(1, "设置成功");
            });

            // 630 忘记家长锁: the account password proves the guardian; 629 may then set a new lock once
            On<Login_Req>(630, (r, d) =>
            {
                var u = State.ByPhone(r.PhoneGet);
                if (u == null) return Msg(0, "该手机号未注册");
                if (u.Pass != r.Pass) return Msg(0, "密码错误");
                State.LockResets.Add(u.Phone);
                return Msg(1, "验证成功");
            });

            On<Register_InfoReq>(629, (r, d) =>
            {
                var u = State.ByPhone(r.PhoneGet);
                if (u == null || !State.LockResets.Contains(u.Phone)) return Msg(0, "请先验证账号密码");
                if (!FourDigits(r.Pass)) return Msg(0, "请输入4位数字密码");
                State.LockResets.Remove(u.Phone);
                u.LockPass = r.Pass;
                return Msg(1, "家长锁已重置");
            });
        }

        /// <summary>
        /// The verification code is only written to the log with its phone and purpose, not sent as
        /// an SMS, so a tester reads it from the log before sending 602, 605 or 642.
        /// </summary>
        void SendCode(string phone, string purpose) => Log("SMS to " + phone + ": code " + State.NewCode(phone, purpose) + " (" + purpose + ")");

        // binds the user to the device; a different device that held it is owed the 837 push
        void Hold(User u, string device)
        {
            // A request without a device id binds nothing and leaves the device and kick records
            // as they were, so no device check applies to it.
            if (device == null) return;
            if (u.Device != null && u.Device != device)
            {
                State.Kicks[u.Device] = "您的账号已在其他设备登录";
                State.DeviceAccount.Remove(u.Device);
            }
            u.Device = device;
            if (u.Phone != null || u.WxId != null) State.DeviceAccount[device] = u.Id; // a login account, not a child character
        }

        static bool FourDigits(string s) => s != null && s.Length == 4 && int.TryParse(s, out _);
        static string Empty(string s) => string.IsNullOrEmpty(s) ? null : s;
    }
}
