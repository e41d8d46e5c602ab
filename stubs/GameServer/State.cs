// Game-server stand-in: what the server keeps in memory (users, families, codes, messages, progress, unlocks, orders).
using System;
using System.Collections.Generic;
using System.Linq;
using DotaMsgData;
using YouKe.Data;

namespace GameServer
{
    public class User
    {
        public string Id, Phone, Pass, WxId, Name, Role, Head, Sex, Birth, LockPass, FamilyId;
        public string Device;                       // the device holding this account / character
        public bool IsAdmin;
        public List<MessageInfo> Inbox = new List<MessageInfo>();
        public HashSet<(int, int)> EnergyDone = new HashSet<(int, int)>(), Stones = new HashSet<(int, int)>(), ArRead = new HashSet<(int, int)>();
        public Dictionary<(int, int), (int level, int ryx)> Lands = new Dictionary<(int, int), (int, int)>();
        public HashSet<(string kind, int serial, int child)> Unlocks = new HashSet<(string, int, int)>();
        public List<PayDetailItem> Payments = new List<PayDetailItem>();
        public bool IsChild => Role == State.ChildRole;
        // points (ZHDorYYX): one per energy scene done plus the stars (RYX) kept per land
        public int Points => EnergyDone.Count + Lands.Values.Sum(l => l.ryx);
    }

    public class Family
    {
        public string Id, Name, Badge, Area, JoinPass;
        public Set_Time Time = new Set_Time();
        public List<string> Members = new List<string>();
    }

    public class Order
    {
        public string Id, UserId, Name;
        public int Fee;                             // 分
        public bool Paid, Used;
        public DateTime Time;
    }

    public class State
    {
        // the strings the client compares with StaticValue.Charactor.X.ToString()
        public static readonly string GuardianRole = StaticValue.Charactor.Guardian.ToString(), ChildRole = StaticValue.Charactor.Child.ToString();

        public List<User> Users = new List<User>();
        public List<Family> Families = new List<Family>();
        public Dictionary<(string phone, string purpose), string> Codes = new Dictionary<(string, string), string>();
        public Dictionary<string, string> Kicks = new Dictionary<string, string>();          // device → 837 text owed to it
        public Dictionary<string, string> DeviceAccount = new Dictionary<string, string>();  // device → account logged in there
        public HashSet<string> LockResets = new HashSet<string>();                          // phones that passed 630
        public Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        public HashSet<string> UsedCodes = new HashSet<string>();
        int lastId = 100000;

        // users and families share one sequence, so their ids never collide
        public string NextId() => (++lastId).ToString();
        public static string Role(string sent) =>
            Enum.TryParse(sent, out StaticValue.Charactor c) && c == StaticValue.Charactor.Child ? ChildRole : GuardianRole;

        public User User(string id) => string.IsNullOrEmpty(id) ? null : Users.Find(u => u.Id == id);
        public User ByPhone(string phone) => string.IsNullOrEmpty(phone) ? null : Users.Find(u => u.Phone == phone);
        public User ByWx(string wx) => string.IsNullOrEmpty(wx) ? null : Users.Find(u => u.WxId == wx);
        public Family Family(string id) => string.IsNullOrEmpty(id) ? null : Families.Find(f => f.Id == id);
        public Family FamilyOf(User u) => u == null ? null : Family(u.FamilyId);
        public List<User> Members(Family f) => f.Members.Select(User).ToList();
        public List<User> Children(Family f) => f == null ? new List<User>() : Members(f).Where(m => m.IsChild).ToList();

        public string NewCode(string phone, string purpose) => Codes[(phone, purpose)] = Random.Shared.Next(100000, 1000000).ToString();

        public bool UseCode(string phone, string purpose, string code)
        {
            if (string.IsNullOrEmpty(phone) || !Codes.TryGetValue((phone, purpose), out var c) || c != code) return false;
            Codes.Remove((phone, purpose));
            return true;
        }

        public string NewJoinPass()
        {
            string p;
            do p = Random.Shared.Next(100000, 1000000).ToString(); while (Families.Exists(f => f.JoinPass == p));
            return p;
        }

        public void Leave(User u)
        {
            var f = FamilyOf(u);
            f?.Members.Remove(u.Id);
            u.FamilyId = null;
            u.IsAdmin = false;
        }

        public PlayerLoginInfoGet Info(User u)
        {
            var info = new PlayerLoginInfoGet
            {
                IdGet = u.Id, PlayerName = u.Name, Charactor = u.Role, headGet = u.Head, ZHDorYYX = u.Points,
                HaveFamily = u.FamilyId != null, isAdmin = u.IsAdmin, LockPass = u.LockPass, wxId = u.WxId,
                PhoneNum = u.Phone, birthGet = u.Birth, sexGet = u.Sex,
            };
            // childs: every child of the family (a child account sees itself there)
            foreach (var c in Children(FamilyOf(u)))
                info.childs.Add(new ChildInfoGet { IdGet = c.Id, PlayerName = c.Name, headGet = c.Head, birthGet = c.Birth, SexGet = c.Sex, ZHDorYYX = c.Points, PhoneNum = c.Phone });
            return info;
        }
    }
}
