/*
 * Edits three begin/end time ranges plus the rest values for the family. The fields are filled
 * from ValueSet.getFamilyInfo.settime each time the panel is shown. Set_Sure checks every field,
 * builds a Set_Time, and sends it in a Req_SetTim under command 646. The 846 reply, registered in
 * Start, shows the server's message. On ret 1 it replaces the cached settime with the Set_Time
 * that was sent.
 */
using UnityEngine;
using UnityEngine.UI;
using Message;
using DotaMsgData;
using CytaTia.Data;

public class SetLockTime : UIBase, INotifier
{
    /// <summary>
    /// In beginsHm and endsHm, even indices hold hours and odd indices hold minutes: 0/1 are the
    /// first range, 2/3 the second and 4/5 the third. rests[0] is checked as an hour, and rests[1]
    /// and rests[2] as minutes.
    /// </summary>
    [SerializeField] private InputField[] beginsHm, endsHm, rests;
    [SerializeField] private Button back, Sure;
    /// <summary>
    /// Kept from the last send until the reply, so a successful reply can store exactly what was
    /// sent.
    /// </summary>
    Set_Time sentTime;
    public override void Init()
    {
        back.onClick.AddListener(Back);
        Sure.onClick.AddListener(Set_Sure);
    }

    void Set_Sure()
    {
        // All fifteen fields are checked before any parsing, so the int.Parse calls below only see
        // text that TryParse has already accepted.
        if (!JudgeHour(beginsHm[0].text) || !JudgeHour(beginsHm[2].text) || !JudgeHour(beginsHm[4].text) ||
            !JudgeHour(endsHm[0].text) || !JudgeHour(endsHm[2].text) || !JudgeHour(endsHm[4].text) ||
            !JudgeHour(rests[0].text) ||
            !JudgeMin(beginsHm[1].text) || !JudgeMin(beginsHm[3].text) || !JudgeMin(beginsHm[5].text) ||
            !JudgeMin(endsHm[1].text) || !JudgeMin(endsHm[3].text) || !JudgeMin(endsHm[5].text) || !JudgeMin(rests[1].text) ||
            !JudgeMin(rests[2].text))
        {
            Singleton<MessageTip>.Instance.Show("请输入正确的格式");
            return;
        }

        sentTime = new Set_Time();

        sentTime.BeginH1 = int.Parse(beginsHm[0].text);
        sentTime.BeginH2 = int.Parse(beginsHm[2].text);
        sentTime.BeginH3 = int.Parse(beginsHm[4].text);
        sentTime.BeginM1 = int.Parse(beginsHm[1].text);
        sentTime.BeginM2 = int.Parse(beginsHm[3].text);
        sentTime.BeginM3 = int.Parse(beginsHm[5].text);
        sentTime.EndH1 = int.Parse(endsHm[0].text);
        sentTime.EndH2 = int.Parse(endsHm[2].text);
        sentTime.EndH3 = int.Parse(endsHm[4].text);
        sentTime.EndM1 = int.Parse(endsHm[1].text);
        sentTime.EndM2 = int.Parse(endsHm[3].text);
        sentTime.EndM3 = int.Parse(endsHm[5].text);
        sentTime.restH = int.Parse(rests[0].text);
        sentTime.restM = int.Parse(rests[1].text);
        sentTime.restMin = int.Parse(rests[2].text);
        Req_SetTim mData = new Req_SetTim();
        mData.userid = ValueSet.Temp_Login.IdGet;
        mData.settime = sentTime;
       byte[] protobyte = Serialization.Serialize(mData);
        GameServerMgr.GetInstance().StartCorSend(protobyte, 646u);
    }

    /// <summary>
    /// Accepts whole numbers from 0 to 12 inclusive. "12" passes, while "13", "-1" and non-numeric
    /// text fail.
    /// </summary>
    bool JudgeHour(string get)
    {
        int getTime;
        if (!int.TryParse(get, out getTime) || getTime > 12 || getTime < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Accepts whole numbers from 0 to 60 inclusive, so "60" passes and "61" fails.
    /// </summary>
    bool JudgeMin(string get)
    {
        int getTime;
        if (!int.TryParse(get, out getTime) || getTime > 60 || getTime < 0)
        {
            return false;
        }

        return true;
    }

    public override void OnDestroy()
    {
        if (GameServerMgr.GetInstance() != null)
        {
            GameServerMgr.GetInstance().UnregisterNotifier(846u,this);
        }
    }
   

    /// <summary>
    /// The fields are reloaded from the cached settime on every show, so edits that were never
    /// saved are replaced.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        beginsHm[0].text = ValueSet.getFamilyInfo.settime.BeginH1.ToString();
        beginsHm[2].text = ValueSet.getFamilyInfo.settime.BeginH2.ToString();
        beginsHm[4].text = ValueSet.getFamilyInfo.settime.BeginH3.ToString();
        beginsHm[1].text = ValueSet.getFamilyInfo.settime.BeginM1.ToString();
        beginsHm[3].text = ValueSet.getFamilyInfo.settime.BeginM2.ToString();
        beginsHm[5].text = ValueSet.getFamilyInfo.settime.BeginM3.ToString();
        
        endsHm[0].text = ValueSet.getFamilyInfo.settime.EndH1.ToString();
        endsHm[2].text = ValueSet.getFamilyInfo.settime.EndH2.ToString();
        endsHm[4].text = ValueSet.getFamilyInfo.settime.EndH3.ToString();
        endsHm[1].text = ValueSet.getFamilyInfo.settime.EndM1.ToString();
        endsHm[3].text = ValueSet.getFamilyInfo.settime.EndM2.ToString();
        endsHm[5].text = ValueSet.getFamilyInfo.settime.EndM3.ToString();
        
        rests[0].text = ValueSet.getFamilyInfo.settime.restH.ToString();
        rests[1].text = ValueSet.getFamilyInfo.settime.restM.ToString();
        rests[2].text = ValueSet.getFamilyInfo.settime.restMin.ToString();
    }

    public override string UIName()
    {
        return "UI/SetLockTime";
    }


    // Start is called before the first frame update
    void Start()
    {
        // Registration happens in Start, not in Init as in the lock panels.
        GameServerMgr.GetInstance().RegisterNotifier(846u,this);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSet();
    }

    /// <summary>
    /// The server message is shown for every 846 reply, but the cached settime changes only when
    /// ret is 1.
    /// </summary>
    public void OnReceiveData(uint cmdId, object param1, object param2)
    {
        if (cmdId == 846u)
        {
            var param = param1 as DefaultMsg;
            
              Singleton<MessageTip>.Instance.Show(param.detail);
                if (param.ret == 1)
                {
                    ValueSet.getFamilyInfo.settime = sentTime;
                }
        }
    }
}
