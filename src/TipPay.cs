/*
 * Payment panel that shows one pay button for the current platform and starts a wxPay request on
 * Android. The result callback closes the panel through MessageTip.OnClickOKTip, which runs any
 * pending choice callback.
 */
using AOT;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class TipPay : MonoBehaviour
{
    [SerializeField]
    private Button wxPay;
    [SerializeField]
    private Button ApplePay;
    public Text payValue;
    [SerializeField]
    private WxPay mWXpay;
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ApplePay.gameObject.SetActive(true);
            wxPay.gameObject.SetActive(false);
        }
        else
        { 
            wxPay.gameObject.SetActive(true);
            ApplePay.gameObject.SetActive(false);
        }
        wxPay.onClick.AddListener(() => {ReqWxPay(); });
        ApplePay.onClick.AddListener(() => { ReqApplePay(); });
    }
    void ReqApplePay()
    {
    }
    void ReqWxPay()
    {
        // When there is no logged-in user id, this shows a tip whose callback hides the panel, and
        // nothing is sent.
        if (string.IsNullOrEmpty(ValueSet.TempUserId))
        {
            Singleton<MessageTip>.Instance.Show("请先登录！", () =>
            {
                this.gameObject.SetActive(false);
            });
            return;
        }
        
       if (Application.platform == RuntimePlatform.Android)
        {
            var wxName = "荣耀星";
            // payValue is parsed as a decimal amount and turned into whole hundredths, so "6.5"
            // becomes "650".
            var wxValue = (double.Parse(payValue.text) * 100).ToString("f0");

            // The order number is the user id followed by the current date and time, with every
            // non-digit character removed.
            var temp = ValueSet.TempUserId+DateTime.Now.ToShortDateString()+ DateTime.Now.ToLongTimeString();
            temp= Regex.Replace(temp, "[^0-9]+", "");
            mWXpay.getCallBack = GetPayCallBack;
            Debug.Log(wxName + "-" + wxValue + "-" + temp);
            mWXpay.PaySet(wxName,wxValue,temp);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone no request is made, and the panel closes as if the payment had completed.
            Singleton<MessageTip>.Instance.OnClickOKTip(this.gameObject);
        }
    }

    void GetPayCallBack(string getCode)
    {
        Debug.Log("PayResult:"+getCode);
        Singleton<MessageTip>.Instance.OnClickOKTip(this.gameObject);
    }
    void PayCall()
    { }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
