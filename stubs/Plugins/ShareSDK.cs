// Stands in for the ShareSDK sign-in/share plug-in and its global MiniJSON: the WeChat identity comes from the host's SHARESDK_WECHAT_ID / SHARESDK_WECHAT_NAME.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, QQ }

    public enum ResponseState { Success, Fail, Cancel }

    public class ShareContent
    {
        internal readonly Hashtable fields = new Hashtable();

        public void SetText(string text) { fields["text"] = text; }
        public void SetTitle(string title) { fields["title"] = title; }
        public void SetImageUrl(string imageUrl) { fields["imageUrl"] = imageUrl; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetShareType(int shareType) { fields["type"] = shareType; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        [NonSerialized] public EventHandler authHandler;
        [NonSerialized] public EventHandler shareHandler;
        int reqID;
        readonly Hashtable authInfo = new Hashtable();

        // 宿主设置的微信身份; 没设则为 null
        static Hashtable Identity(PlatformType type)
        {
            string id = Environment.GetEnvironmentVariable("SHARESDK_WECHAT_ID");
            if (type != PlatformType.WeChat || string.IsNullOrEmpty(id)) return null;
            string name = Environment.GetEnvironmentVariable("SHARESDK_WECHAT_NAME") ?? "";
            return new Hashtable { { "userID", id }, { "openid", id }, { "nickname", name } };
        }

        /// <summary>
        /// This is true only when SHARESDK_WECHAT_ID is set, and never for QQ. ShareSDK instead
        /// checks whether the platform's app is installed on the device.
        /// </summary>
        public bool IsClientValid(PlatformType type) { return Identity(type) != null; }

        // 下一帧回调 authHandler: 有身份则 Success, 否则 Cancel
        public int Authorize(PlatformType type)
        {
            int id = ++reqID;
            var data = Identity(type);
            if (data != null) authInfo[type] = data;
            StartCoroutine(Later(() => { if (authHandler != null) authHandler(id, data != null ? ResponseState.Success : ResponseState.Cancel, type, data); }));
            return id;
        }

        public Hashtable GetAuthInfo(PlatformType type) { return authInfo[type] as Hashtable ?? new Hashtable(); }

        public int ShareContent(PlatformType type, ShareContent content)
        {
            int id = ++reqID;
            Debug.Log("ShareSDK share to " + type + ": " + MiniJSON.jsonEncode(content.fields));
            // Nothing is sent to any platform: shareHandler always gets Success one frame later.
            // ShareSDK reports the platform's own outcome, which can be Fail or Cancel.
            StartCoroutine(Later(() => { if (shareHandler != null) shareHandler(id, ResponseState.Success, type, null); }));
            return id;
        }

        IEnumerator Later(Action a)
        {
            yield return null;
            a();
        }
    }
}

// 小型 JSON 编码: IDictionary, IList, 字符串, 数字, bool, null
public class MiniJSON
{
    public static string jsonEncode(object json)
    {
        var sb = new StringBuilder();
        Write(sb, json);
        return sb.ToString();
    }

    static void Write(StringBuilder sb, object o)
    {
        if (o == null) sb.Append("null");
        else if (o is bool b) sb.Append(b ? "true" : "false");
        else if (o is string || o is char || o is Enum) Str(sb, o.ToString());
        else if (o is IDictionary d)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry e in d)
            {
                if (!first) sb.Append(',');
                first = false;
                Str(sb, e.Key.ToString());
                sb.Append(':');
                Write(sb, e.Value);
            }
            sb.Append('}');
        }
        else if (o is IEnumerable l)
        {
            sb.Append('[');
            bool first = true;
            foreach (var v in l)
            {
                if (!first) sb.Append(',');
                first = false;
                Write(sb, v);
            }
            sb.Append(']');
        }
        else if (o is IFormattable f) sb.Append(f.ToString(null, CultureInfo.InvariantCulture));
        else Str(sb, o.ToString());
    }

    static void Str(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}
