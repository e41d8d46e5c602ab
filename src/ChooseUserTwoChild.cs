/*
 * Lets the logged-in account continue as one of two child profiles or as the account itself
 * (`Temp_Login.IdGet`), with names and avatars taken from `ValueSet.Temp_Login`. Every choice
 * sends a `Req_CharactorSetSure` with the chosen user id and the device id, and also stores that
 * id in `choiced`. The server reply comes back through `INotifier`, registered in `Init` and
 * removed in `OnDestroy`. `Res_CharactorSet` then either moves on to the main panel, offers a
 * follow-up confirmation that resends `choiced`, or shows the reply text.
 */
using DotaMsgData;
using MessageDefine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using YouKe.Data;

public class ChooseUserTwoChild : UIBase, INotifier
{
    [SerializeField] Button child;
    [SerializeField] Button child1;
    [SerializeField] Button Guider;
    [SerializeField] Button BackBtn;
    [SerializeField] Text Name;
    [SerializeField] Text GuidName;
    [SerializeField] Text Name1;

    /// <summary>
    /// Id of the most recent selection; the ret -2 branch of `Res_CharactorSet` resends it, so a
    /// click must set it before a reply arrives.
    /// </summary>
    string choiced;
    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier((uint)SCEvt.Res_CharactorSet, this);
    }
    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        // Skipped when the manager instance is already gone, so destroying the panel then does not
        // throw.
        GameServerMgr.GetInstance().UnregisterNotifier((uint)SCEvt.Res_CharactorSet, this);
    }
    public override string UIName()
    {
        return "UI/ChooseUserTwoChild";
    }

    protected override void BackSet()
    {
        base.BackSet();
        UIManager.Instance.ShowUIPanel("UI/Login");
        UIManager.Instance.HideUIPanel(UIName());
    }
    void Start()
    {
        // The lambdas bind fixed indices 0 and 1 into `Temp_Login.childs`, so that list needs at
        // least two entries, as `loadHead` also assumes.
        child.onClick.AddListener(()=> { Child_Click(0); });
        child1.onClick.AddListener(() => { Child_Click(1); });
        Guider.onClick.AddListener(Guider_Click);
        BackBtn.onClick.AddListener(BackSet);
    }
    public override void OnShow()
    {
        base.OnShow();
        // Restarted on every show, so heads and names are re-read from `Temp_Login` each time the
        // panel opens.
        StartCoroutine(loadHead());
    }
    /// <summary>
    /// Fills both avatar buttons and the three name labels, then polls every 0.1 s, repeating all
    /// the lookups until both button images hold a sprite; each asset path ends with that child's
    /// `headGet` value.
    /// </summary>
    IEnumerator loadHead()
    {
        child.GetComponent<Image>().sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[0].headGet) as Sprite;
        child1.GetComponent<Image>().sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[1].headGet) as Sprite;
        GuidName.text = ValueSet.Temp_Login.PlayerName;
        Name.text = ValueSet.Temp_Login.childs[0].PlayerName;
        Name1.text = ValueSet.Temp_Login.childs[1].PlayerName;
        while (child.image.sprite == null || child1.image.sprite == null)
        {
            yield return new WaitForSeconds(0.1f);
            child.GetComponent<Image>().sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[0].headGet) as Sprite;
            child1.GetComponent<Image>().sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[1].headGet) as Sprite;
            GuidName.text = ValueSet.Temp_Login.PlayerName;
            Name.text = ValueSet.Temp_Login.childs[0].PlayerName;
            Name1.text = ValueSet.Temp_Login.childs[1].PlayerName;
        }
    }
    private void Guider_Click()
    {
        // With a lock password set, the request is sent only once `ShowInputLockPass` invokes its
        // callback; otherwise a slider placed at `BackBtn`'s anchored position gates it, and the
        // slider's second callback just hides it.
        if (!string.IsNullOrEmpty(ValueSet.Temp_Login.LockPass))
        {
            Singleton<MessageTip>.Instance.ShowInputLockPass(() => {

                DotaMsgData.Req_CharactorSetSure set = new DotaMsgData.Req_CharactorSetSure();
                // The chained assignment puts the same id in both `choiced` and the request.
                set.userid = choiced = ValueSet.Temp_Login.IdGet;
                set.DeviceId = SystemInfo.deviceUniqueIdentifier;
                GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(set), (uint)CSEvt.Req_CharactorSetSure);
            });
        }
        else
        {
            Singleton<MessageTip>.Instance.ShowSlider(((RectTransform)BackBtn.transform).anchoredPosition, () => {
                DotaMsgData.Req_CharactorSetSure set = new DotaMsgData.Req_CharactorSetSure();
                set.userid = choiced = ValueSet.Temp_Login.IdGet;
                set.DeviceId = SystemInfo.deviceUniqueIdentifier;
                GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(set), (uint)CSEvt.Req_CharactorSetSure);
            },()=> {
                Singleton<MessageTip>.Instance.HideSlider();
            });
        }
    }
    private void Child_Click(int childPosi)
    {
        DotaMsgData.Req_CharactorSetSure set = new DotaMsgData.Req_CharactorSetSure();
        set.userid = choiced = ValueSet.Temp_Login.childs[childPosi].IdGet;
        set.DeviceId = SystemInfo.deviceUniqueIdentifier;
        GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(set), (uint)CSEvt.Req_CharactorSetSure);
    }
    void Update()
    {
    }

    private void Res_CharactorSet(DefaultMsg get)
    {
        // The notifier stays registered while hidden, so replies that arrive when the panel is not
        // shown are dropped here.
        if (!isShowed())
            return;
        // ret 1 means success, and `detail` carries the user id kept in `TempUserId`; ret -2 shows
        // `detail` as a choice whose confirmation sends `Req_CharactorFrozenSure` for `choiced`;
        // any other value only shows `detail`.
        if (get.ret == 1)
        {
            ValueSet.TempUserId = get.detail;
            UIManager.Instance.ShowUIPanel("UI/LoginedMain");
            UIManager.Instance.HideUIPanel(UIName());
        }
        else if (get.ret == -2)
        {
            Singleton<MessageTip>.Instance.ShowChoice(get.detail, () => {

                DotaMsgData.Req_CharactorSetSure set = new DotaMsgData.Req_CharactorSetSure();
                set.userid = choiced;
                set.DeviceId = SystemInfo.deviceUniqueIdentifier;
                GameServerMgr.GetInstance().StartCorSend(Serialization.Serialize(set), (uint)CSEvt.Req_CharactorFrozenSure);

            });
        }
        else
        {
            Singleton<MessageTip>.Instance.Show(get.detail);
        }

    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == (uint)SCEvt.Res_CharactorSet)
        {
            // `param1` is cast with `as`, so a payload that is not a `DefaultMsg` arrives as null.
            Res_CharactorSet(param1 as DefaultMsg);
        }
    }
}
