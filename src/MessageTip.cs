/*
 * Central popup controller for text tips, confirm choices, the name, birth date, role, slider and
 * lock-code panels, and a load progress bar. Each Show* method activates a panel, may set its
 * text, and stores the caller's callback. The matching click handler hides the panel, runs that
 * callback once and then clears it. Plain tips use onCompleted, while every other panel shares
 * onCompletedChoice, so opening a second choice panel replaces the first panel's pending callback.
 * Timed hides, through Invoke or a coroutine, only close the panel and never run the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageTip : Singleton<MessageTip>, IResourceListener
{
    [SerializeField]
    private Text txtContent;
    [SerializeField]
    private Text txtContentChoice;
    [SerializeField]
    private Text txtContentChoiceBtnSet;
    [SerializeField]
    private GameObject tip;
    [SerializeField]
    private GameObject tipChoice;
    [Header("注册选择用户")]
    [SerializeField]
    private GameObject Rgister_User;
    [Header("退出选择")]
    [SerializeField]
    private GameObject Quit_Choice;
    [Header("自定义按键文字")]
    [SerializeField]
    private GameObject Choice_SetBtn;
    [SerializeField]
    private Text BtnOK;
    [SerializeField]
    private Text BtnCancel;
    [SerializeField]
    private GameObject[] contactUS;
    [SerializeField]
    private GameObject[] changRole;
    [SerializeField]
    private GameObject ChangeName;
    [SerializeField]
    private GameObject ChangeBirth;
    [SerializeField]
    private GameObject InputLockPass;
    [SerializeField]
    private GameObject bindOK;
    [SerializeField]
    private GameObject unlockChioce;
    [SerializeField]
    private GameObject Slider;
    /// <summary>
    /// This callback belongs to the plain tip and is run only by OnClick.
    /// </summary>
    private Action onCompleted;
    /// <summary>
    /// It is shared by all choice-style panels, and whichever Show* call came last wins.
    /// </summary>
    private Action onCompletedChoice;
    [SerializeField]
    private Image LoadProsessUI;
    [SerializeField]
    private GameObject LoadUI;
    public GameObject paySuc;
    public GameObject payErr;
    public GameObject wrongCode;
    public TipUnlockChioce payChoice;
    public TipPay payPanel;
    public AudioClip clickClip;
    /// <summary>
    /// The bar's fillAmount is set to vlaue, from 0 to 1, and the bar hides once a value of 1 or
    /// more arrives. For example, 0.4 shows 40% filled and 1 hides the bar.
    /// </summary>
    public void ShowLoadProess(float vlaue)
    {
        this.LoadUI.gameObject.SetActive(true);
        LoadProsessUI.fillAmount = vlaue;
        if (vlaue>=1)
        {
            this.LoadUI.gameObject.SetActive(false);
        }
    }
    public void showContacUS()
    {
        contactUS[0].SetActive(true);
        contactUS[1].SetActive(true);
    }
    public void HideContacUS()
    {
        contactUS[0].SetActive(false);
        contactUS[1].SetActive(false);
    }
    /// <summary>
    /// This shows any panel, and a non-null text replaces the first child Text found. Closing the
    /// panel through OnClickOKTip or OnClickOK runs dothing.
    /// </summary>
    public void ShowTip(GameObject set, Action dothing = null, string text = null)
    {
        if (text != null)
        {
            set.GetComponentInChildren<Text>().text = text;
        }
        set.SetActive(true);
        this.onCompletedChoice = dothing;
    }
    public void Show(string text, Action action = null, float showTime = -1)
    {
        tip.SetActive(true);
        txtContent.text = text;
        onCompleted = action;
        // A showTime of -1 keeps the tip until it is clicked. Any other value hides it after that
        // many seconds through Invoke by method name, without running action.
        if (showTime != -1)
        {
            Invoke("Hide", showTime);
        }
    }
    public void ShowChoice(string text, Action action = null, float showTime = -1)
    {
        tipChoice.SetActive(true);
        txtContentChoice.text = text;
        onCompletedChoice = action;
        if (showTime != -1)
        {
            Invoke("HideChoice", showTime);
        }
    }
    public void ShowChoice_RigterUser(Action action = null, float showTime = -1)
    {
        Rgister_User.SetActive(true);
        onCompletedChoice = action;
        if (showTime != -1)
        {
            Invoke("HideRgister_User", showTime);
        }
    }
    /// <summary>
    /// An empty OkText or CancelText keeps the label left by an earlier call, so labels carry over
    /// unless they are set again.
    /// </summary>
    public void ShowChoice_BtnUserDefine(string showTxt, Action action = null, float showTime = -1,string OkText="",string CancelText="")
    {
        Choice_SetBtn.SetActive(true);
        txtContentChoiceBtnSet.text = showTxt;
        onCompletedChoice = action;
        if (!string.IsNullOrEmpty(OkText))
        { BtnOK.text = OkText; }
        if (!string.IsNullOrEmpty(CancelText))
        { BtnCancel.text = CancelText; }
        if (showTime != -1)
        {
            Invoke("HideChoice_SetBtn", showTime);
        }
    }
    /// <summary>
    /// TempChangName is cleared first, and ClickChangNameOk fills it before the callback runs.
    /// </summary>
    public void ShowChangeName(Action action = null)
    {
        ValueSet.TempChangName = "";
        ChangeName.gameObject.SetActive(true);
        onCompletedChoice = action;
    }
    public void ShowChangeBirth(Action action = null)
    {
        ValueSet.TempBitYear = "";
        ValueSet.TempBitMonth = "";
        ValueSet.TempBitDay = "";
        ChangeBirth.gameObject.SetActive(true);
        onCompletedChoice = action;
    }
    public void ShowChangRole(Action action = null)
    {
        changRole[0].SetActive(true);
        changRole[1].SetActive(true);
        onCompletedChoice = action;
    }
    /// <summary>
    /// action runs when SliderSet reports completion through OnSliderOK. actionBack goes to
    /// SliderSet for its back button, which is placed at ariPosi.
    /// </summary>
    public void ShowSlider(Vector2 ariPosi, Action action = null,Action actionBack=null)
    {
        this.Slider.SetActive(true);
        onCompletedChoice = action;
        var sliderSet=Slider.GetComponent<SliderSet>();
        sliderSet.action = actionBack;
        sliderSet.mBack.transform.GetComponent<RectTransform>().anchoredPosition = ariPosi;
    }
    public void ShowBindOK()
    {
        bindOK.gameObject.SetActive(true);
    }
    public void ShowInputLockPass(Action action=null)
    {
        // The four digit boxes are cleared before the panel shows, and the true argument also
        // finds the component while the panel is inactive.
        InputLockPass.GetComponentInChildren<passInputSet>(true).ClearInput();
        InputLockPass.gameObject.SetActive(true);
        onCompletedChoice = action;
    }
    public void HideChoice_SetBtn()
    {
        Choice_SetBtn.SetActive(false);
    }
    public void ShowChoice_Quit_Choice(Action action = null, float showTime = -1)
    {
        Quit_Choice.SetActive(true);
        onCompletedChoice = action;
        if (showTime != -1)
        {
            // Unlike the other timed panels, this one closes through a coroutine, and the callback
            // is still not run.
            StartCoroutine(DoThing(showTime, () => {
                Quit_Choice.SetActive(false);
            }));
        }
    }
    /// <summary>
    /// The coroutine waits timeget seconds of scaled time and then calls action, which must be
    /// non-null. The only caller passes a lambda.
    /// </summary>
    private IEnumerator DoThing(float timeget, Action action = null)
    {
        yield return new WaitForSeconds(timeget);
        action();
    }

    public void HideRgister_User()
    {
        Rgister_User.SetActive(false);
    }

    public void HideChoice()
    {
        tipChoice.SetActive(false);
    }
    public void Hide()
    {
        tip.SetActive(false);
    }
    /// <summary>
    /// This is the generic close for ShowTip and other choice panels: it hides obj, then runs and
    /// clears onCompletedChoice.
    /// </summary>
    public void OnClickOKTip(GameObject obj)
    {
        obj.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void OnClickChoice()
    {
        tipChoice.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }

    public void OnSliderOK()
    {
        this.Slider.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void HideSlider()
    {
        this.Slider.SetActive(false);
    }
    public void OnClickRgister_User()
    {
        Rgister_User.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void OnClickOK(GameObject set)
    {
        set.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void ClickChangNameOk()
    {
        ValueSet.TempChangName = ChangeName.GetComponentInChildren<InputField>().text;
        ChangeName.GetComponentInChildren<InputField>().text = "";
        ChangeName.gameObject.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void ChangRoleSure()
    {
        changRole[0].SetActive(false);
        changRole[1].SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void ClickedInputLockOK()
    {
        // A wrong or incomplete code shows a tip and closes the panel but keeps onCompletedChoice,
        // so the callback stays pending until a later correct entry. The input is cleared in both
        // cases.
        bool passRight = true;
        if (!InputLockPass.GetComponentInChildren<passInputSet>().checkInput())
        {Singleton<MessageTip>.Instance.Show("密码错误");
            passRight = false;
        }
        InputLockPass.GetComponentInChildren<passInputSet>().ClearInput();
        InputLockPass.gameObject.SetActive(false);
        if (passRight)
        {
            if (onCompletedChoice != null)
            {
                onCompletedChoice();
                onCompletedChoice = null;
            }
        }

    }
    public void ClickChangeBirthOk()
    {
        var inputYear = ChangeBirth.transform.Find("Year").GetComponentInChildren<InputField>();
        var inputMonth = ChangeBirth.transform.Find("Month").GetComponentInChildren<InputField>();
        var inputDay= ChangeBirth.transform.Find("Day").GetComponentInChildren<InputField>();
        // Each part must be non-empty. The year may not be later than the current year, the month
        // must be 1–12 and the day 1–31. The first failed check shows a tip and returns, leaving
        // the panel open and ValueSet unchanged.
        if (string.IsNullOrEmpty(inputYear.text) || string.IsNullOrEmpty(inputMonth.text) || string.IsNullOrEmpty(inputDay.text))
        {
            this.Show("请输入正确的日期");
            return;
        }
        int number = int.Parse(inputYear.text);
        if (System.DateTime.Now.Year < number)
        {
            this.Show("请输入正确的日期");
            return;
        }
        number = int.Parse(inputMonth.text);
        if (12 < number || 0 >= number)
        {
            this.Show("请输入正确的日期");
            return;
        }
        number = int.Parse(inputDay.text);
        if (31 < number || 0 >= number)
        {
            this.Show("请输入正确的日期");
            return;
        }
        // Only after every check passes are the texts copied to ValueSet, the fields cleared and
        // the callback run.
        ValueSet.TempBitYear = inputYear.text;
        ValueSet.TempBitMonth = inputMonth.text;
        ValueSet.TempBitDay = inputDay.text;
        inputYear.text = "";
        inputMonth.text = "";
        inputDay.text = "";
        ChangeBirth.SetActive(false);
        if (onCompletedChoice != null)
        {
            onCompletedChoice();
            onCompletedChoice = null;
        }
    }
    public void PlaySound()
    {
        SoundManager.Instance.PlayEffectMusic(clickClip);
    }
    /// <summary>
    /// This closes the plain tip and runs its onCompleted callback once.
    /// </summary>
    public void OnClick()
    {
        tip.SetActive(false);
        if (onCompleted != null)
        {
            onCompleted();
            onCompleted = null;
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    void IResourceListener.OnLoaded(string assetName, object asset)
    {
    }
}
