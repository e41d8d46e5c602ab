/*
 * Lets the user enter a four-digit code twice and submits it with the phone number held in
 * ValueSet.PhoneNumRegiter. Init wires the buttons and subscribes to command 829. The Next handler
 * validates both fields and sends a Register_InfoReq as command 629. The 829 reply shows the
 * server's detail text and calls ValueSet.Relogin(true) when ret is 1, and OnDestroy removes the
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class LoginSurePassLock : UIBase, INotifier
{
    [SerializeField]
    private InputField mPass;
    [SerializeField]
    private InputField mPassAgain;
    [SerializeField]
    private Button mNext;
    [SerializeField]
    private Button mBack;

    public override void Init()
    {
        // Pass, PassAgain and Next are looked up under BackGround/Panel, but Back sits directly
        // under this panel's transform, so moving any of them in the hierarchy breaks these
        // lookups.
        Transform mTr = transform.Find("BackGround").Find("Panel");
        mPass =  Methods.GetInputField(mTr, "Pass");
        mPassAgain  = Methods.GetInputField(mTr, "PassAgain");
        mNext = Methods.GetButton(mTr, "Next");
        mBack = Methods.GetButton(transform, "Back");

        mBack.onClick.AddListener(Back);
        mNext.onClick.AddListener(mNext_Click);

        GameServerMgr.GetInstance().RegisterNotifier(829u, this);
    }

    private void mNext_Click()
    {
        // The checks run in order: empty, mismatch, then length. Each shows its own tip and stops,
        // so nothing is sent until all three pass; for example "123" typed twice fails only at the
        // length check.
        if (string.IsNullOrEmpty(mPass.text)||string.IsNullOrEmpty(mPassAgain.text))
        {
            Singleton<MessageTip>.Instance.Show("请填写完整");
            return;
        }

        if (!string.Equals(mPass.text, mPassAgain.text))
        {
            Singleton<MessageTip>.Instance.Show("两次输入的密码不一致");
            return;
        }

        if (mPass.text.Length!=4 || mPassAgain.text.Length != 4)
        {
            Singleton<MessageTip>.Instance.Show("请输入四位安全锁");
            return;
        }

        byte[] mWriteStream = YouKe.Data.Serialization.Serialize(new DotaMsgData.Register_InfoReq() 
        {
            PhoneGet= ValueSet.PhoneNumRegiter,
            Pass = mPass.text,
        });
        GameServerMgr.GetInstance().StartCorSend(mWriteStream, 629u);
    }

    public override void OnDestroy()
    {
        // Skips unsubscribing when the server manager is already gone during teardown.
        if (GameServerMgr.GetInstance() == null)
        {
            return;
        }
        GameServerMgr.GetInstance().UnregisterNotifier(829u, this);
    }

    public override void ClearInput()
    {
        base.ClearInput();
        mPass.text = "";
        mPassAgain.text = "";
    }

    public override string UIName()
    {
        return UIDefinit.UILoginSurePassLock;
    }

    void INotifier.OnReceiveData(uint cmdId, object param1, object param2)
    {
        // Replies that arrive while this panel is hidden are dropped.
        if (!isShow())
        {
            return;
        }

        switch (cmdId)
        {
            case 829u:
                {
                    Res_ResetPassInfo(param1 as DotaMsgData.DefaultMsg);
                }
                break;
        }

    }

    private void Res_ResetPassInfo(DotaMsgData.DefaultMsg get)
    {
        Singleton<MessageTip>.Instance.Show(get.detail, () => {
            if (get.ret==1)
            {
                ValueSet.Relogin(true);
            }
        });
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Per-frame hook from UIBase, called here with no back action.
        UpdateSet();
    }
}
