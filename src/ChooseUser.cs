/*
 * Lets the user pick which account to enter, the first child or the guardian, and sends the choice
 * as a 607 request along with the device id. OnShow starts loadHead, which waits briefly, then
 * shows the boy or girl button with the child's head sprite and fills both names from Temp_Login.
 * Each send records the chosen id in choiced. If the 807 reply has ret -2, confirming its dialog
 * resends that id as 608. A ret of 1 stores the detail as TempUserId and opens the logged-in main
 * panel; any other code shows the detail.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class ChooseUser : UIBase, INotifier
{
    [SerializeField]
    private Button Girl;
    [SerializeField]
    private Button Boy;
    [SerializeField]
    private Button Guider;
    [SerializeField]
    private Button BackBtn;
    [SerializeField]
    Text Name;
    [SerializeField]
    Text GuidName;
    /// <summary>
    /// Holds the id from the last 607 request; the 608 resend in Res_CharactorSet reuses it. It is
    /// null until the first send.
    /// </summary>
    string choiced;
    public override void Init()
    {
        GameServerMgr.GetInstance().RegisterNotifier(807, this);
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() == null)
            return;
        GameServerMgr.GetInstance().UnregisterNotifier(807, this);
    }

    public override string UIName()
    {
        return "UI/ChooseUser";
    }
    protected override void BackSet()
    {
        base.BackSet();
        Singleton<UIManager>.Instance.ShowUIPanel("UI/Login");
        Singleton<UIManager>.Instance.HideUIPanel(UIName());
    }
    void Start()
    {
        // Both child buttons share one handler, because loadHead shows only one of them at a time.
        Boy.onClick.AddListener(Child_Click);
        Girl.onClick.AddListener(Child_Click);
        Guider.onClick.AddListener(Guider_Click);
        BackBtn.onClick.AddListener(BackSet);
    }
    IEnumerator loadHead()
    {
        // Temp_Login is read only after this 0.06 second wait, so until then the buttons and names
        // keep their previous state.
        yield return new WaitForSeconds(0.06f);
        if (ValueSet.Temp_Login != null)
        {
            // Only childs[0] is used. Its sex text is compared with the enum name, and any value
            // other than 男 shows the girl button.
            if (ValueSet.Temp_Login.childs[0].SexGet == YouKe.Data.StaticValue.Sex.男.ToString())
            {
                Boy.gameObject.SetActive(true);
                // The sprite is looked up by the fixed folder path plus the child's head value.
                Boy.GetComponent<Image>().sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[0].headGet) as Sprite;
                Girl.gameObject.SetActive(false);
            }
            else
            {
                Boy.gameObject.SetActive(false);
                Girl.gameObject.SetActive(true);
                Girl.GetComponent<Image>().sprite = Singleton<ResourcesManager>.Instance.GetAsset("卡通头标480/小主人/卡通头像" + ValueSet.Temp_Login.childs[0].headGet) as Sprite;
            }
            GuidName.text = ValueSet.Temp_Login.PlayerName;
            Name.text = ValueSet.Temp_Login.childs[0].PlayerName;
        }
    }
    public override void OnShow()
    {
        base.OnShow();
        StartCoroutine(loadHead());
    }
    void Guider_Click()
    {
        // Without a lock password, the guardian confirms with a slider placed at the back button's
        // position; with one, the lock password prompt gates the send. Either way the request
        // carries the guardian id.
        if (String.IsNullOrEmpty(ValueSet.Temp_Login.LockPass))
        {
            Singleton<MessageTip>.Instance.ShowSlider(((BackBtn.transform as RectTransform).anchoredPosition), () =>
            {
                byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = choiced = ValueSet.Temp_Login.IdGet,
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(sendData, 607);
            },()=> {
                Singleton<MessageTip>.Instance.HideSlider();
            });
        }
        else
        {
            Singleton<MessageTip>.Instance.ShowInputLockPass(() =>
            {
                byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = choiced = ValueSet.Temp_Login.IdGet,
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(sendData, 607);
            });

        }
    }
    void Child_Click()
    {
        byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
        {
            userid = choiced = ValueSet.Temp_Login.childs[0].IdGet,
            DeviceId = SystemInfo.deviceUniqueIdentifier
        });
        GameServerMgr.GetInstance().StartCorSend(sendData, 607);
    }

    void Update()
    {

    }
    void Res_CharactorSet(DotaMsgData.DefaultMsg get)
    {
        // Replies are ignored unless this panel is shown, since ChooseUserGuest also registers for
        // 807.
        if (!isShowed())
            return;
        if (get.ret == 1)
        {
            ValueSet.TempUserId = get.detail;
            Singleton<UIManager>.Instance.ShowUIPanel("UI/LoginedMain");
            Singleton<UIManager>.Instance.HideUIPanel(UIName());
        }
        else if (get.ret == -2)
        {
            Singleton<MessageTip>.Instance.ShowChoice(get.detail, () =>
            {
                byte[] sendData = YouKe.Data.Serialization.Serialize(new DotaMsgData.Req_CharactorSetSure
                {
                    userid = choiced,
                    DeviceId = SystemInfo.deviceUniqueIdentifier
                });
                GameServerMgr.GetInstance().StartCorSend(sendData, 608);
            });
        }
        else
        {
            Singleton<MessageTip>.Instance.Show(get.detail);
        }
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        switch (cmdId)
        {
            case 807:
                {
                    Res_CharactorSet(param1 as DotaMsgData.DefaultMsg);
                    break;
                }
        }
    }
}
