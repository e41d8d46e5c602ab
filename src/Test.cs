/*
 * A test MonoBehaviour whose Start asks the game server for AR and energy data through ValueSet.
 * SendMsg posts three form fields as a coroutine, paySet posts the same three values as a JSON
 * body and waits for the reply, and login_Set sends the stored credentials as a serialized login
 * request.
 */
using System.Collections;
using UnityEngine;
using YouKe.Data;

public class Test : MonoBehaviour {

    // Use this for initialization
    void Start () {
        ValueSet.Req_DataAR();
        ValueSet.Req_DataEner();

    }

    private IEnumerator SendMsg(string name,string money,string ID)
    {
        WWWForm _form = new WWWForm();
       
        // The form field Amount carries the name argument, and the money argument goes under
        // wxtotalfee.
        _form.AddField("Amount", name);
        _form.AddField("wxtotalfee", money);
        _form.AddField("orderid", ID);
        string _url = "http://127.0.0.1:8058/api/Alipay/Alipay_ulr";

        WWW getData = new WWW(_url, _form);
        yield return getData;

        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }

    void paySet(string name,string money,string ID)
    {
        string _sendString = "{ \"Amount\": \"" + name + "\", \"wxtotalfee\": \"" + money + "\", \"orderid\": \"" + ID + "\"}";
        string _url = "http://127.0.0.1:8058/api/Alipay/Alipay_ulr";
        var httpContent = new System.Net.Http.StringContent(_sendString, System.Text.Encoding.UTF8, "application/json");
        // Result blocks until the response arrives, and the next line blocks again until the body
        // is read, so the whole call runs synchronously on the calling thread.
        var response = new System.Net.Http.HttpClient().PostAsync(_url, httpContent).Result;
        var result = response.Content.ReadAsStringAsync().Result;
        Debug.Log(result);
    }

    void login_Set()
    {
        // A request goes out only if a phone number or a wx id is stored, so a password alone or
        // prefs blanked by ValueSet.clearPrefb send nothing.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(ValueSet.prefeb_phoneNum)) ||
                   !string.IsNullOrEmpty(PlayerPrefs.GetString(ValueSet.prefeb_wxid)))
        {
            
            byte[] send = Serialization.Serialize(new DotaMsgData.Login_Req() { PhoneGet = PlayerPrefs.GetString(ValueSet.prefeb_phoneNum),
                Pass = PlayerPrefs.GetString(ValueSet.prefeb_pass),
                wxID = PlayerPrefs.GetString(ValueSet.prefeb_wxid)
            ,DeviceId = SystemInfo.deviceUniqueIdentifier
            });
            GameServerMgr.GetInstance().StartCorSend(send, 603);
        }
    }

	void Update () {
		
	}
}
