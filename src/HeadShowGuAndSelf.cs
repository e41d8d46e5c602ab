/*
 * Popup that shows one family member's name, ID, points and head image, and lets the name be
 * changed through a server request. InfoFamilyGurdiar writes the text fields first and then
 * activates this object, so OnEnable loads the head sprite from an ID that is already set.
 * Change-name replies arrive through the INotifier callback and are handled only while
 * InfoFamilyGurdiar is shown. On success the popup closes and that panel is refreshed.
 */
using DotaMsgData;
using DotaMsgDefine;
using Protocol;
using ProtoBufExt;
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;

public class HeadShowGuAndSelf :MonoBehaviour, INotifier
{
    [SerializeField]
    Button close;
    [SerializeField]
    Image mHead;
    public Text name, id, yhz;

    public Button changeName, changeHead;

    [SerializeField]
    Transform changHeadShow;

    [SerializeField]
    InfoFamilyGurdiar mInfoFamilyGurdiar;

    void Start()
    {
        close.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            // SendMessageUpwards calls any method named OnShow on components of this object and
            // its parents, which reruns InfoFamilyGurdiar.OnShow.
            transform.SendMessageUpwards(InfoFamilyGurdiar.mOnShow);
        });
        GameServerMgr.GetInstance().RegisterNotifier(MessageAndIDConst.Res_ChangeNameFamily, this);
        changeName.onClick.AddListener(changeName_Click);
    }

    void changeName_Click()
    {
        MessageTip.Instance.ShowChangeName(() => {
            if (ValueSet.TempChangName=="")
            {
                MessageTip.Instance.Show("请输入昵称", null, -1);
                return;
            }
           // The ID shown in this popup is sent as familyid, together with the name typed into the
           // change-name dialog.
           Req_ChangeFamilyName req = new Req_ChangeFamilyName {
                familyid = id.text,
               nameget = ValueSet.TempChangName
            };
            byte[] data = Serialization.Serialize(req);
            GameServerMgr.GetInstance().StartCorSend(data, MessageAndIDConst.Req_ChangeFamilyName);
        });

    }

    void OnDestroy()
    {
        if (GameServerMgr.GetInstance()!=null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier(MessageAndIDConst.Res_ChangeNameFamily, this);
        }
    }


    void OnEnable()
    {
        PlayerLoginInfoGet m = ValueSet.getUserInfo(id.text);
        // Peers use the plain head folder; every other character uses the 小主人 subfolder.
        if (m.Charactor == StaticValue.Charactor.peer.ToString())
        {
            mHead.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/卡通头像" + m.headGet) as Sprite;
        }
        else
        {
            mHead.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + m.headGet) as Sprite;
        }

    }

    void Update()
    {

    }

    void Res_ChangeName(DefaultMsg getMsg)
    {
        MessageTip.Instance.Show(getMsg.detail, () =>
        {
            if (getMsg.ret == 1)
            {
                gameObject.SetActive(false);
                mInfoFamilyGurdiar.OnShow();
                // The new name is written into both the temporary login record and the record
                // returned by getLoginUserInfo.
                ValueSet.Temp_Login.PlayerName = ValueSet.TempChangName;
                ValueSet.getLoginUserInfo().PlayerName = ValueSet.TempChangName;
            }
        }, -1);

    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (!mInfoFamilyGurdiar.isShow())
        {
            return;
        }
        switch (cmdId)
        {
            case MessageAndIDConst.Res_ChangeNameFamily:
                Res_ChangeName(param1 as DefaultMsg);
                break;
        }
    }
}
