// Stands in for Unity's WWW and WWWForm: real fetches (http(s) through HttpClient, file:// and plain paths from disk), finished inside a frame step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // shared by WWW and UnityWebRequest; never throws
    internal static class Fetcher
    {
        static readonly HttpClient http = new HttpClient();
        internal sealed class Reply { public long code; public byte[] body = new byte[0]; public string error, status; public bool networkError; }

        internal static bool IsHttp(string url) =>
            url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

        // completion is handed to the scripts at the start of the next frame step
        internal static void Start(string url, string method, byte[] body, string contentType, IDictionary<string, string> headers, int timeout, Action<Reply> done) =>
            Fetch(url ?? "", method, body, contentType, headers, timeout).ContinueWith(t => FrameDriver.Post(() => done(t.Result)));

        static async Task<Reply> Fetch(string url, string method, byte[] body, string contentType, IDictionary<string, string> headers, int timeout)
        {
            var r = new Reply();
            try
            {
                if (!IsHttp(url)) { r.body = await File.ReadAllBytesAsync(LocalPath(url)); return r; }
                using var req = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null)
                {
                    req.Content = new ByteArrayContent(body);
                    req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType ?? "application/octet-stream");
                }
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                    { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                using var cts = new CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan);
                using var res = await http.SendAsync(req, cts.Token);
                r.code = (long)res.StatusCode;
                r.body = await res.Content.ReadAsByteArrayAsync();
                if (r.code >= 400) r.status = r.code + " " + res.ReasonPhrase;
            }
            catch (OperationCanceledException) { r.networkError = true; r.error = "Request timeout"; }
            catch (HttpRequestException) { r.networkError = true; r.error = "Cannot connect to destination host"; }
            catch (Exception) { r.networkError = true; r.error = IsHttp(url) ? "Cannot connect to destination host" : "Couldn't open file " + url; }
            return r;
        }

        // file:///a/b, jar:file:///a/b, or a plain path (escaped or not)
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) url = url.Substring(4);
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            return File.Exists(url) ? url : Uri.UnescapeDataString(url);
        }

        internal static string Text(byte[] b)
        {
            if (b == null) return "";
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }

        // the last part of the url, without query
        internal static string FileName(string url)
        {
            var u = url.Split('?')[0].TrimEnd('/');
            return Uri.UnescapeDataString(u.Substring(u.LastIndexOfAny(new[] { '/', '\\' }) + 1));
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] data = new byte[0];
        AssetBundle bundle;
        bool bundleMade;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data ?? new byte[0], "application/x-www-form-urlencoded") { }

        WWW(string url, byte[] post, string contentType)
        {
            this.url = url;
            Fetcher.Start(url, post == null ? "GET" : "POST", post, contentType, null, 0, r =>
            {
                data = r.body;
                error = r.error ?? r.status;
                // Progress stays at 0 until the whole reply has arrived and then jumps to 1 in
                // this stub, while Unity's WWW raises progress step by step as the data downloads.
                progress = 1;
                isDone = true;
            });
        }

        public string url { get; }
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public string error { get; private set; }  // null on success
        public byte[] bytes => data;
        public string text => Fetcher.Text(data);
        public Texture2D texture => Texture2D.FromBytes(data, Path.GetFileNameWithoutExtension(Fetcher.FileName(url)));
        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleMade && isDone && error == null) { bundleMade = true; bundle = AssetBundle.Open(data, Fetcher.FileName(url)); }
                return bundle;
            }
        }
        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity's WWW, where it aborts a pending request
        /// and releases its resources. Here the fetch runs on, and its callback still fills in the
        /// data and the error afterwards.
        /// </summary>
        public void Dispose() { }
    }
}
