/*
 * Builds the row of member heads on the InfoFamilyGurdiar panel. Peers are cloned from a template
 * into the panel and spaced horizontally, while non-peer members fill the fixed child1 and child2
 * images. Onshow starts a coroutine that waits for the shared family data, removes the previous
 * clones and redraws. Each head's GameObject is named with the member ID, and a click sends that
 * ID upwards to mClickedHead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;
using DotaMsgData;

public class memsGet :MonoBehaviour
{
    [SerializeField]
    GameObject origin;
    [Header("[个人信息]")]
    [SerializeField]
    Image child1;

    [Header("[个人信息]")]
    [SerializeField]
    Image child2;

    void Start()
    {

        child1.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Starting from transform.parent makes the upward search begin one level above this
            // object.
            transform.parent.SendMessageUpwards(InfoFamilyGurdiar.ClickedHead, child1.name);
        });
        child2.GetComponent<Button>().onClick.AddListener(() =>
        {
            transform.parent.SendMessageUpwards(InfoFamilyGurdiar.ClickedHead, child2.name);
        });

    }

    public void Onshow()
    {
        StartCoroutine(memsSet());
    }

    IEnumerator memsSet()
    {
        

        while (ValueSet.getFamilyInfo == null)
            yield return new WaitForSeconds(0.3f);
        Transform panel = transform.Find("panel"); 
        // GetComponentsInChildren includes the panel itself, hence the check below; Destroy only
        // takes effect at the end of the frame.
        Transform[] allObj = panel.gameObject.GetComponentsInChildren<Transform>();
        for (int i=0;i< allObj.Length;i++)
        {
            if (allObj[i]!=panel)
            {
                Destroy(allObj[i].gameObject);
            }
        }
        child1.gameObject.SetActive(false);
        child2.gameObject.SetActive(false);
        // pos counts the peers already placed, so the third peer lands 228.2 units to the right of
        // the template's position.
        int pos = 0;
        foreach (PlayerLoginInfoGet o in ValueSet.getFamilyInfo.mems)
        {
            if (o.Charactor == StaticValue.Charactor.peer.ToString())
            {
                GameObject ins = Instantiate(origin, panel);
                ins.SetActive(true);
                var anchoredPos = (ins.transform as RectTransform).anchoredPosition;
                anchoredPos.x += 114.1f * pos;
                (ins.transform as RectTransform).anchoredPosition = anchoredPos;
                pos++;
                ins.GetComponentInChildren<Text>().text = o.PlayerName;
                ins.name = o.IdGet;
                // Each clone gets a Button added here, and the lambda captures that clone, so each
                // click sends its own clone's name.
                ins.AddComponent<Button>().onClick.AddListener(() =>
                {
                    transform.parent.SendMessageUpwards(InfoFamilyGurdiar.ClickedHead, ins.name);
                });
                ins.GetComponent<Image>().sprite = ResourcesManager.Instance.GetAsset("卡通头标480/卡通头像" + o.headGet) as Sprite;
            }
            else
            {
                // The first non-peer fills child1 and every later one overwrites child2. Example:
                // non-peers A, B and C show A and C.
                if (!child1.gameObject.activeSelf)
                {
                    child1.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + o.headGet) as Sprite;
                    child1.GetComponentInChildren<Text>(true).text = o.PlayerName;
                    child1.name = o.IdGet;
                    child1.gameObject.SetActive(true);

                }
                else
                {
                    child2.sprite = ResourcesManager.Instance.GetAsset("卡通头标480/小主人/卡通头像" + o.headGet) as Sprite;
                    child2.GetComponentInChildren<Text>(true).text = o.PlayerName;
                    child2.name = o.IdGet;
                    child2.gameObject.SetActive(true);
                }
            }



        }
    }

    void Update()
    {

    }
}
