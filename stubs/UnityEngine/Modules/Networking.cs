// Stands in for Unity's UnityEngine.Networking (UnityWebRequest and its handlers): real fetches through the same fetcher as WWW.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation op;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        /// <summary>
        /// The body is always sent as a urlencoded form; Unity takes the content type from the
        /// form's headers, which give multipart when the form holds binary data.
        /// </summary>
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data) { contentType = "application/x-www-form-urlencoded" });

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; } // seconds, 0 = none
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        /// <summary>
        /// Progress jumps from 0 to 1 when the fetch ends, while Unity reports the fraction
        /// received so far.
        /// </summary>
        public float downloadProgress => isDone ? 1 : 0;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            op = new UnityWebRequestAsyncOperation();
            Fetcher.Start(url, method, uploadHandler?.data, uploadHandler?.contentType, headers, timeout, r =>
            {
                responseCode = r.code;
                isNetworkError = r.networkError;
                error = r.error ?? (r.status == null ? null : "HTTP/1.1 " + r.status);
                if (downloadHandler != null) { downloadHandler.received = r.body; downloadHandler.isDone = true; }
                isDone = true;
                op.progress = 1;
                op.isDone = true;
            });
            return op;
        }

        public void Dispose() { downloadHandler?.Dispose(); uploadHandler?.Dispose(); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public bool isDone { get; internal set; }
        public byte[] data => received;
        public string text => Fetcher.Text(received);
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data => payload;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }
}
