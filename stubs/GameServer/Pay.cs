// Game-server stand-in: the pay URL (orders start unpaid; only MarkPaid pays one) and the purchase history.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DotaMsgData;

namespace GameServer
{
    public partial class Server
    {
        public const string PayPath = "/api/Alipay/Alipay_ulr";

        // WxPay posts a form: Amount (the goods' name), wxtotalfee (分), orderid (digits of user id + date + time)
        void PayRequest(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            form.TryGetValue("orderid", out var id);
            form.TryGetValue("Amount", out var name);
            form.TryGetValue("wxtotalfee", out var fee);
            if (ctx.Request.HttpMethod != "POST" || string.IsNullOrEmpty(id) || !int.TryParse(fee, out int fen))
            {
                Log("pay -> 400");
                Answer(ctx, 400, Encoding.UTF8.GetBytes("orderid and wxtotalfee needed"));
                return;
            }
            Order o;
            lock (State)
            {
                // the order belongs to the user whose id starts the order id (the longest such id)
                var user = State.Users.Where(u => id.StartsWith(u.Id)).OrderByDescending(u => u.Id.Length).FirstOrDefault();
                o = State.Orders[id] = new Order { Id = id, Name = name, Fee = fen, UserId = user?.Id, Time = DateTime.Now };
            }
            Log("pay order " + id + ": " + fen + " fen, user " + (o.UserId ?? "?") + ", unpaid");
            Answer(ctx, 200, Encoding.UTF8.GetBytes("orderid=" + id + "&body=" + name + "&total_fee=" + fen + "&trade_state=NOTPAY"), "text/plain; charset=utf-8");
        }

        /// <summary>Also answers on this port of 127.0.0.1 (the pay URL names its own port; for a server already started).</summary>
        public void ListenPay(int port) => listener.Prefixes.Add("http://127.0.0.1:" + port + "/");

        /// <summary>Pays an order (a test's call): the next unlock without a code by its user may then use it.</summary>
        public bool MarkPaid(string orderId)
        {
            lock (State)
            {
                if (!State.Orders.TryGetValue(orderId, out var o)) return false;
                o.Paid = true;
                Log("order " + orderId + " paid");
                return true;
            }
        }

        void PayCommands()
        {
            // 615 购买记录: the unlocks paid by this user
            On<Req_EnergyData>((uint)Enum_NetCmdData.Req_PayDetailList, (r, d) =>
            {
                var u = State.User(r.userID);
                var res = new ResPayDetailList { ret = u == null ? 0 : 1 };
                if (u != null) res.lists.AddRange(u.Payments);
                return res;
            });
        }
    }
}
