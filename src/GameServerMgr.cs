/*
 * Callers register INotifier objects per reply id, then call StartCorSend. The coroutine packs the
 * command id in front of the body, waits for the HTTP response and unpacks the reply id. It looks
 * up that id's class in MessageTypes, deserializes the reply and hands it to every notifier
 * registered under the reply id. Failed requests, unknown reply ids and replies that fail to
 * decode are only logged, so no notifier hears of them.
 */
using System.Collections;
using System.Collections.Generic;
using DotaMsgDefine;
using UnityEngine;
using UnityEngine.Networking;
using YouKe.Data;

/// <summary>
/// 网络管理: 把请求 POST 到 Sendlink, 回复按 id 解码后交给登记了该 id 的 INotifier.
/// </summary>
public class GameServerMgr : MonoBehaviour
{
    private static GameServerMgr instance;
    // 销毁 (退出) 的那一帧不再新建, 调用者在 OnDestroy 里判空
    private static int destroyedFrame = -1;

    public string Sendlink;
    private Dictionary<uint, Register> registers = new Dictionary<uint, Register>();

    public static GameServerMgr GetInstance()
    {
        // Creates one object that survives scene loads, on first use; on a later frame after
        // destruction, a fresh one is created again.
        if (instance == null && destroyedFrame != Time.frameCount)
        {
            GameObject go = new GameObject("GameServerMgr");
            instance = go.AddComponent<GameServerMgr>();
            DontDestroyOnLoad(go);
        }
        return instance;
    }

    void OnDestroy()
    {
        if (instance == this)
            destroyedFrame = Time.frameCount;
    }

    public void RegisterNotifier(uint cmdId, INotifier notifier)
    {
        Register reg;
        if (!registers.TryGetValue(cmdId, out reg))
        {
            // One Register per id, created on first registration and kept even after its last
            // notifier leaves.
            reg = new Register { resId = cmdId };
            registers.Add(cmdId, reg);
        }
        // Registering the same notifier twice for an id is ignored, so it is called once per
        // reply.
        if (!reg.notifiers.Contains(notifier))
            reg.notifiers.Add(notifier);
    }

    public void UnregisterNotifier(uint cmdId, INotifier notifier)
    {
        Register reg;
        // An unknown id or notifier is a no-op.
        if (registers.TryGetValue(cmdId, out reg))
            reg.notifiers.Remove(notifier);
    }

    public void RegisterNotifier(CmdID cmdId, INotifier notifier) { RegisterNotifier((uint)cmdId, notifier); }
    public void UnregisterNotifier(CmdID cmdId, INotifier notifier) { UnregisterNotifier((uint)cmdId, notifier); }
    public void StartCorSend(byte[] body, CmdID cmdId) { StartCorSend(body, (uint)cmdId); }

    public void StartCorSend(byte[] body, uint cmdId)
    {
        StartCoroutine(CorSend(body, cmdId));
    }

    private IEnumerator CorSend(byte[] body, uint cmdId)
    {
        // Pack puts cmdId in front of the body as 4 little-endian bytes, so the command is read
        // from the payload rather than from the URL.
        UnityWebRequest req = new UnityWebRequest(Sendlink, "POST")
        {
            uploadHandler = new UploadHandlerRaw(YouKe.Data.Serialization.Pack(cmdId, body)),
            downloadHandler = new DownloadHandlerBuffer()
        };
        req.SetRequestHeader("X-Device-Id", SystemInfo.deviceUniqueIdentifier);
        yield return req.SendWebRequest();
        if (req.isNetworkError || req.isHttpError)
        {
            Debug.LogWarning("GameServerMgr: " + cmdId + " failed: " + req.error);
            yield break;
        }
        // Dispatch uses the id read from the reply. MessageTypes keys this as request id + 200
        // (604 → 804) or as a reply-only id such as 837, so notifiers must register under the
        // reply id, not the request id.
        uint resId = 0;
        object msg = null;
        try
        {
            byte[] data = YouKe.Data.Serialization.Unpack(req.downloadHandler.data, out resId);
            System.Type type = MessageTypes.Reply(resId);
            if (type == null)
            {
                Debug.LogWarning("GameServerMgr: unknown reply " + resId);
                yield break;
            }
            msg = YouKe.Data.Serialization.Deserialize(type, data);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("GameServerMgr: bad reply to " + cmdId + ": " + e.Message);
            yield break;
        }
        Register reg;
        // Replies nobody registered for are dropped without a log line.
        if (!registers.TryGetValue(resId, out reg))
            yield break;
        // 回调里会登记别的界面, 遍历副本
        foreach (INotifier n in new List<INotifier>(reg.notifiers))
            n.OnReceiveData(resId, msg, null);
    }
}
