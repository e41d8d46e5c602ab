// Game-server stand-in: content commands (catalogue lists 653-656 with per-user locks, progress records, unlocks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using DotaMsgData;
using MessageDefine;
using YouKe.Data;

namespace GameServer
{
    public partial class Server
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
        JsonObject catalogue;
        UrlAndSerialMsg folders;
        // unlock code → the item it opens (kind, series index, child index); each code opens once
        public readonly Dictionary<string, (string kind, int serial, int child)> UnlockCodes = new Dictionary<string, (string, int, int)>();

        void LoadCatalogue(string file)
        {
            catalogue = JsonNode.Parse(File.ReadAllText(file), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
            folders = Read<UrlAndSerialMsg>("folders");
            foreach (var kind in new[] { "energy", "zhiyin", "bandu" })
            {
                var series = catalogue[kind]["seriales"].AsArray();
                for (int s = 0; s < series.Count; s++)
                {
                    var children = series[s]["childGet"].AsArray();
                    for (int c = 0; c < children.Count; c++)
                        foreach (var code in children[c]["codes"]?.AsArray() ?? new JsonArray())
                            UnlockCodes[code.GetValue<string>()] = (kind, s, c);
                }
            }
            BuildFiles();
        }

        // a fresh copy of one part of the catalogue ("folders", "ar", "energy", "zhiyin", "bandu")
        T Read<T>(string key) => catalogue[key].Deserialize<T>(Json);

        UrlAndSerialMsg Books(string kind, string userId)
        {
            var m = Read<UrlAndSerialMsg>(kind);
            m.url = BaseUrl + "files/";
            (m.Ar, m.Energy, m.zhiying, m.bandu) = (folders.Ar, folders.Energy, folders.zhiying, folders.bandu);
            foreach (var (k, s, c) in State.User(userId)?.Unlocks ?? new HashSet<(string, int, int)>())
                if (k == kind) m.seriales[s].childGet[c].isLocked = false;
            return m;
        }

        SerialsAudio Audio(string kind, string userId)
        {
            var m = Read<SerialsAudio>(kind);
            foreach (var t in m.seriales.SelectMany(s => s.childGet).SelectMany(c => c.details))
                t.UrlPlay = t.UrlPlay?.Replace("{url}", BaseUrl + "files/");
            foreach (var (k, s, c) in State.User(userId)?.Unlocks ?? new HashSet<(string, int, int)>())
                if (k == kind) m.seriales[s].childGet[c].details.ForEach(t => t.isLock = false);
            return m;
        }

        void ContentCommands()
        {
            On<Req_EnergyData>(653, (r, d) => Books("ar", r.userID));
            On<Req_EnergyData>(654, (r, d) => Audio("zhiyin", r.userID));
            On<Req_EnergyData>(655, (r, d) => Books("energy", r.userID));
            On<Req_EnergyData>(656, (r, d) => Audio("bandu", r.userID));

            // 632 energy stones owned (one per energy scene done, spent on its land); 652 energy scenes done
            On<Req_EnergyData>((uint)CmdID.TEACHSING_REQ_ENERYSEARCH, (r, d) => Records(State.User(r.userID)?.Stones));
            On<Req_EnergyData>(652, (r, d) => Records(State.User(r.userID)?.EnergyDone));

            // 633: isDelete=false → an energy scene ended (record + stone); true → a land visit (spend the stone, keep level and stars)
            On<Req_EnergyDataSet>(633, (r, d) =>
            {
                var u = State.User(r.userID);
                if (u == null) return Msg(0, "请先登录");
                var key = (r.serial, r.childSerial);
                if (!r.isDelete) { u.EnergyDone.Add(key); u.Stones.Add(key); }
                else
                {
                    u.Stones.Remove(key);
                    int ryx = u.Lands.TryGetValue(key, out var l) ? Math.Max(l.ryx, r.RYX) : r.RYX;
                    u.Lands[key] = (r.LevelLoad, ryx);
                }
                return Msg(1, "ok");
            });

            // 651 AR book read (nobody listens to 851)
            On<Req_EnergyDataSet>(651, (r, d) =>
            {
                var u = State.User(r.userID);
                if (u == null) return Msg(0, "请先登录");
                u.ArRead.Add((r.serial, r.childSerial));
                return Msg(1, "ok");
            });

            // land: 634 the level to start at, 635 the levels of all lands, 638 the user's stars (points)
            On<Req_LoadLandLevel>((uint)CmdID.TEACHSING_REQ_LOADLANDLEVEL, (r, d) =>
            {
                var u = State.User(r.userID);
                if (u == null) return Msg(0, "请先登录");
                return Msg(1, (u.Lands.TryGetValue((r.serial, r.childSerial), out var l) ? l.level : 0).ToString());
            });
            On<Req_LoadLandLevel>((uint)CmdID.TEACHSING_REQ_LOADLANDDATAR, (r, d) =>
            {
                var u = State.User(r.userID);
                var res = new res_LandDatas { ret = u == null ? 0 : 1 };
                if (u != null) res.dataGets.AddRange(u.Lands.Select(l => new LandData { serial = l.Key.Item1, childSerial = l.Key.Item2, level = l.Value.level }));
                return res;
            });
            On<Req_EnergyData>((uint)CmdID.TEACHSING_REQ_USER_ENERGY_STONE, (r, d) =>
            {
                var u = State.User(r.userID);
                return u == null ? Msg(0, "0") : Msg(1, u.Points.ToString());
            });

            On<ReqUnLock>((uint)NotifyID.MSG_REQ_ZYSB_UNLOCK, (r, d) => Unlock("zhiyin", r));
            On<ReqUnLock>((uint)NotifyID.MSG_REQ_BDYW_UNLOCK, (r, d) => Unlock("bandu", r));
            On<ReqUnLock>(659, (r, d) => Unlock("energy", r));
        }

        static Res_EnergyDataList Records(IEnumerable<(int, int)> set)
        {
            var res = new Res_EnergyDataList();
            foreach (var (s, c) in set ?? Enumerable.Empty<(int, int)>()) res.datas.Add(new Res_EnergyData { serial = s, childSerial = c });
            return res;
        }

        // serialID/childSerial are the audio IDs of the item. For the energy station (659) the client reads the
        // IDs from the ZhiYin list at the energy item's indexes (DynamicBase), so they are resolved there.
        object Unlock(string kind, ReqUnLock r)
        {
            var u = State.User(r.UserID);
            if (u == null) return Msg(0, "请先登录");
            var ids = Read<SerialsAudio>(kind == "energy" ? "zhiyin" : kind);
            int s = ids.seriales.FindIndex(x => x.ID.ToString() == r.serialID);
            int c = s < 0 ? -1 : ids.seriales[s].childGet.FindIndex(x => x.ID.ToString() == r.childSerial);
            var item = Item(kind, s, c);
            if (item == null) return Msg(0, "内容不存在");
            var (series, name, price) = item.Value;
            if (!string.IsNullOrEmpty(r.CodeGet))
            {
                string code = r.CodeGet.Trim();
                if (!UnlockCodes.TryGetValue(code, out var k) || k != (kind, s, c) || !State.UsedCodes.Add(code)) return Msg(0, "提取码错误");
            }
            else
            {
                // the pay path: a paid order of this user, not used yet, covering the price
                var o = State.Orders.Values.FirstOrDefault(x => x.UserId == u.Id && x.Paid && !x.Used && x.Fee >= (int)Math.Round(price * 100));
                if (o == null) return Msg(0, "支付未完成");
                o.Used = true;
                u.Payments.Add(new PayDetailItem { time = o.Time.ToString("yyyy-MM-dd HH:mm"), model = KindName(kind), lanmu = series, jiemu = name, paycount = price.ToString("f2") });
            }
            u.Unlocks.Add((kind, s, c));
            return Msg(1, "解锁成功");
        }

        (string series, string name, double price)? Item(string kind, int s, int c)
        {
            if (s < 0 || c < 0) return null;
            if (kind == "energy")
            {
                var m = Read<UrlAndSerialMsg>(kind);
                if (s >= m.seriales.Count || c >= m.seriales[s].childGet.Count) return null;
                var e = m.seriales[s].childGet[c];
                return (m.seriales[s].Name, e.ChildSerilName, e.moneyNeed);
            }
            var a = Read<SerialsAudio>(kind);
            return (a.seriales[s].Name, a.seriales[s].childGet[c].ChildSerilName, a.seriales[s].childGet[c].moneyNeed);
        }

        static string KindName(string kind) => kind == "energy" ? "能量站" : kind == "zhiyin" ? "知音" : "伴读";
    }
}
