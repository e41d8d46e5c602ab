/*
 * Tests for WeChat and phone binding from the guardian and child settings screens, and for logging
 * in with a known WeChat id. Each test seeds a lone account straight into the app server's State,
 * then drives the screens by clicks and typing and checks both the server record and the client's
 * saved login. The WeChat id the sign-in reports is taken from a process-wide environment
 * variable. Every test sets it before the App is built and clears it in a finally block, so later
 * tests start without it.
 */
using System;
using cn.sharesdk.unity3d;
using GameServer;
using UnityEngine;
using Xunit;

public class AccountMoreTests
{
    // a login account (phone or WeChat) of the given role, alone in its family
    static User Account(App app, string phone, string wx, string role)
    {
        // The State is locked while the family and users are added, so no other code that locks
        // the same object sees them half made.
        var s = app.Server.State;
        lock (s)
        {
            var f = new Family { Id = s.NextId(), Name = "家" };
            // A WeChat-only account (phone null) also gets no password. IsAdmin makes the user the
            // family's admin.
            var u = new User { Id = s.NextId(), Phone = phone, Pass = phone == null ? null : "abc", WxId = wx, Name = "宝宝", Role = role, Head = "2", Sex = "男", FamilyId = f.Id, IsAdmin = true };
            f.Members.Add(u.Id);
            s.Families.Add(f);
            s.Users.Add(u);
            // A guardian gets one child in the same family, so the family has a member the
            // guardian can act for.
            if (role == State.GuardianRole)
            {
                var c = new User { Id = s.NextId(), Name = "宝宝", Role = State.ChildRole, Head = "2", Sex = "男", FamilyId = f.Id };
                s.Users.Add(c);
                f.Members.Add(c.Id);
            }
            return u;
        }
    }

    /// <summary>
    /// Passing null removes the variable, which is how the finally blocks undo it.
    /// </summary>
    static void WeChat(string id) => Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", id);

    // the plug-in reports a sign-in without its data: the screen listening sends nothing
    static void AuthorizedWithoutData() =>
        Singleton<ResourcesManager>.Instance.GetComponent<ShareSDK>().authHandler(0, ResponseState.Success, PlatformType.WeChat, null);

    static string PhoneLogIn(App app, bool guardian)
    {
        // "abc" matches the password Account gives every phone account, so the login succeeds.
        LogIn(app, "13800000001", "abc");
        // Returns the settings path prefix from ToSetting; callers append button names to it.
        return ToSetting(app, guardian);
    }

    // a phone login offers WeChat in both settings screens; the guardian's redraws as bound
    [Fact]
    public void APhoneLoginBindsWeChatInSettings()
    {
        WeChat("wx-1");
        try
        {
            using var app = new App();
            var u = Account(app, "13800000001", null, State.GuardianRole);
            string set = PhoneLogIn(app, true);
            // The phone button is hidden because this account already has a phone.
            Assert.False(app.Object(set + "phoneBtn").activeSelf);
            AuthorizedWithoutData();
            app.Click(set + "wxBtn");
            Wait(app, () => Says(app, "绑定成功"));
            Assert.Equal("wx-1", u.WxId);
            Ok(app);
            // The id must reach the client's saved login as well as the server's user record.
            Assert.Equal("wx-1", ValueSet.Temp_Login.wxId);
            Assert.True(app.Object(set + "wxBtn/AlreadyBind").activeSelf);
        }
        finally { WeChat(null); }
    }

    /// <summary>
    /// A WeChat-only guardian signs in from the main screen, then binds a phone through the
    /// register-bind screen.
    /// </summary>
    [Fact]
    public void AKnownWeChatIdLogsInAndBindsAPhone()
    {
        WeChat("wx-1");
        try
        {
            using var app = new App();
            var u = Account(app, null, "wx-1", State.GuardianRole);
            ToMainScene(app);
            AuthorizedWithoutData();
            app.Click("UI/MainScene/BackGround/wx");
            string set = ToSetting(app, true);
            // The WeChat login is saved in PlayerPrefs under prefeb_wxid. The WeChat button is
            // hidden because that account is bound already.
            Assert.Equal("wx-1", PlayerPrefs.GetString("prefeb_wxid"));
            Assert.False(app.Object(set + "wxBtn").activeSelf);
            app.Click(set + "phoneBtn");
            Wait(app, "UI/RegisterBindPhone");
            const string B = "UI/RegisterBindPhone/";
            app.Type(B + "mPhone", "13800000009");
            app.Click(B + "mGetCode");
            Wait(app, () => Says(app, "验证码已发送"));
            Ok(app);
            // The SMS code is read straight from the server's state, keyed by phone and purpose.
            app.Type(B + "mCode", app.Server.State.Codes[("13800000009", "register")]);
            app.Type(B + "mPass", "abc");
            // A mismatched repeat is typed first to check the error; nothing is bound until the
            // second, matching try.
            app.Type(B + "mAgain", "abd");
            app.Click(B + "mSure");
            Wait(app, () => Says(app, "两次输入的密码不一致"));
            Ok(app);
            app.Type(B + "mAgain", "abc");
            app.Click(B + "mSure");
            Wait(app, () => app.Object(Tip + "bindOK").activeSelf);
            Assert.Equal(("13800000009", "abc"), (u.Phone, u.Pass));
        }
        finally { WeChat(null); }
    }

    // the child's settings offer WeChat to a phone account, and log out keeping the saved login
    [Fact]
    public void ChildSettingsBindWeChatAndLogOut()
    {
        WeChat("wx-2");
        try
        {
            using var app = new App();
            var u = Account(app, "13800000001", null, State.ChildRole);
            string set = PhoneLogIn(app, false);
            Assert.False(app.Object(set + "phoneBtn").activeSelf);
            AuthorizedWithoutData();
            // The child settings screen names this button "WxBtn", with a capital W, unlike
            // "wxBtn" on the guardian's screen.
            app.Click(set + "WxBtn");
            Wait(app, () => Says(app, "绑定成功"));
            Assert.Equal("wx-2", u.WxId);
            Ok(app);
            app.Click(set + "quitLogin");
            Wait(app, "UI/MainScene");
            Assert.False(app.Shown("UI/ChildSetting"));
            // Logging out from the child's settings keeps the saved phone, so the next start can
            // log in again.
            Assert.Equal("13800000001", PlayerPrefs.GetString("prefeb_phoneNum"));
        }
        finally { WeChat(null); }
    }
}
