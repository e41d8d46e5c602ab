// Game-server stand-in: family commands (create, info, invitations, join, rename, members, children, profile, play time).
using System;
using System.Linq;
using DotaMsgData;
using MessageDefine;
using YouKe.Data;
using G = DotaMsgDefine.GameMessageDefine;

namespace GameServer
{
    public partial class Server
    {
        void FamilyCommands()
        {
            // 606 家长建家族 (+ first child); 610 a child-role account creates one. No user id is sent: the caller is found by phone or WeChat id.
            On<RegisterFamily>(606, (r, d) => CreateFamily(r, true));
            On<RegisterFamily>((uint)CSEvt.Req_RegisterFamilyChild, (r, d) => CreateFamily(r, false));

            On<Req_FamilyInfo>(613, (r, d) =>
            {
                var f = State.FamilyOf(State.User(r.userid));
                if (f == null) return new Res_FamilyInfo { familyid = "-1" };
                var res = new Res_FamilyInfo { familyid = f.Id, familyname = f.Name, familyhead = f.Badge, settime = f.Time };
                res.mems.AddRange(State.Members(f).Select(State.Info));
                return res;
            });

            // 616 消息: with none, one blank message (MessageShow reads that as "no messages")
            On<Req_FamilyInfo>(616, (r, d) =>
            {
                var res = new Res_Messages();
                var u = State.User(r.userid);
                if (u != null) res.messages.AddRange(u.Inbox);
                if (res.messages.Count == 0) res.messages.Add(new MessageInfo { messageType = "", message = "", messageID = "" });
                return res;
            });

            // 611 查找用户 (familyid = family id): detail = the family's join password
            On<FindUserID>((uint)G.AskFindid, (r, d) =>
            {
                var u = State.User(r.userid);
                var f = State.Family(r.familyid);
                if (u == null) return new ResFindUserID { ret = 0, detail = "用户不存在" };
                if (f == null) return new ResFindUserID { ret = 0, detail = "家族不存在" };
                if (u.FamilyId != null) return new ResFindUserID { ret = 0, detail = "该用户已有家族", username = u.Name };
                return new ResFindUserID { ret = 1, detail = f.JoinPass, username = u.Name };
            });

            // 612 邀请 (familyid = join password, usersend = inviter): an invitation message in the invitee's inbox
            On<FindUserID>((uint)G.askInviteJiTingFamily, (r, d) =>
            {
                var u = State.User(r.userid);
                var f = State.Families.Find(x => x.JoinPass == r.familyid);
                if (u == null || f == null) return new ResFindUserID { ret = 0, detail = "邀请失败" };
                string from = State.User(r.usersend)?.Name ?? "";
                u.Inbox.Add(new MessageInfo
                {
                    messageType = StaticValue.messageType.系统.ToString(), messageID = State.NextId(),
                    message = from + "邀请您加入家族“" + f.Name + "”(" + f.Id + ")。邀请密码：" + f.JoinPass,
                });
                return new ResFindUserID { ret = 1, detail = "邀请已发送", username = u.Name };
            });

            // 614 微信邀请: detail = the join password of the user's family
            On<FindUserID>((uint)G.Ask_wxInvite, (r, d) =>
            {
                var f = State.FamilyOf(State.User(r.userid));
                return f == null ? Msg(0, "您还没有家族") : Msg(1, f.JoinPass);
            });

            // 617 加入/接受邀请: the join password names the family; refusing drops the message (ret 2)
            On<SureInviteFamily>(617, (r, d) =>
            {
                var u = State.User(r.userid);
                if (u == null) return Msg(0, "请先登录");
                if (!r.isAccept)
                {
                    u.Inbox.RemoveAll(m => m.messageID == r.idMessage);
                    return Msg(2, "已拒绝邀请");
                }
                var f = State.Families.Find(x => x.JoinPass == r.passJion?.Trim());
                if (f == null) return Msg(0, "邀请密码错误");
                if (u.FamilyId != null) return Msg(0, "您已经有家族了");
                if (u.IsChild && State.Children(f).Count >= 2) return Msg(0, "该家族已有两个孩子");
                f.Members.Add(u.Id);
                u.FamilyId = f.Id;
                u.Inbox.RemoveAll(m => m.messageID == r.idMessage);
                return Msg(1, "加入家族成功");
            });

            // 619 家族改名, 627 家族徽章: admins only (when the device tells who asks; the client checks too)
            On<Req_ChangeFamilyName>(619, (r, d) => ChangeFamily(r, d, f => f.Name = r.nameget, "改名成功"));
            On<Req_ChangeFamilyName>(627, (r, d) => ChangeFamily(r, d, f => f.Badge = r.nameget, "徽章修改成功"));

            // 620 移除成员/退出家族 (detail = member id). Removing the admin dissolves the family: ret 2.
            On<DefaultMsg>(620, (r, d) =>
            {
                var u = State.User(r.detail);
                var f = State.FamilyOf(u);
                if (f == null) return Msg(0, "该用户不在家族中");
                var caller = Caller(d);
                if (caller != null && caller != u && !(caller.IsAdmin && caller.FamilyId == f.Id)) return Msg(0, "只有管理员可以移除成员");
                if (u.IsAdmin || f.Members.Count == 1)
                {
                    foreach (var m in State.Members(f)) State.Leave(m);
                    State.Families.Remove(f);
                    return Msg(2, "家族已解散");
                }
                State.Leave(u);
                return Msg(1, "操作成功");
            });

            // 621 头像, 622 玩家改名, 623 生日 (familyid = user id)
            On<Req_ChangeFamilyName>(621, (r, d) => ChangeUser(r, u => u.Head = r.nameget, "头像修改成功"));
            On<Req_ChangeFamilyName>((uint)G.changeName, (r, d) => ChangeUser(r, u => u.Name = r.nameget, "改名成功"));
            On<Req_ChangeFamilyName>((uint)G.changeBirth, (r, d) =>
                IsDate(r.nameget) ? ChangeUser(r, u => u.Birth = r.nameget, "生日修改成功") : Msg(0, "生日格式错误"));

            On<AddChild>(625, (r, d) =>
            {
                var f = State.Family(r.FamilyID);
                if (f == null) return Msg(0, "家族不存在");
                if (string.IsNullOrEmpty(r.ChildName)) return Msg(0, "请输入孩子的名字");
                if (State.Children(f).Count >= 2) return Msg(0, "最多只能添加两个孩子");
                NewChild(f, r.ChildName, r.Sex, r.Birth, r.childHead);
                return Msg(1, "添加成功");
            });

            // 646 防沉迷时段: kept in the family's Set_Time (hours 0-12, minutes 0-60 as the screen checks)
            On<Req_SetTim>(646, (r, d) =>
            {
                var f = State.FamilyOf(State.User(r.userid));
                var t = r.settime;
                if (f == null) return Msg(0, "您还没有家族");
                if (t == null) return Msg(0, "请输入时间");
                int[] hours = { t.BeginH1, t.BeginH2, t.BeginH3, t.EndH1, t.EndH2, t.EndH3, t.restH };
                int[] mins = { t.BeginM1, t.BeginM2, t.BeginM3, t.EndM1, t.EndM2, t.EndM3, t.restM, t.restMin };
                if (hours.Any(h => h < 0 || h > 12) || mins.Any(m => m < 0 || m > 60)) return Msg(0, "请输入正确的时间");
                f.Time = t;
                return Msg(1, "设置成功");
            });
        }

