/*
 * Lists payment records. Each time the object is enabled it requests the list for
 * ValueSet.TempUserId. When a successful Res_PayDetailList reply arrives, it rebuilds one row per
 * record by cloning the PayItem template into panelShow. posShow keeps the panel's starting
 * position, so every rebuild starts from the same size and place.
 */
using DotaMsgData;
using System.Collections.Generic;
using UnityEngine;
public class PayDetail : MonoBehaviour, INotifier
{
    [SerializeField] PayItem mItem;
    [SerializeField] RectTransform panelShow;
    [SerializeField] Vector2 size;
    List<Transform> rows = new List<Transform>();
    ResPayDetailList getData;
    Vector2 posShow;
    void Start()
    {
        posShow = panelShow.anchoredPosition;
        GameServerMgr.GetInstance().RegisterNotifier((uint)Enum_NetCmdData.Res_PayDetailList, this);

    }
    private void OnEnable()
    {
        ReqData();
    }
    void ReqData() {
        Req_EnergyData request = new Req_EnergyData();
        request.userID = ValueSet.TempUserId;
        byte[] protobyte = YouKe.Data.Serialization.Serialize(request);
        GameServerMgr.GetInstance().StartCorSend(protobyte, (uint)Enum_NetCmdData.Req_PayDetailList);
    }
    /// <summary>
    /// Destroys the previous rows and resets the panel's size and position first, so repeated
    /// replies do not stack rows or keep growing the panel.
    /// </summary>
    void CreateChild() {
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i].gameObject);
        }
        rows.Clear();
        panelShow.sizeDelta = size;
        panelShow.anchoredPosition = posShow;
        // Beyond five records, the height grows 80.2 per extra row, and the panel moves down by
        // half its new total height. Example: 8 records with a base height of 400 gives 400 + 3 ×
        // 80.2 = 640.6, moved down by 320.3.
        if (getData.lists.Count > 5)
        {
            Vector2 size = panelShow.sizeDelta;
            size.y += (getData.lists.Count - 5) * 80.2f;
            panelShow.sizeDelta = size;
            Vector2 pos = panelShow.anchoredPosition;
            pos.y -=size.y / 2;
            panelShow.anchoredPosition = pos;
        }
        for (int i = 0; i < getData.lists.Count; i++)
        {
            // The template's texts are filled before cloning so each clone copies them; the
            // template keeps the last record's text.
            mItem.time.text = getData.lists[i].time;
            mItem.model.text = getData.lists[i].model;
            mItem.serial.text = getData.lists[i].lanmu;
            mItem.child.text = getData.lists[i].jiemu;
            mItem.money.text = getData.lists[i].paycount;
            Transform row = GameObject.Instantiate(mItem.transform, panelShow);

            row.gameObject.SetActive(true);
            row.position = mItem.transform.position;
            row.name = i.ToString();
            RectTransform item = row as RectTransform;

            Vector2 pos = item.anchoredPosition;
            // Rows run downward from the top: row i sits half a row height below the anchor, minus
            // i × 80.2. Example: with a height of 80, row 0 is at -40 and row 2 is at -200.4.
            pos.y = -item.sizeDelta.y/2;
            pos.y -= i * 80.2f;
            item.anchoredPosition = pos;
            rows.Add(row);
        }
    

    }
    private void OnDestroy()
    {
        GameServerMgr.GetInstance().UnregisterNotifier((uint)Enum_NetCmdData.Res_PayDetailList, this);
    }

    void Update()
    {
    }
    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Other commands are ignored, and on a failed reply the rows already shown stay as they
        // are.
        if (cmdId == (uint)Enum_NetCmdData.Res_PayDetailList)
        {
            getData = param1 as ResPayDetailList;
      
            if (getData.ret == (int)Enum_ResType.Ret_Success)
            {
                CreateChild();
            }
        }
    }
}
