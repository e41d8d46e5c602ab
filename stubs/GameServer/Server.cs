// Game-server stand-in: HTTP on 127.0.0.1, one POST = one command frame (Serialization.Pack), dispatched by id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DotaMsgData;
using DotaMsgDefine;

namespace GameServer
{
    public partial class Server
    {
        // A device that says who it is (header, or DeviceId in 603/607/608) is owed the 837 push after a takeover.
        public const string DeviceHeader = "X-Device-Id";

        public readonly State State = new State();
        public int Port { get; }
        public int PayPort { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";
        public Action<string> Log = Console.WriteLine;

        readonly Dictionary<uint, Func<object, string, object>> handlers = new Dictionary<uint, Func<object, string, object>>();
        HttpListener listener;

        /// <param name="port">0 = a free port</param>
        /// <param name="root">folder holding catalogue.json (default: next to this assembly)</param>
        /// <param name="payPort">0 = the pay URL only on the main port</param>
        public Server(int port, string root = null, int payPort = 0)
        {
            Port = port != 0 ? port : FreePort();
            PayPort = payPort;
            LoadCatalogue(Path.Combine(root ?? AppContext.BaseDirectory, "catalogue.json"));
            AccountCommands();
            FamilyCommands();
            ContentCommands();
            PayCommands();
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        // the handler gets the decoded request and the caller's device (or null)
        void On<T>(uint id, Func<T, string, object> f) => handlers[id] = (m, device) => f((T)m, device);

        static DefaultMsg Msg(int ret, string detail) => new DefaultMsg { ret = ret, detail = detail };

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            if (PayPort != 0) listener.Prefixes.Add("http://127.0.0.1:" + PayPort + "/");
            listener.Start();
            Log("game server on " + BaseUrl + (PayPort != 0 ? ", pay on port " + PayPort : ""));
            Task.Run(Loop);
        }

        public void Stop() => listener?.Close();

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                if (path.StartsWith("/files/")) ServeFile(ctx, path.Substring(7));
                else if (path == PayPath) PayRequest(ctx);
                else if (ctx.Request.HttpMethod == "POST" && !path.StartsWith("/api/")) Command(ctx);
                else Answer(ctx, 404, Encoding.UTF8.GetBytes("not found"));
            }
            catch (Exception e)
            {
                Log("error: " + e);
                try { Answer(ctx, 500, Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
            }
        }

        void Command(HttpListenerContext ctx)
        {
            var ms = new MemoryStream();
            ctx.Request.InputStream.CopyTo(ms);
            uint id;
            object req;
            try
            {
                byte[] body = YouKe.Data.Serialization.Unpack(ms.ToArray(), out id);
                Type type = MessageTypes.Request(id);
                if (type == null || !handlers.ContainsKey(id))
                {
                    Log(id + " -> 400 (no handler)");
                    Answer(ctx, 400, Encoding.UTF8.GetBytes("no handler for command " + id));
                    return;
                }
                req = YouKe.Data.Serialization.Deserialize(type, body);
            }
            catch (Exception e)
            {
                Log("bad frame -> 400: " + e.Message);
                Answer(ctx, 400, Encoding.UTF8.GetBytes("bad frame: " + e.Message));
                return;
            }

            uint replyId = id + 200;
            object reply;
            lock (State)
            {
                string device = ctx.Request.Headers[DeviceHeader];
                if (string.IsNullOrEmpty(device)) device = (req as Login_Req)?.DeviceId ?? (req as Req_CharactorSetSure)?.DeviceId;
                if (string.IsNullOrEmpty(device)) device = null;
                if (device != null && State.Kicks.Remove(device, out var why))
                {
                    replyId = 837;  // taken over on another device: answered instead of the reply
                    reply = Msg(0, why);
                }
                else reply = handlers[id](req, device);
            }
            if (MessageTypes.Reply(replyId) != reply.GetType()) throw new InvalidOperationException(id + ": reply class is not " + MessageTypes.Reply(replyId));
            var ret = reply.GetType().GetField("ret")?.GetValue(reply);
            Log(id + " -> " + replyId + (ret != null ? " ret=" + ret : ""));
            Answer(ctx, 200, YouKe.Data.Serialization.Pack(replyId, YouKe.Data.Serialization.Serialize(reply)));
        }

        static void Answer(HttpListenerContext ctx, int status, byte[] body, string type = null)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type ?? (status == 200 ? "application/octet-stream" : "text/plain; charset=utf-8");
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }
}