        object CreateFamily(RegisterFamily r, bool withChild)
        {
            var u = !string.IsNullOrEmpty(r.PhoneNum) ? State.ByPhone(r.PhoneNum) : State.ByWx(r.wxID);
            if (u == null) return Msg(0, "请先登录");
            if (u.FamilyId != null) return Msg(0, "您已经有家族了");
            if (string.IsNullOrEmpty(r.FamilyName)) return Msg(0, "请输入家族名称");
            if (withChild && string.IsNullOrEmpty(r.ChildName)) return Msg(0, "请输入孩子的名字");
            var f = new Family { Id = State.NextId(), Name = r.FamilyName, Badge = r.HuiZhang, Area = r.Area, JoinPass = State.NewJoinPass() };
            State.Families.Add(f);
            f.Members.Add(u.Id);
            u.FamilyId = f.Id;
            u.IsAdmin = true;
            if (withChild) NewChild(f, r.ChildName, r.Sex, r.Birth, r.childHead);
            else { u.Sex = r.Sex; u.Birth = r.Birth; }
            return Msg(1, "创建家族成功");
        }

        void NewChild(Family f, string name, string sex, string birth, string head)
        {
            var c = new User { Id = State.NextId(), Name = name, Sex = sex, Birth = birth, Head = head, Role = State.ChildRole, FamilyId = f.Id };
            State.Users.Add(c);
            f.Members.Add(c.Id);
        }

        object ChangeFamily(Req_ChangeFamilyName r, string device, Action<Family> change, string ok)
        {
            var f = State.Family(r.familyid);
            if (f == null) return Msg(0, "家族不存在");
            if (string.IsNullOrEmpty(r.nameget)) return Msg(0, "内容不能为空");
            var caller = Caller(device);
            if (caller != null && !(caller.IsAdmin && caller.FamilyId == f.Id)) return Msg(0, "只有管理员可以修改");
            change(f);
            return Msg(1, ok);
        }

        object ChangeUser(Req_ChangeFamilyName r, Action<User> change, string ok)
        {
            var u = State.User(r.familyid);
            if (u == null) return Msg(0, "用户不存在");
            if (string.IsNullOrEmpty(r.nameget)) return Msg(0, "内容不能为空");
            change(u);
            return Msg(1, ok);
        }

        // the account logged in on the requesting device, when it said who it is
        User Caller(string device) => device != null && State.DeviceAccount.TryGetValue(device, out var id) ? State.User(id) : null;

        static bool IsDate(string s)
        {
            var p = s?.Split('-');
            return p != null && p.Length == 3 && p.All(x => int.TryParse(x, out _));
        }
    }
}
