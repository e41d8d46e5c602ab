/*
 * Tests for the account screens: phone and WeChat login, registration, password reset and change,
 * role switch, logout, the back key, and taking an account over from another device. Account seeds
 * a guardian, optionally with a family of children, under a lock on the server State. The tests
 * then drive the screens and read the result from the server records, ValueSet and PlayerPrefs.
 * FromOtherDevice posts a packed request with its own device header, so the server ties the
 * account to that device. The next request from the app is then answered as a takeover.
 */
using System;
using System.Net.Http;
using DotaMsgData;
using GameServer;
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Path prefixes of the login and register panels.
    /// </summary>
    const string L = "UI/Login/BackGround/Panel/", R = "UI/Register/BackGround/Panel/";

    // an account on the server, with a family holding the given children
    static User Account(App app, string phone, int children = 0, string device = null)
    {
        var s = app.Server.State;
        lock (s)
        {
            var u = new User { Id = s.NextId(), Phone = phone, Pass = "abc", Name = "爸爸", Role = State.GuardianRole, Head = "1", Device = device };
            s.Users.Add(u);
            if (children == 0) return u;
            var f = new Family { Id = s.NextId(), Name = "家", Members = { u.Id } };
            s.Families.Add(f);
            u.FamilyId = f.Id;
            u.IsAdmin = true;
            for (int i = 0; i < children; i++)
            {
                // Children are named 宝宝0, 宝宝1 and so on; later tests look them up by these names.
                var c = new User { Id = s.NextId(), Name = "宝宝" + i, Role = State.ChildRole, Head = "2", Sex = "男", FamilyId = f.Id };
                s.Users.Add(c);
                f.Members.Add(c.Id);
            }
            return u;
        }
    }

    // a request from another device (its own id in the header)
    static void FromOtherDevice(App app, uint cmd, object msg)
    {
        var http = new HttpRequestMessage(HttpMethod.Post, app.Server.BaseUrl)
        { Content = new ByteArrayContent(YouKe.Data.Serialization.Pack(cmd, YouKe.Data.Serialization.Serialize(msg))) };
        // The header value "other" is the device id; the takeover tests look for it in the
        // server's Kicks.
        http.Headers.Add(Server.DeviceHeader, "other");
        using var c = new HttpClient();
        // HttpClient.Send blocks, so the server has already recorded the other device when this
        // returns.
        Assert.True(c.Send(http).IsSuccessStatusCode);
    }

    [Fact]
    public void TheSavedLoginIsSentWhenTheStartScreenShowsAndRoutesToTheChildChooser()
    {
        using var app = new App();
        Account(app, "13800000001", 1);
        // The saved login is written before any screen asks for it; the start screen reads it only
        // when shown again.
        PlayerPrefs.SetString("prefeb_phoneNum", "13800000001");
        PlayerPrefs.SetString("prefeb_pass", "abc");
        // guest → home → change user shows the start screen again, which logs in with what is saved
        app.Click("UI/MainScene_begin/BeginBtn");
        Wait(app, "UI/ChooseUserGuest");
        app.Click("UI/ChooseUserGuest/Guest");
        Wait(app, "UI/LoginedMain");
        // A guest has no saved login object.
        Assert.Null(ValueSet.Temp_Login);
        app.Click("UI/LoginedMain/changuser");
        Wait(app, "UI/ChooseUser");
        // One child in the family routes to the single-child chooser, showing that child's name.
        Wait(app, () => Text(app, "UI/ChooseUser/Name") == "宝宝0");
        Assert.False(app.Shown("UI/MainScene_begin"));
    }

    [Fact]
    public void TheAgreementEnablesLoginRegisterAndWeChat()
    {
        Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", "wx-1");
        try
        {
            using var app = new App();
            ToMainScene(app);
            // The WeChat button is shown only because the environment variable names an id.
            Assert.True(app.Object("UI/MainScene/BackGround/wx").activeSelf);
            app.Click("UI/MainScene/BackGround/Agree/Label/checkBtn");
            // The first click on the checkbox unticks the agreement.
            Assert.False(ValueSet.CheckAgree);
            foreach (var b in new[] { "_Login", "_Regiter", "wx" })
                Assert.NotNull(UnityEngine.UI.UserInput.Click(app.Object("UI/MainScene/BackGround/" + b)));
            // The second click ticks it again, so registering now opens its screen.
            app.Click("UI/MainScene/BackGround/Agree/Label/checkBtn");
            app.Click("UI/MainScene/BackGround/_Regiter");
            Wait(app, "UI/Register");
        }
        finally { Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", null); }
    }

    [Fact]
    public void PhoneLoginAsksForBothFieldsShowsTheServersTextAndSavesTheLogin()
    {
        using var app = new App();
        Account(app, "13800000001");
        // Both fields empty are refused with a prompt for phone and password.
        LogIn(app, "", "");
        Wait(app, () => Says(app, "请填写电话和密码"));
        Ok(app);
        app.Type(L + "Phone", "13800000001");
        app.Type(L + "Pass", "bad");
        app.Click(L + "Next");
        // The server's reply text for a wrong password is shown as is.
        Wait(app, () => Says(app, "密码错误"));
        Ok(app);
        app.Type(L + "Pass", "abc");
        app.Click(L + "Next");
        Wait(app, "UI/FamilyInterface");
        Assert.False(app.Shown("UI/Login"));
        Assert.Equal("13800000001", PlayerPrefs.GetString("prefeb_phoneNum"));
        Assert.Equal("abc", PlayerPrefs.GetString("prefeb_pass"));
    }

    [Fact]
    public void WeChatSignsUpANewIdThenLogsItIn()
    {
        // Both the WeChat id and the display name come from the environment and are cleared in the
        // finally block.
        Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", "wx-1");
        Environment.SetEnvironmentVariable("SHARESDK_WECHAT_NAME", "微信用户");
        try
        {
            using var app = new App();
            ToMainScene(app);
            app.Click("UI/MainScene/BackGround/wx");
            Wait(app, "UI/RegisterWX");
            Assert.False(app.Shown("UI/MainScene"));
            app.Click("UI/RegisterWX/BackGround/Panel/Guardian");
            // Choosing the guardian role opens the head picker before the name can be typed.
            Wait(app, () => app.Object("UI/RegisterWX/mHead_Self").activeSelf);
            app.Click("UI/RegisterWX/mHead_Self/4");
            app.Click("UI/RegisterWX/mHead_Self/Sure");
            app.Type("UI/RegisterWX/BackGround/Panel/Name", "小红");
            app.Click("UI/RegisterWX/BackGround/Panel/Sure");
            Wait(app, () => Says(app, "注册成功"));
            var u = app.Server.State.ByWx("wx-1");
            Assert.Equal(("小红", "4"), (u.Name, u.Head));
            Ok(app);
            // the sign-up logs in with the WeChat id at once
            Wait(app, "UI/FamilyInterface");
            // (Login, shown beside, answers the same 803 and saves an empty login over the WeChat id)
            Assert.Equal(u.Id, ValueSet.Temp_Login.IdGet);
        }
        finally
        {
            Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", null);
            Environment.SetEnvironmentVariable("SHARESDK_WECHAT_NAME", null);
        }
    }

    [Fact]
    public void PhoneRegistrationRequestsACodeChecksTheFormAndLogsIn()
    {
        using var app = new App();
        ToMainScene(app);
        app.Click("UI/MainScene/BackGround/_Regiter");
        Wait(app, "UI/Register");
        // Only ten digits, so the number is refused.
        app.Type(R + "Phone", "1380000000");
        app.Click(R + "GetCode");
        Wait(app, () => Says(app, "请输入正确的电话号码"));
        Ok(app);
        app.Type(R + "Phone", "13800000002");
        app.Click(R + "GetCode");
        Wait(app, () => Says(app, "验证码已发送"));
        Ok(app);
        // A second request right after the first is refused with the one-minute limit.
        app.Click(R + "GetCode");
        Wait(app, () => Says(app, "1min内只能发送一次"));
        Ok(app);
        string code = app.Server.State.Codes[("13800000002", "register")];
        // Picks a code sure to differ from the real one: if the server issued 111111, 222222 is
        // typed, otherwise 111111.
        app.Type(R + "Code", code == "111111" ? "222222" : "111111");
        // Six Chinese characters exceed the five-character limit in the message. The test checks
        // the password match first, then the name length, then the code.
        app.Type(R + "Name", "小明小明小明");
        app.Type(R + "Pass", "abc");
        app.Type(R + "Again", "abd");
        app.Click(R + "Sure");
        Wait(app, () => Says(app, "两次输入的密码不一致"));
        Ok(app);
        app.Type(R + "Again", "abc");
        app.Click(R + "Sure");
        Wait(app, () => Says(app, "昵称超过长度限制\r\n(中文昵称字数限制5个，\r\n非中文字符限制10个)"));
        Ok(app);
        app.Type(R + "Name", "小明");
        app.Click(R + "Sure");
        Wait(app, () => Says(app, "验证码错误"));
        Ok(app);
        // The failed tries left no user with that phone on the server.
        Assert.Null(app.Server.State.ByPhone("13800000002"));
        // Choosing the child role first shows a tip that must be dismissed before the head picker
        // opens.
        app.Click(R + "Child");
        Assert.True(app.Object(Tip + "Rgister_User").activeSelf);
        app.Click(Tip + "Rgister_User/OK");
        Wait(app, () => app.Object("UI/Register/mHead_Self").activeSelf);
        app.Click("UI/Register/mHead_Self/3");
        app.Click("UI/Register/mHead_Self/Sure");
        // The real code is typed only now, so the account is made with head "3".
        app.Type(R + "Code", code);
        app.Click(R + "Sure");
        Wait(app, () => Says(app, "注册成功"));
        var u = app.Server.State.ByPhone("13800000002");
        Assert.Equal(("小明", "abc", "3"), (u.Name, u.Pass, u.Head));
        Ok(app);
        Wait(app, "UI/FamilyInterface");
        Assert.False(app.Shown("UI/Register"));
        Assert.Equal("13800000002", PlayerPrefs.GetString("prefeb_phoneNum"));
    }

    [Fact]
    public void AForgottenPasswordIsResetWithAnSmsCode()
    {
        using var app = new App();
        var u = Account(app, "13800000001");
        LogIn(app, "13800000001", "x");
        Wait(app, () => Says(app, "密码错误"));
        Ok(app);
        app.Click(L + "Forget/Forget");
        Wait(app, "UI/LoginFoget");
        app.Type("UI/LoginFoget/BackGround/Panel/Phone", "13900000000");
        app.Click("UI/LoginFoget/BackGround/Panel/Next");
        // A phone with no account is refused before any code is sent.
        Wait(app, () => Says(app, "该手机号未注册"));
        Ok(app);
        ValueSet.sendCodeTime = -1;
        app.Type("UI/LoginFoget/BackGround/Panel/Phone", "13800000001");
        app.Click("UI/LoginFoget/BackGround/Panel/Next");
        Wait(app, () => Says(app, "验证码已发送"));
        Ok(app);
        Wait(app, "UI/LoginSurePass");
        const string P = "UI/LoginSurePass/BackGround/Panel/";
        // The reset code is stored under "reset", apart from registration codes.
        app.Type(P + "Code", app.Server.State.Codes[("13800000001", "reset")]);
        app.Type(P + "Pass", "new");
        app.Type(P + "PassAgain", "new");
        app.Click(P + "Next");
        Wait(app, () => Says(app, "密码修改成功"));
        Ok(app);
        // After the reset the app returns to the login screen, not into the account.
        Wait(app, "UI/Login");
        Assert.Equal("new", u.Pass);
    }

    [Fact]
    public void AnAccountTakenOverElsewhereIsSignedOutAndCanBeTakenBack()
    {
        using var app = new App();
        var u = Account(app, "13800000001", 1);
        LogIn(app, "13800000001", "abc");
        Wait(app, "UI/ChooseUser");
        // Logging in stores this device's id on the user.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, u.Device);
        // another device takes the account over: this device's next request is answered with 837
        FromOtherDevice(app, 608, new Req_CharactorSetSure { userid = u.Id });
        app.Click("UI/ChooseUser/Boy");
        // The app drops back to the main scene and tells the user why.
        Wait(app, () => app.Shown("UI/MainScene") && Says(app, "您的账号已在其他设备登录"));
        Assert.False(app.Shown("UI/ChooseUser"));
        Ok(app);
        // logging in again answers -2 with the question; confirming sends 608 and takes it back
        SignIn(app, "13800000001", "abc");
        Wait(app, () => app.Object(Tip + "Choice_SetBtn").activeSelf);
        Assert.Equal("该账号已在其他设备登录，是否继续登录？", Text(app, Tip + "Choice_SetBtn/txtContentChoiceBtnSet"));
        app.Click(Tip + "Choice_SetBtn/OK");
        Wait(app, "UI/LoginedMain");
        // Confirming took the account back: the user is tied to this device again and the other
        // device is recorded in Kicks.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, u.Device);
        Assert.True(app.Server.State.Kicks.ContainsKey("other"));
    }

    // a choice held on another device is asked again and taken over for the one chosen, only by the screen shown
    [Fact]
    public void AChoiceHeldOnAnotherDeviceIsTakenOverForTheOneChosen()
    {
        using var app = new App();
        var one = Account(app, "13800000001", 1);
        var two = Account(app, "13800000002", 2);
        // Logs in from the login screen that is already open and waits for the chooser screen
        // named.
        void Next(string phone, string screen)
        {
            app.Type(L + "Phone", phone);
            app.Type(L + "Pass", "abc");
            app.Click(L + "Next");
            Wait(app, screen);
        }
        LogIn(app, "13800000001", "abc");
        Wait(app, "UI/ChooseUser");
        app.Click("UI/ChooseUser/BackBtn");
        Wait(app, "UI/Login");
        // Two children route to the two-child chooser; going back and forth checks that each login
        // opens its own chooser.
        Next("13800000002", "UI/ChooseUserTwoChild");
        app.Click("UI/ChooseUserTwoChild/BackBtn");
        Wait(app, "UI/Login");
        Next("13800000001", "UI/ChooseUser");
        // The device is switched under the State lock only after the chooser is up, so choosing
        // the guardian meets an account held elsewhere.
        lock (app.Server.State) one.Device = "other";
        app.Click("UI/ChooseUser/Guider");
        // The guardian entry first asks for the slider, then for confirming the takeover.
        Slide(app);
        Confirm(app);
        Wait(app, "UI/LoginedMain");
        // The id chosen becomes the current user id.
        Assert.Equal(one.Id, ValueSet.TempUserId);
        app.Click("UI/LoginedMain/setting");
        Wait(app, "UI/GurdiarSetting");
        app.Click("UI/GurdiarSetting/quitLogin");
        Wait(app, "UI/ChooseUserGuest");
        app.Click("UI/ChooseUserGuest/login");
        Wait(app, "UI/MainScene");
        // The second child of the two-child family, shown as child1.
        var second = app.Server.State.Users.Find(u => u.Name == "宝宝1" && u.FamilyId == two.FamilyId);
        // Only this child is marked as held elsewhere, so only choosing it asks to take over.
        lock (app.Server.State) second.Device = "other";
        SignIn(app, "13800000002", "abc");
        Wait(app, "UI/ChooseUserTwoChild");
        app.Click("UI/ChooseUserTwoChild/child1");
        Confirm(app);
        Wait(app, "UI/LoginedMain");
        Assert.Equal(second.Id, ValueSet.TempUserId);
    }

    // the guardian entry of a saved login without a family takes the guardian over from another device
    [Fact]
    public void TheGuardianEntryTakesTheGuardianOverFromAnotherDevice()
    {
        using var app = new App();
        var u = Account(app, "13800000001");
        ToMainScene(app);
        // Back from the main scene leads to the guest chooser.
        UnityEngine.UI.UserInput.Back();
        Wait(app, "UI/ChooseUserGuest");
        app.Click("UI/ChooseUserGuest/Guest");
        Wait(app, "UI/LoginedMain");
        // The saved login is written only after the guest is in, so changing user is what reads
        // it.
        PlayerPrefs.SetString("prefeb_phoneNum", "13800000001");
        PlayerPrefs.SetString("prefeb_pass", "abc");
        app.Click("UI/LoginedMain/changuser");
        // Waits until the guest chooser shows the saved guardian's name on its login entry.
        Wait(app, () => app.Shown("UI/ChooseUserGuest") && Text(app, "UI/ChooseUserGuest/login/GuiardName") == "爸爸");
        lock (app.Server.State) u.Device = "other";
        app.Click("UI/ChooseUserGuest/login");
        Slide(app);
        Confirm(app);
        Wait(app, "UI/LoginedMain");
        Assert.Equal(u.Id, ValueSet.TempUserId);
    }

    [Fact]
    public void TheGuardianPassesTheSliderAndFromSettingsLogsOut()
    {
        using var app = new App();
        var u = Account(app, "13800000001", 2);
        LogIn(app, "13800000001", "abc");
        Wait(app, "UI/ChooseUserTwoChild");
        // The second child's name is shown on the child1 entry.
        Assert.Equal("宝宝1", Text(app, "UI/ChooseUserTwoChild/child1/Name1"));
        app.Click("UI/ChooseUserTwoChild/Guider");
        Slide(app);
        Wait(app, "UI/LoginedMain");
        Assert.Equal(u.Id, ValueSet.TempUserId);
        app.Click("UI/LoginedMain/setting");
        Wait(app, "UI/GurdiarSetting");
        app.Click("UI/GurdiarSetting/quitLogin");
        Wait(app, "UI/ChooseUserGuest");
        // The guardian's logout drops the saved login and empties the saved phone, unlike the
        // child's logout, which keeps it.
        Assert.Null(ValueSet.Temp_Login);
        Assert.Equal("", PlayerPrefs.GetString("prefeb_phoneNum"));
    }

    [Fact]
    public void TheBackKeyOnTheStartScreenAsksThenEndsTheApp()
    {
        using var app = new App();
        bool quit = false;
        // OnQuit is static, so the old handler is saved and restored in finally for the tests that
        // follow.
        var was = FrameDriver.OnQuit;
        FrameDriver.OnQuit = () => quit = true;
        try
        {
            Wait(app, "UI/MainScene_begin");
            UnityEngine.UI.UserInput.Back();
            Wait(app, () => app.Object(Tip + "Quit_Choice").activeSelf);
            app.Click(Tip + "Quit_Choice/OK");
            // Confirming the quit dialog calls OnQuit.
            Assert.True(quit);
        }
        finally { FrameDriver.OnQuit = was; }
    }

    /// <summary>
    /// Seeds a guardian with one child, logs in and opens the guardian's settings screen, returning
    /// the user so the test can check it.
    /// </summary>
    static User ToSettings(App app)
    {
        var u = Account(app, "13800000001", 1);
        LogIn(app, "13800000001", "abc");
        ToSetting(app, true);
        return u;
    }

    [Fact]
    public void SettingsSwitchTheRole()
    {
        using var app = new App();
        var u = ToSettings(app);
        app.Click("UI/GurdiarSetting/changrole");
        Wait(app, () => app.Object(Tip + "changRole").activeSelf);
        app.Click(Tip + "changRole/ChildTxt");
        app.Click(Tip + "changRole/OK");
        Wait(app, () => Says(app, "切换成功"));
        // The switch changes the user's role on the server.
        Assert.True(u.IsChild);
        Ok(app);
        Wait(app, "UI/MainScene");
    }

    [Fact]
    public void SettingsChangeThePassword()
    {
        using var app = new App();
        var u = ToSettings(app);
        app.Click("UI/GurdiarSetting/changepass");
        Wait(app, "UI/ChangPass");
        app.Type("UI/ChangPass/passOld", "bad");
        app.Type("UI/ChangPass/passNew", "new");
        app.Type("UI/ChangPass/passAgain", "new");
        app.Click("UI/ChangPass/Sure");
        // The old password is checked first; the new one is not stored while it is wrong.
        Wait(app, () => Says(app, "原密码错误"));
        Ok(app);
        app.Type("UI/ChangPass/passOld", "abc");
        app.Click("UI/ChangPass/Sure");
        Wait(app, () => Says(app, "密码修改成功"));
        Ok(app);
        Wait(app, "UI/MainScene");
        Assert.Equal("new", u.Pass);
    }

    [Fact]
    public void TheBackKeyGoesBackOneScreen()
    {
        using var app = new App();
        ToMainScene(app);
        app.Click("UI/MainScene/BackGround/_Login");
        Wait(app, "UI/Login");
        UnityEngine.UI.UserInput.Back();
        // Half a second lets the screen change finish. Screens.Show() is the message printed if
        // the assertion fails.
        app.Step(0.5f);
        Assert.True(app.Shown("UI/MainScene"), Screens.Show());
        // Back goes one screen back, to the main scene, not further to the guest chooser.
        Assert.False(app.Shown("UI/ChooseUserGuest"));
    }
}
