/*
 * Ranks the family's peer members by their ZHDorYYX value and fills up to six row slots with name
 * and value, highest first. Onshow starts a coroutine that polls the shared ValueSet.getFamilyInfo
 * every 0.3 s until a family reply is stored, so nothing is drawn before then.
 */
using DotaMsgData;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CytaTia.Data;

public class FamilyList : MonoBehaviour
{

    /// <summary>
    /// Row slots: at least six are needed, and each needs children named name and value.
    /// </summary>
    [SerializeField]
    Transform[] mems;


    void Start()
    {

    }

    public void Onshow()
    {
        StartCoroutine(listSet());
    }

    IEnumerator listSet()
    {

        while (ValueSet.getFamilyInfo == null)
            yield return new WaitForSeconds(0.3f);
        Dictionary<string, int> peerPoints = new Dictionary<string, int>();
        // Only members whose Charactor equals the peer value are ranked; all other members get no
        // row.
        foreach (PlayerLoginInfoGet o in ValueSet.getFamilyInfo.mems)
        {
            if (o.Charactor.Equals(CytaTia.Data.StaticValue.Charactor.peer.ToString()))
            {
                peerPoints.Add(o.IdGet, o.ZHDorYYX);
            }
        }
        // Example: peers with 5 and 9 points put the 9-point member in slot 0 and the 5-point
        // member in slot 1, and slots 2 to 5 are hidden.
        var orderByDesendingDictionary = peerPoints.OrderByDescending(o => o.Value).ToDictionary(p => p.Key, p => p.Value);

        for (int i = 0; i < 6; i++)
        {
            if (i < orderByDesendingDictionary.Count)
            {
                PlayerLoginInfoGet getInfo = getMem(orderByDesendingDictionary.Keys.ToArray()[i]);
                mems[i].Find("name").GetComponent<Text>().text = getInfo.PlayerName;
                mems[i].Find("value").GetComponent<Text>().text = getInfo.ZHDorYYX.ToString();
                mems[i].gameObject.SetActive(true);
            }
            else
            {
                mems[i].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Searches the stored family's members one by one for a matching ID and returns null when none
    /// matches.
    /// </summary>
    PlayerLoginInfoGet getMem(string IDGet)
    {
        foreach (PlayerLoginInfoGet o in ValueSet.getFamilyInfo.mems)
        {
            if (o.IdGet.Equals(IDGet))
            {
                return o;
            }
        }

        return null;
    }

    void OnEnable()
    {
    }

    void Update()
    {

    }
}
