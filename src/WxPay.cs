/*
 * Starts a payment by posting order fields as a form to a local HTTP endpoint, then hands the
 * response text to the CallPay method of an Android Java class. OnOk and GetMsg log strings handed
 * back to them, and OnOk also forwards the code to getCallBack when one is set.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Net.Http;
using System.Text;

public class WxPay : MonoBehaviour {

    public Action<string> getCallBack;

	void Pay()
    {
        StartCoroutine(SendMsg("Unity", "1", "88866686"));
    }

    public void PaySet(string name,string count,string id)
    {
        StartCoroutine(SendMsg(name, count, id));
    }

    public void OnOk(string getCode)
    {
        Debug.Log("PayCode:"+getCode);

        if (getCallBack != null)
        {
            getCallBack(getCode);
        }
    }
    
    System.Collections.IEnumerator SendMsg(string name, string money, string ID)
    {
        WWWForm form = new WWWForm();
        // The name argument fills the Amount field, money fills wxtotalfee, and ID fills orderid.
        form.AddField("Amount", name);
        form.AddField("wxtotalfee", money);
        form.AddField("orderid", ID);

        string url = "http://127.0.0.1:8058/api/Alipay/Alipay_ulr";

        WWW getData = new WWW(url, form);

        yield return getData;
        // A non-null error means the request failed, so the Java side is never called.
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            //C#端发送支付申请
            AndroidJavaObject jo = new AndroidJavaObject("lanvora.lanvora.com.UnityPay");

            jo.Call("CallPay", getData.text);
        }
    }

    /// <summary>
    /// Sends the same three fields as a JSON body. Reading Result blocks the calling thread until
    /// the response body arrives, and the body is only logged.
    /// </summary>
    void paySet(string name, string money, string ID)
    {
        var json = "{ \"Amount\": \"" + name + "\", \"wxtotalfee\": \"" + money + "\", \"orderid\": \"" + ID + "\"}";

        string url = "http://127.0.0.1:8058/api/Alipay/Alipay_ulr";

        
        StringContent content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
        HttpClient client = new HttpClient();

        var msg = client.PostAsync(url, content).Result;
        var content1 = msg.Content.ReadAsStringAsync().Result;
        Debug.Log(content1);
    }

    public void Test()
    {
        AndroidJavaObject jo = new AndroidJavaObject("lanvora.lanvora.com.UnityPay");
        // Calls TestCommu on the same Java class. AndroidJavaObject works only on Android.
        jo.Call("TestCommu");
    }

    public void GetMsg(string getMsg)
    {
        Debug.Log(getMsg);
    }

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
