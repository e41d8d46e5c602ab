/*
 * Drives the family screens end to end. Each test first puts accounts and families straight into
 * App.Server.State, then logs in through the UI. It taps and types along panel paths and asserts
 * on both screen texts and the server's State. Panels fade in and the server answers over later
 * frames, so every step waits: Tap and Put retry until UserInput takes the input, Ok waits for a
 * dialog's text, and Center waits for the family info to arrive. LogIn must start from the begin
 * panel, Home then passes any chooser screen, and Leave and Center need the home character's
 * animation to be running.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FamilyTests
{
    const string Info = "UI/InfoFamilyGurdiar/";

    // setup only: an account (and its family) in the server's state; the jobs go through the screens
    static User Account(App app, string phone, string name, bool child = false)
    {
        var s = app.Server.State;
        // Every seeded account shares the same password and avatar "1". Children seeded by Family
        // get a null phone because they never log in themselves.
        var u = new User { Id = s.NextId(), Phone = phone, Pass = "123456", Name = name, Head = "1", Role = child ? State.ChildRole : State.GuardianRole };
        s.Users.Add(u);
        return u;
    }

    static Family Family(App app, User admin, params string[] children)
    {
        var s = app.Server.State;
        // The seeded name and badge "1" are the values the non-admin test expects to stay
        // unchanged.
        var f = new Family { Id = s.NextId(), Name = "快乐家", Badge = "1", JoinPass = s.NewJoinPass() };
        s.Families.Add(f);
        // The admin joins first, so Members[0] is the admin and the children follow in the order
        // given.
        Join(f, admin);
        admin.IsAdmin = true;
        // Seeded children share this birth date; the profile screen shows it as "2016年3月12日".
        foreach (var n in children) Join(f, Account(app, null, n, true)).Birth = "2016-3-12";
        return f;
    }

    static User Join(Family f, User u)
    {
        // Joining updates both sides, the family's member list and the user's FamilyId, because
        // the tests assert on both after UI actions.
        f.Members.Add(u.Id);
        u.FamilyId = f.Id;
        return u;
    }

    static void LogIn(App app, User u)
    {
        // Login goes from the begin button, through the guest chooser and the main screen's login
        // button, to the phone and password form.
        Tap(app, "UI/MainScene_begin/BeginBtn");
        Assert.True(app.Until(() => app.Shown("UI/ChooseUserGuest")));
        Tap(app, "UI/ChooseUserGuest/login");
        Assert.True(app.Until(() => app.Shown("UI/MainScene")));
        Tap(app, "UI/MainScene/BackGround/_Login");
        Put(app, "UI/Login/BackGround/Panel/Phone", u.Phone);
        Put(app, "UI/Login/BackGround/Panel/Pass", u.Pass);
        Tap(app, "UI/Login/BackGround/Panel/Next");
        // Waits only for the login form to close; the screen that follows depends on the account's
        // family and children.
        Assert.True(app.Until(() => !app.Shown("UI/Login")));
    }

    // logs in and enters as the guardian (through the slider when the family has children)
    static void Home(App app, User u)
    {
        LogIn(app, u);
        // The screens are: FamilyInterface for an account without a family, LoginedMain, and two
        // chooser variants that appear when the family has children.
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain") || app.Shown("UI/FamilyInterface") || app.Shown("UI/ChooseUser") || app.Shown("UI/ChooseUserTwoChild")));
        if (app.Shown("UI/ChooseUser") || app.Shown("UI/ChooseUserTwoChild")) Guardian(app);
    }

    static void Guardian(App app)
    {
        // Takes the guardian button on whichever chooser is open.
        Tap(app, (app.Shown("UI/ChooseUser") ? "UI/ChooseUser" : "UI/ChooseUserTwoChild") + "/Guider");
        // The slider is confirmed by typing the value "1" into it.
        Put(app, Tip + "Slider/mslide", "1");
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain")));
    }

    // the home screen switches by its character's exit animation, once the entry one has started
    static void Leave(App app, string button)
    {
        // A missing character makes the ?. chain null, and null > 0 is false, so Until keeps
        // waiting. A tap before the animation has started is not waited for.
        Assert.True(app.Until(() => Screens.Find("UI/LoginedMain/renwu(Clone)")?.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 0));
        Tap(app, "UI/LoginedMain/" + button);
    }

    static void Center(App app)
    {
        Leave(app, "familycenter");
        // The panel counts as ready only when it is shown, the family ID text is filled and
        // ValueSet.getFamilyInfo has arrived.
        Assert.True(app.Until(() => app.Shown("UI/InfoFamilyGurdiar") && Text(app, Info + "FamilyID") != "" && ValueSet.getFamilyInfo != null));
        // One extra second lets the member list and ranking settle, since the wait above does not
        // cover them.
        app.Step(1);
    }

    // a screen takes input once its fade-in is over: wait for the click/typing to be taken
    static void Tap(App app, string path) => Assert.True(app.Until(() => Screens.Find(path) is GameObject g && UserInput.Click(g) == null), path);

    /// <summary>
    /// Like Tap: a non-null result from UserInput.Type means the field did not take the text yet,
    /// so Until tries again.
    /// </summary>
    static void Put(App app, string path, string text) => Assert.True(app.Until(() => Screens.Find(path) is GameObject g && UserInput.Type(g, text) == null), path);

    /// <summary>
    /// Comparing with true turns a missing object into false instead of a null.
    /// </summary>
    static bool Active(App app, string path) => Screens.Find(path)?.activeInHierarchy == true;

    // waits for the dialog's text and confirms it
    static void Ok(App app, string text)
    {
        // On failure, the message shows the expected text next to the one actually on the dialog.
        Assert.True(app.Until(() => Active(app, Tip + "tip/OK") && Text(app, Tip + "tip/txtContent") == text), text + " / " + Text(app, Tip + "tip/txtContent"));
        Tap(app, Tip + "tip/OK");
    }

    [Fact]
    public void HeadGuardianCreatesAFamilyWithBadgeAndChildAvatar()
    {
        using var app = new App();
        var u = Account(app, "13800000001", "爸爸");
        LogIn(app, u);
        // An account without a family lands on the family setup screen after login.
        Assert.True(app.Until(() => app.Shown("UI/FamilyInterface")));
        Tap(app, "UI/FamilyInterface/create");
        const string P = "UI/Famliy_gurdiar/BackGround/Panel/";
        Tap(app, P + "ZhuHui");
        // confirmed without a pick: the badge stays the first one, and the picker opens again
        Tap(app, "UI/Famliy_HuiZhang/BackGround/Panel/Sure");
        Assert.Equal("家族徽标B01", app.Object(P + "ZhuHui").GetComponent<Image>().sprite?.name);
        Tap(app, P + "ZhuHui");
        // Badge 3 shows the sprite ending in B03 and is stored as "3"; badge 7 later maps to B07
        // the same way.
        Tap(app, "UI/Famliy_HuiZhang/BackGround/Panel/3");
        Tap(app, "UI/Famliy_HuiZhang/BackGround/Panel/Sure");
        Tap(app, P + "ChildHead");
        // Avatar tile 5 is stored as the child's Head "5".
        Tap(app, "UI/Head_Child/BackGround/Panel/Panel/Panel/5");
        Tap(app, "UI/Head_Child/BackGround/mSure");
        Assert.True(app.Shown("UI/Famliy_gurdiar"));
        Assert.Equal("家族徽标B03", app.Object(P + "ZhuHui").GetComponent<Image>().sprite.name);
        Tap(app, P + "Sex/Girl");
        // Year 2018, month 5 and day 9 are stored as "2018-5-9", with no zero padding.
        Put(app, P + "Year/Input", "2018");
        Put(app, P + "Month/Input", "5");
        Put(app, P + "Day/Input", "9");
        Put(app, P + "ChildName/Input", "小花");
        Put(app, P + "FamilyName/Input", "快乐家");
        Tap(app, P + "Sure");
        Ok(app, "创建家族成功");
        Assert.True(app.Until(() => app.Shown("UI/ChooseUser")));
        // After creating the family, the chooser opens showing the new child's name.
        Assert.True(app.Until(() => Text(app, "UI/ChooseUser/Name") == "小花"));
        var f = app.Server.State.Families.Single();
        Assert.Equal(("快乐家", "3"), (f.Name, f.Badge));
        var c = app.Server.State.Children(f).Single();
        Assert.Equal(("小花", "5", "女", "2018-5-9"), (c.Name, c.Head, c.Sex, c.Birth));
        Assert.True(u.IsAdmin);
    }

    [Fact]
    public void AChildAccountCreatesAFamily()
    {
        using var app = new App();
        var u = Account(app, "13800000002", "豆豆", child: true);
        LogIn(app, u);
        Assert.True(app.Until(() => app.Shown("UI/FamilyInterface")));
        Tap(app, "UI/FamilyInterface/create");
        // A child account uses its own creation panel, where the badge is picked first.
        Tap(app, "UI/CreateFamilyChild/mZhuHui");
        Tap(app, "UI/Famliy_HuiZhang/BackGround/Panel/6");
        Tap(app, "UI/Famliy_HuiZhang/BackGround/Panel/Sure");
        Assert.True(app.Until(() => app.Shown("UI/CreateFamilyChild")));
        Put(app, "UI/CreateFamilyChild/familyname", "豆家");
        Put(app, "UI/CreateFamilyChild/year", "2015");
        Put(app, "UI/CreateFamilyChild/month", "1");
        Put(app, "UI/CreateFamilyChild/day", "2");
        Tap(app, "UI/CreateFamilyChild/Boy");
        Tap(app, "UI/CreateFamilyChild/mSure");
        Ok(app, "创建家族成功");
        Assert.True(app.Until(() => app.Shown("UI/ChooseUser")));
        var f = app.Server.State.Families.Single();
        // The birth date entered here is written to the child account itself, not to a separate
        // child record.
        Assert.Equal(("豆家", "6", "2015-1-2"), (f.Name, f.Badge, u.Birth));
        Assert.Equal(f.Id, u.FamilyId);
    }

    [Fact]
    public void AnAccountWithoutANameSkipsTheFamilySetup()
    {
        using var app = new App();
        var u = Account(app, "13800000003", "");
        LogIn(app, u);
        Assert.True(app.Until(() => app.Shown("UI/FamilyInterface")));
        // This account's setup screen has no back button, only the skip row.
        Assert.False(Active(app, "UI/FamilyInterface/mback"));
        Tap(app, "UI/FamilyInterface/SkipRow/skip");
        // Skipping still completes the login as this account, but no family is created.
        Assert.True(app.Until(() => !app.Shown("UI/FamilyInterface") && ValueSet.Temp_Login.IdGet == u.Id));
        app.Step(1);
        Assert.Null(u.FamilyId);
    }

    [Fact]
    public void AGuardianJoinsWithTheJoinPassword()
    {
        using var app = new App();
        var f = Family(app, Account(app, "13800000001", "爸爸"));
        var u = Account(app, "13800000004", "妈妈");
        Home(app, u);
        Tap(app, "UI/FamilyInterface/jion");
        Put(app, "UI/JionFamily/passJion", f.JoinPass);
        Tap(app, "UI/JionFamily/accept");
        Ok(app, "加入家族成功");
        // Besides the home screen, the client's login data must now report that the account has a
        // family.
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain") && ValueSet.Temp_Login.HaveFamily));
        Assert.Equal(f.Id, u.FamilyId);
        Assert.Contains(u.Id, f.Members);
    }

    [Fact]
    public void AGuardianSeesTheFamilyRankingMembersAndCard()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        var f = Family(app, papa, "小花");
        // The second guardian has one energy record, so she ranks first with "1" and the admin
        // second with "0".
        Join(f, Account(app, "13800000004", "妈妈")).EnergyDone.Add((1, 1));
        Home(app, papa);
        Center(app);
        Assert.Equal("快乐家", Text(app, Info + "FamilyName"));
        Assert.Equal(f.Id, Text(app, Info + "FamilyID"));
        Assert.Equal(new[] { "妈妈", "1", "爸爸", "0" }, new[] { "Rank1/name", "Rank1/value", "Rank2/name", "Rank2/value" }.Select(p => Text(app, Info + "Ranking/" + p)));
        // Two guardians fill two rank rows; the child takes none, so a third row stays hidden.
        Assert.False(Active(app, Info + "Ranking/Rank3"));
        var child = app.Server.State.Children(f).Single();
        Assert.Equal("小花", Text(app, Info + "Members/" + child.Id + "/Name"));
        // The admin sees both member buttons, add and remove.
        Assert.True(Active(app, Info + "plus") && Active(app, Info + "reduce"));
        // Members are the admin, the child and then the second guardian, so index 2 opens her
        // card.
        Tap(app, Info + "Members/panel/" + f.Members[2]);
        Assert.Equal(("妈妈", "1"), (Text(app, Info + "mHeadShowGuAndSelf/name"), Text(app, Info + "mHeadShowGuAndSelf/yhz")));
        Tap(app, Info + "mHeadShowGuAndSelf/close");
        Assert.False(Active(app, Info + "mHeadShowGuAndSelf"));
    }

    [Fact]
    public void AChildSeesTheGuardiansScreenWithoutMemberButtons()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        Family(app, papa, "小花");
        LogIn(app, papa);
        Assert.True(app.Until(() => app.Shown("UI/ChooseUser")));
        // Entering as the child opens the guardian's family screen, not a separate child screen.
        Tap(app, "UI/ChooseUser/Girl");
        Center(app);
        Assert.Equal("快乐家", Text(app, Info + "FamilyName"));
        // A child gets no add or remove member buttons.
        Assert.False(Active(app, Info + "plus") || Active(app, Info + "reduce"));
        Assert.False(app.Shown("UI/InfoFamilyChild"));
    }

    [Fact]
    public void TheAdminRenamesTheFamilyAndChangesItsBadge()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        var f = Family(app, papa);
        Home(app, papa);
        Center(app);
        Tap(app, Info + "chageFamilyName");
        Put(app, "UI/ChangeFamilyName/familyName", "开心家");
        Tap(app, "UI/ChangeFamilyName/sure");
        Ok(app, "改名成功");
        Assert.True(app.Until(() => app.Shown("UI/InfoFamilyGurdiar") && Text(app, Info + "FamilyName") == "开心家"));
        // The rename dialog is waited out before the badge picker is opened.
        app.Step(1);
        Tap(app, Info + "FamilyHead");
        Tap(app, "UI/Head_SelfFamilyInfo/Heads/7");
        Tap(app, "UI/Head_SelfFamilyInfo/Sure");
        Ok(app, "徽章修改成功");
        Assert.True(app.Until(() => app.Object(Info + "FamilyHead").GetComponent<Image>().sprite?.name == "家族徽标B07"));
        Assert.Equal(("开心家", "7"), (f.Name, f.Badge));
    }

    [Fact]
    public void AGuardianInvitesByIdAndSharesTheJoinPasswordOverWeChat()
    {
        // The share setting is read from the environment and cleared in finally, so no other test
        // inherits it.
        Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", "wx-papa");
        try
        {
            using var app = new App();
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            FrameDriver.Log = log.Enqueue;
            var papa = Account(app, "13800000001", "爸爸");
            var f = Family(app, papa);
            var mama = Account(app, "13800000004", "妈妈");
            Home(app, papa);
            Center(app);
            Tap(app, Info + "plus");
            Tap(app, "UI/AddFamilyChose/invite");
            // The invitee is looked up by account ID.
            Put(app, "UI/InviteFamilymem/IDget", mama.Id);
            Tap(app, "UI/InviteFamilymem/findBtn");
            Assert.True(app.Until(() => Active(app, "UI/InviteFamilymem/mShowInviteChoice")));
            // The invite preview already shows the family's join password.
            Assert.Equal("家族邀请密码：" + f.JoinPass, Text(app, "UI/InviteFamilymem/mShowInviteChoice/txt2"));
            Tap(app, "UI/InviteFamilymem/mShowInviteChoice/Ok");
            Ok(app, "邀请已发送");
            // The sent invitation lands in the invitee's server inbox with the password inside.
            Assert.Contains(f.JoinPass, mama.Inbox.Single().message);
            Tap(app, "UI/InviteFamilymem/WxRow/wxShare");
            // The doubled backslashes make the expected text a literal backslash-r backslash-n, so
            // the share line carries an escaped line break.
            Assert.True(app.Until(() => log.Any(l => l.StartsWith("ShareSDK share to WeChat") && l.Contains("爸爸邀请您加入家族" + f.Id + "\\r\\n加入密码：" + f.JoinPass))));
        }
        finally { Environment.SetEnvironmentVariable("SHARESDK_WECHAT_ID", null); }
    }

    [Fact]
    public void AGuardianAddsAChildButNotAThird()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        var f = Family(app, papa, "小花");
        Home(app, papa);
        Center(app);
        Tap(app, Info + "plus");
        Tap(app, "UI/AddFamilyChose/create");
        // a sex picked before leaving is cleared with the form, so it must be picked again
        Tap(app, "UI/Add_Child/Boy");
        Tap(app, "UI/Add_Child/mBack");
        Tap(app, "UI/AddFamilyChose/create");
        Tap(app, "UI/Add_Child/childHead");
        Tap(app, "UI/Head_Child/BackGround/Panel/Panel/Panel/8");
        Tap(app, "UI/Head_Child/BackGround/mSure");
        Put(app, "UI/Add_Child/childName", "小明");
        Put(app, "UI/Add_Child/year", "2016");
        Put(app, "UI/Add_Child/month", "3");
        Put(app, "UI/Add_Child/day", "12");
        Tap(app, "UI/Add_Child/mSure");
        // Without a sex the form is refused with a prompt; the test checks the dialog's exact
        // text.
        Ok(app, "请输入参数");
        Tap(app, "UI/Add_Child/Boy");
        Tap(app, "UI/Add_Child/mSure");
        Ok(app, "添加成功");
        // Last is the child just added, since children keep the order they joined in.
        var c = app.Server.State.Children(f).Last();
        Assert.Equal(("小明", "8", "男", "2016-3-12"), (c.Name, c.Head, c.Sex, c.Birth));
        // Waits until the new child's tile exists on the family screen before tapping again.
        Assert.True(app.Until(() => app.Shown("UI/InfoFamilyGurdiar") && Screens.Find(Info + "Members/" + c.Id) != null));
        app.Step(1);
        // a third child is refused
        Tap(app, Info + "plus");
        Tap(app, "UI/AddFamilyChose/create");
        // With two children already in the family, the create button shows the full prompt and
        // stays on the chooser.
        Ok(app, "小主人已满员");
        Assert.True(app.Shown("UI/AddFamilyChose"));
        Assert.Equal(2, app.Server.State.Children(f).Count);
    }

    [Fact]
    public void TheAdminRemovesAChildAndAMemberLeaves()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        var f = Family(app, papa, "小花");
        var child = app.Server.State.Children(f).Single();
        Home(app, papa);
        Center(app);
        Tap(app, Info + "reduce");
        // Each child row in the manager carries a delete button, found by the child's ID.
        Tap(app, "UI/FamilyMemManager/Childs/" + child.Id + "/delete");
        Assert.Equal("是否删除该用户？", Text(app, "UI/FamilyMemManager/sureObj/showTxt"));
        Tap(app, "UI/FamilyMemManager/sureObj/OKBtn");
        Ok(app, "操作成功");
        Assert.True(app.Until(() => app.Shown("UI/InfoFamilyGurdiar")));
        // The removed child loses its FamilyId, and only the admin is left in Members.
        Assert.Null(child.FamilyId);
        Assert.Single(f.Members);
        // with no child left, the child's profile still opens from the settings
        Assert.True(app.Until(() => ValueSet.Temp_Login.childs.Count == 0));
        Tap(app, Info + "back");
        Leave(app, "setting");
        Tap(app, "UI/GurdiarSetting/infoChild");
        Assert.True(app.Until(() => app.Shown("UI/InfoMyChild") && !app.Shown("UI/GurdiarSetting")));
    }

    // no screen leads to the child's family screen today: it is shown as the other screens show it
    [Fact]
    public void TheChildsFamilyScreenDrawsTheChildrenLeftAndAnAccountWithoutAFamily()
    {
        const string C = "UI/InfoFamilyChild/";
        // The first App is disposed before the second one starts, so the two runs never overlap.
        using (var app = new App())
        {
            var papa = Account(app, "13800000001", "爸爸");
            var f = Family(app, papa, "小花", "小明");
            // Children come back in the order they were seeded.
            var (hua, ming) = (app.Server.State.Children(f)[0], app.Server.State.Children(f)[1]);
            Home(app, papa);
            // The panel is shown directly through UIManager because no button leads to it.
            Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyChild");
            Assert.True(app.Until(() => Active(app, C + "Childs/" + hua.Id) && Active(app, C + "Childs/" + ming.Id)));
            Singleton<UIManager>.Instance.HideUIPanel("UI/InfoFamilyChild");
            Center(app);
            Tap(app, Info + "reduce");
            Tap(app, "UI/FamilyMemManager/Childs/" + ming.Id + "/delete");
            Tap(app, "UI/FamilyMemManager/sureObj/OKBtn");
            Ok(app, "操作成功");
            // The wait covers the client's login data dropping to one child, so the panel is
            // redrawn from updated data.
            Assert.True(app.Until(() => app.Shown("UI/InfoFamilyGurdiar") && ValueSet.Temp_Login.childs.Count == 1));
            Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyChild");
            // The removed child's tile must disappear, while the remaining child's tile stays.
            Assert.True(app.Until(() => !Active(app, C + "Childs/" + ming.Id)));
            Assert.True(Active(app, C + "Childs/" + hua.Id));
        }
        // no family: the reply "-1" still lets the account's own part be drawn
        using var app2 = new App();
        var u = Account(app2, "13800000003", "豆豆");
        LogIn(app2, u);
        Assert.True(app2.Until(() => app2.Shown("UI/FamilyInterface")));
        Singleton<UIManager>.Instance.ShowUIPanel("UI/InfoFamilyChild");
        Assert.True(app2.Until(() => Text(app2, C + "selfName") == "豆豆" && Text(app2, C + "selfID") == u.Id));
    }

    [Fact]
    public void AMemberLeavesButCannotDeleteOthersAndTheAdminLeavingDissolves()
    {
        const string M = "UI/FamilyMemManager/";
        using (var app = new App())
        {
        var papa = Account(app, "13800000001", "爸爸");
        var f = Family(app, papa, "小花");
        var mama = Join(f, Account(app, "13800000004", "妈妈"));
        Home(app, mama);
        Center(app);
        Tap(app, Info + "reduce");
        // A non-admin member sees the admin's tile but no delete button on it.
        Assert.True(Active(app, M + "Mems/" + papa.Id) && !Active(app, M + "Mems/" + papa.Id + "/delete"));
        Tap(app, M + "quitFamily");
        Assert.Equal("是否退出家族？", Text(app, M + "sureObj/showTxt"));
        Tap(app, M + "sureObj/OKBtn");
        Ok(app, "操作成功");
        // After leaving, the home screen appears and the login data no longer reports a family.
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain") && !ValueSet.Temp_Login.HaveFamily));
        Assert.Null(mama.FamilyId);
        // Only the member left; the admin and the family remain.
        Assert.Contains(papa.Id, f.Members);
        }
        // the admin leaves: the family is dissolved (ret 2)
        using var app2 = new App();
        var papa2 = Account(app2, "13800000001", "爸爸");
        var f2 = Family(app2, papa2);
        Home(app2, papa2);
        Center(app2);
        Tap(app2, Info + "reduce");
        Tap(app2, M + "quitFamily");
        Tap(app2, M + "sureObj/OKBtn");
        Ok(app2, "操作成功");
        Assert.True(app2.Until(() => app2.Shown("UI/LoginedMain")));
        // The admin leaving removes the family from the server state entirely.
        Assert.Empty(app2.Server.State.Families);
        Assert.Null(papa2.FamilyId);
    }

    [Fact]
    public void AnInvitationIsReadRefusedOrAcceptedWithItsPassword()
    {
        using var app = new App();
        var f = Family(app, Account(app, "13800000001", "爸爸"));
        var mama = Account(app, "13800000004", "妈妈");
        Home(app, mama);
        // Home has already waited for this screen, so it is only checked.
        Assert.True(app.Shown("UI/FamilyInterface"));
        mama.Inbox.Add(new DotaMsgData.MessageInfo { messageType = "系统", messageID = "m1", message = "爸爸邀请您加入家族。邀请密码：" + f.JoinPass });
        // Two identical invitations that differ only in their message IDs.
        mama.Inbox.Add(new DotaMsgData.MessageInfo { messageType = "系统", messageID = "m2", message = "爸爸邀请您加入家族。邀请密码：" + f.JoinPass });
        Tap(app, "UI/FamilyInterface/msg");
        // Waits for the second entry so that both invitations are listed before the first is
        // opened.
        Assert.True(app.Until(() => Screens.Find("UI/MessageShow/putBack/1") != null));
        Tap(app, "UI/MessageShow/putBack/0");
        const string B = "UI/BeInvitedToFamily/";
        Assert.Equal("邀请密码：" + f.JoinPass, Text(app, B + "showPass"));
        Put(app, B + "passJion", f.JoinPass);
        // Refusing ignores the typed password and only removes this invitation.
        Tap(app, B + "refuse");
        Ok(app, "已拒绝邀请");
        Assert.True(app.Until(() => app.Shown("UI/MessageShow") && Screens.Find("UI/MessageShow/putBack/0") != null && Screens.Find("UI/MessageShow/putBack/1") == null));
        // The refused invitation was m1; m2 is still in the inbox.
        Assert.Equal("m2", mama.Inbox.Single().messageID);
        Tap(app, "UI/MessageShow/putBack/0");
        Put(app, B + "passJion", f.JoinPass);
        Tap(app, B + "accept");
        Ok(app, "加入家族成功");
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain") && ValueSet.Temp_Login.HaveFamily));
        Assert.Equal(f.Id, mama.FamilyId);
        // Accepting the remaining invitation also removes it from the inbox.
        Assert.Empty(mama.Inbox);
    }

    [Fact]
    public void AWrongJoinPasswordIsRefused()
    {
        using var app = new App();
        var f = Family(app, Account(app, "13800000001", "爸爸"));
        var u = Account(app, "13800000004", "妈妈");
        Home(app, u);
        Tap(app, "UI/FamilyInterface/jion");
        // Picks whichever of the two values differs from the real join password, so the input is
        // always wrong.
        Put(app, "UI/JionFamily/passJion", f.JoinPass == "111111" ? "222222" : "111111");
        Tap(app, "UI/JionFamily/accept");
        Ok(app, "邀请密码错误");
        // The join form stays open and the account stays without a family.
        Assert.True(app.Shown("UI/JionFamily"));
        Assert.Null(u.FamilyId);
    }

    [Fact]
    public void ANonAdminCannotRenameTheFamilyOrChangeItsBadge()
    {
        using var app = new App();
        var f = Family(app, Account(app, "13800000001", "爸爸"));
        var mama = Join(f, Account(app, "13800000004", "妈妈"));
        Home(app, mama);
        Center(app);
        Tap(app, Info + "chageFamilyName");
        // A member who is not the admin gets a refusal dialog for the rename and then for the
        // badge.
        Ok(app, "只有管理员可以修改家族昵称");
        Tap(app, Info + "FamilyHead");
        Ok(app, "只有管理员可以修改族徽");
        Assert.True(app.Shown("UI/InfoFamilyGurdiar"));
        Assert.Equal(("快乐家", "1"), (f.Name, f.Badge));
    }

    [Fact]
    public void AGuardianEditsOwnProfileAndAChildsProfile()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        var f = Family(app, papa, "小花", "小明");
        var ming = app.Server.State.Children(f)[1];
        Home(app, papa);
        Leave(app, "setting");
        Assert.True(app.Until(() => app.Shown("UI/GurdiarSetting")));
        Tap(app, "UI/GurdiarSetting/InfoGurdian");
        const string G = "UI/InfoGurdiar/";
        // The guardian's own ID is shown on the profile screen.
        Assert.Equal(papa.Id, Text(app, G + "IdGet"));
        Tap(app, G + "changeName");
        Put(app, Tip + "ChangeName/Name", "老爸");
        Tap(app, Tip + "ChangeName/OK");
        Ok(app, "改名成功");
        Assert.Equal("老爸", Text(app, G + "NameGet"));
        Tap(app, G + "changHead");
        Tap(app, "UI/Head_SelfFamilyInfo/Heads/4");
        Tap(app, "UI/Head_SelfFamilyInfo/Sure");
        Ok(app, "头像修改成功");
        // Both edits reach the server record: the name, and avatar tile 4 stored as "4".
        Assert.Equal(("老爸", "4"), (papa.Name, papa.Head));
        Tap(app, G + "back");
        Tap(app, "UI/GurdiarSetting/infoChild");
        const string C = "UI/InfoMyChild/";
        // A child is picked from the list by its account ID before its details are shown.
        Tap(app, C + "mchoosechild/" + ming.Id);
        Assert.Equal(("小明", "2016年3月12日"), (Text(app, C + "name"), Text(app, C + "birth")));
        Tap(app, C + "changName");
        Put(app, Tip + "ChangeName/Name", "明明");
        Tap(app, Tip + "ChangeName/OK");
        Ok(app, "改名成功");
        // The child is picked again after each edit so that its updated details are shown.
        Tap(app, C + "mchoosechild/" + ming.Id);
        Tap(app, C + "changBirth");
        Put(app, Tip + "ChangeBirth/Year", "2015");
        Put(app, Tip + "ChangeBirth/Month", "7");
        Put(app, Tip + "ChangeBirth/Day", "1");
        Tap(app, Tip + "ChangeBirth/OK");
        Ok(app, "生日修改成功");
        Tap(app, C + "mchoosechild/" + ming.Id);
        Assert.Equal(("明明", "2015年7月1日"), (Text(app, C + "name"), Text(app, C + "birth")));
        Tap(app, C + "changHead");
        Tap(app, "UI/Head_SelfFamilyInfo/Heads/9");
        Tap(app, "UI/Head_SelfFamilyInfo/Sure");
        Ok(app, "头像修改成功");
        // The new birth date is stored as "2015-7-1", while the screen shows it as "2015年7月1日".
        Assert.Equal(("明明", "2015-7-1", "9"), (ming.Name, ming.Birth, ming.Head));
    }

    [Fact]
    public void TheMemberCardOfOneselfHidesTheRenameControls()
    {
        using var app = new App();
        var papa = Account(app, "13800000001", "爸爸");
        Family(app, papa);
        Home(app, papa);
        Center(app);
        // Opening one's own card shows one's ID but hides the name and avatar change controls.
        Tap(app, Info + "Members/panel/" + papa.Id);
        Assert.Equal(papa.Id, Text(app, Info + "mHeadShowGuAndSelf/id"));
        Assert.False(Active(app, Info + "mHeadShowGuAndSelf/NameRow/changeName"));
        Assert.False(Active(app, Info + "mHeadShowGuAndSelf/HeadRow/changeHead"));
    }
}
