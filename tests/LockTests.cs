/*
 * Tests the guardian's lock, play-time and settings screens through the App harness against its
 * game server. Each test writes a guardian, and if asked a family with one child and a lock pass,
 * into the server's state with Guardian, logs in through the begin, guest choice and login screens
 * with LogIn, and reaches a screen with Settings or Gate. Results are checked twice: by the tip
 * shown, and by what the server stored (LockPass, the family's Time, LockResets). The SetFile
 * tests write books into the data folder after the start's downloads end, then check the sizes
 * shown, deletion and the series refresh.
 */
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 6: safety lock, guardian gate, lock reset, play time, settings screens, downloaded content.</summary>
public class LockTests
{
    /// <summary>
    /// Account phone and password used by every login here; Forget types them too.
    /// </summary>
    const string Phone = "13800000001", Pass = "abc123";

    // setup in the server's state: a guardian account, with a family of one child if asked
    static User Guardian(App app, bool family = true, string lockPass = null, string role = null)
    {
        var s = app.Server.State;
        // role lets the same account be a child, as in the settings test; a guardian without a
        // family has no FamilyId and after login lands on UI/FamilyInterface.
        var u = new User { Id = s.NextId(), Phone = Phone, Pass = Pass, Name = "Dad", Role = role ?? State.GuardianRole, LockPass = lockPass };
        s.Users.Add(u);
        if (!family) return u;
        var f = new Family { Id = s.NextId(), Name = "Lee", JoinPass = s.NewJoinPass() };
        var c = new User { Id = s.NextId(), Name = "Tom", Sex = "男", Birth = "2018-5-3", Role = State.ChildRole, FamilyId = f.Id };
        f.Members.AddRange(new[] { u.Id, c.Id });
        u.FamilyId = f.Id;
        u.IsAdmin = true;
        s.Users.Add(c);
        s.Families.Add(f);
        return u;
    }

    static void TipIs(App app, string text)
    {
        // The failure message carries the tip actually shown; Ok then acknowledges it before the
        // next step.
        Assert.True(app.Until(() => Says(app, text)), "tip: " + TipText(app));
        Ok(app);
    }

    // through the screens: begin → guardian entry → login with phone and password
    static void LogIn(App app, string screen)
    {
        Wait(app, "UI/MainScene_begin");
        app.Click("UI/MainScene_begin/BeginBtn");
        Wait(app, "UI/ChooseUserGuest");
        app.Click("UI/ChooseUserGuest/login");
        Wait(app, "UI/MainScene");
        SignIn(app, Phone, Pass);
        Wait(app, screen);
    }

    /// <summary>
    /// pass4 must show the fourth character, e.g. "4" for "1234", before OK is clicked; this needs
    /// a lock pass of at least four characters.
    /// </summary>
    static void Gate(App app, string lockPass)
    {
        app.Click("UI/ChooseUser/Guider");
        app.Type(Tip + "InputLockPass/Pass/setting", lockPass);
        Assert.True(app.Until(() => app.Object(Tip + "InputLockPass/Pass/pass4").GetComponent<InputField>().text == lockPass.Substring(3)));
        app.Click(Tip + "InputLockPass/OK");
    }

    // logged in as the guardian and on the own settings screen
    static void Settings(App app, string lockPass = null, bool family = true)
    {
        // With a family, login lands on ChooseUser, opened by the lock gate or by the slider;
        // without one, it lands on FamilyInterface, whose back button goes home.
        if (family)
        {
            LogIn(app, "UI/ChooseUser");
            if (lockPass != null) Gate(app, lockPass);
            else
            {
                app.Click("UI/ChooseUser/Guider");
                app.Type(Tip + "Slider/mslide", "1");
            }
        }
        else
        {
            LogIn(app, "UI/FamilyInterface");
            app.Click("UI/FamilyInterface/mback");
        }
        Wait(app, "UI/LoginedMain");
        app.Click("UI/LoginedMain/setting");
        Wait(app, "UI/GurdiarSetting");
    }

    [Fact]
    public void SetTheLockThenChangeIt()
    {
        using var app = new App();
        var u = Guardian(app, family: false);
        Settings(app, family: false);
        // With no lock set, locksafe opens SetLock; once a lock exists, the same button opens
        // SetLockAgain, which asks for the old one.
        app.Click("UI/GurdiarSetting/locksafe");
        Wait(app, "UI/SetLock");
        app.Type("UI/SetLock/pass", "1234");
        app.Click("UI/SetLock/sure");
        TipIs(app, "设置成功");
        Assert.Equal("1234", u.LockPass);
        Wait(app, "UI/GurdiarSetting");
        app.Click("UI/GurdiarSetting/locksafe");
        Wait(app, "UI/SetLockAgain");
        app.Type("UI/SetLockAgain/passOld", "1234");
        app.Type("UI/SetLockAgain/passNew", "5678");
        app.Type("UI/SetLockAgain/passAgain", "5678");
        app.Click("UI/SetLockAgain/sure");
        TipIs(app, "设置成功");
        Assert.Equal("5678", u.LockPass);
        Wait(app, "UI/GurdiarSetting");
    }

    [Fact]
    public void ChangingTheLockNeedsTheOldOne()
    {
        using var app = new App();
        var u = Guardian(app, lockPass: "1234");
        Settings(app, "1234");
        app.Click("UI/GurdiarSetting/locksafe");
        Wait(app, "UI/SetLockAgain");
        app.Type("UI/SetLockAgain/passOld", "4321");
        app.Type("UI/SetLockAgain/passNew", "5678");
        app.Type("UI/SetLockAgain/passAgain", "5678");
        app.Click("UI/SetLockAgain/sure");
        TipIs(app, "原密码错误");
        // A wrong old lock changes nothing on the server and keeps the screen open.
        Assert.Equal("1234", u.LockPass);
        Assert.True(app.Shown("UI/SetLockAgain"));
    }

    [Fact]
    public void TheLockGuardsTheGuardianProfile()
    {
        using var app = new App();
        Guardian(app, lockPass: "1234");
        LogIn(app, "UI/ChooseUser");
        // The right digits in the wrong order are refused, and the user stays on ChooseUser.
        Gate(app, "1243");
        TipIs(app, "密码错误");
        Assert.True(app.Shown("UI/ChooseUser"));
        Gate(app, "1234");
        Wait(app, "UI/LoginedMain");
    }

    [Fact]
    public void WithoutALockTheSliderOpensTheGuardianProfile()
    {
        using var app = new App();
        Guardian(app);
        LogIn(app, "UI/ChooseUser");
        app.Click("UI/ChooseUser/Guider");
        // With no lock, the slider is shown instead of a lock pass field, and it hides once home
        // opens.
        Assert.True(app.Object(Tip + "Slider").activeSelf);
        app.Type(Tip + "Slider/mslide", "1");
        Wait(app, "UI/LoginedMain");
        Assert.False(app.Object(Tip + "Slider").activeSelf);
    }

    static void Forget(App app, string pass)
    {
        LogIn(app, "UI/ChooseUser");
        app.Click("UI/ChooseUser/Guider");
        // The step lets the lock pass tip appear before its Forget button is clicked.
        app.Step(0.1f);
        app.Click(Tip + "InputLockPass/Pass/Forget");
        Wait(app, "UI/LoginFogetLock");
        app.Type("UI/LoginFogetLock/BackGround/Panel/Phone", Phone);
        app.Type("UI/LoginFogetLock/BackGround/Panel/Pass", pass);
        app.Click("UI/LoginFogetLock/BackGround/Panel/Next");
    }

    [Fact]
    public void AForgottenLockIsResetWithTheAccountPassword()
    {
        using var app = new App();
        var u = Guardian(app, lockPass: "1234");
        Forget(app, Pass);
        // The account password leads on to choosing a new lock, typed twice.
        Wait(app, "UI/LoginSurePassLock");
        app.Type("UI/LoginSurePassLock/BackGround/Panel/Pass", "4321");
        app.Type("UI/LoginSurePassLock/BackGround/Panel/PassAgain", "4321");
        app.Click("UI/LoginSurePassLock/BackGround/Panel/Next");
        TipIs(app, "家长锁已重置");
        Assert.Equal("4321", u.LockPass);
        Wait(app, "UI/ChooseUser");
        Gate(app, "4321");
        Wait(app, "UI/LoginedMain");
    }

    [Fact]
    public void AWrongAccountPasswordDoesNotResetTheLock()
    {
        using var app = new App();
        var u = Guardian(app, lockPass: "1234");
        Forget(app, "wrong1");
        TipIs(app, "密码错误");
        Assert.True(app.Shown("UI/LoginFogetLock"));
        // A wrong account password records no reset on the server and keeps the old lock.
        Assert.Empty(app.Server.State.LockResets);
        Assert.Equal("1234", u.LockPass);
    }

    const string T = "UI/SetLockTime/";

    [Fact]
    public void PlayTimesArePrefilledAndStored()
    {
        using var app = new App();
        var u = Guardian(app);
        var f = app.Server.State.FamilyOf(u);
        // Values set on the server must come back as prefilled fields.
        f.Time.BeginH1 = 8;
        f.Time.restMin = 20;
        Settings(app);
        app.Click("UI/GurdiarSetting/locktime");
        Wait(app, "UI/SetLockTime");
        Assert.True(app.Until(() => app.Object(T + "Time1/BeginH").GetComponent<InputField>().text == "8"));
        Assert.Equal("20", app.Object(T + "Rest/RestMin").GetComponent<InputField>().text);
        app.Type(T + "Time1/BeginM", "30");
        app.Type(T + "Time1/EndH", "9");
        app.Type(T + "Time3/EndM", "60");
        app.Type(T + "Rest/RestH", "1");
        app.Click(T + "Sure");
        TipIs(app, "设置成功");
        // The prefilled values stay and the typed ones are stored; a minute of 60 is accepted,
        // while the next test refuses 61.
        Assert.Equal((8, 30, 9, 60, 1, 20), (f.Time.BeginH1, f.Time.BeginM1, f.Time.EndH1, f.Time.EndM3, f.Time.restH, f.Time.restMin));
    }

    [Fact]
    public void PlayTimesRefuseAnHourOver12OrAMinuteOver60()
    {
        using var app = new App();
        var f = app.Server.State.FamilyOf(Guardian(app));
        Settings(app);
        app.Click("UI/GurdiarSetting/locktime");
        Wait(app, "UI/SetLockTime");
        foreach (var (field, bad) in new[] { ("Time2/BeginH", "13"), ("Rest/RestM", "61") })
        {
            // Each bad field is put back to its old text afterwards, so the next value is the only
            // error on the screen.
            var old = app.Object(T + field).GetComponent<InputField>().text;
            app.Type(T + field, bad);
            app.Click(T + "Sure");
            TipIs(app, "请输入正确的格式");
            app.Type(T + field, old);
        }
        // Neither bad value reached the family's stored times.
        Assert.Equal((0, 0), (f.Time.BeginH2, f.Time.restM));
    }

    [Fact]
    public void SettingsScreensOfGuardianAndChildWithContactUs()
    {
        using (var app = new App())
        {
            Guardian(app, family: false);
            Settings(app, family: false);
            app.Click("UI/GurdiarSetting/contactus");
            Assert.True(app.Object(Tip + "contactUS").activeSelf);
            app.Click("UI/GurdiarSetting/back");
            Wait(app, "UI/LoginedMain");
            Assert.False(app.Object(Tip + "contactUS").activeSelf);
        }
        using (var app = new App())
        {
            // The same account with the child role gets the child settings screen, which also
            // offers contact us.
            Guardian(app, family: false, role: State.ChildRole);
            LogIn(app, "UI/FamilyInterface");
            app.Click("UI/FamilyInterface/mback");
            Wait(app, "UI/LoginedMain");
            app.Click("UI/LoginedMain/setting");
            Wait(app, "UI/ChildSetting");
            app.Click("UI/ChildSetting/contactus");
            Assert.True(app.Object(Tip + "contactUS").activeSelf);
        }
    }

    /// <summary>
    /// Null when the row is absent; otherwise the text of its Size label.
    /// </summary>
    static string Size(App app, string row) => Screens.Find("UI/SetFile/" + row + "/Size")?.GetComponent<Text>().text;

    // setup: a book "downloaded" with a 2 MB bundle
    static string Book(int serial, int child)
    {
        var dir = LuaFramework.Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, serial, child);
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "files.txt", "big.unity3d|x\n");
        // 2 << 20 is 2,097,152 bytes, which the screen shows as "2M".
        File.WriteAllBytes(dir + "big.unity3d", new byte[2 << 20]);
        return dir;
    }

    // the start's downloads done (none in progress), then the books laid down, then SetFile opened
    static string[] OpenSetFile(App app, params int[] books)
    {
        Guardian(app, family: false);
        // Books are written only once the AR data and the series icon are in place and no download
        // runs.
        Assert.True(app.Until(() => ValueSet.mARDataes != null && File.Exists(Series + "s_animal.png") && Count(Singleton<GameManager>.Instance) == 0));
        var dirs = books.Select(b => Book(0, b)).ToArray();
        Settings(app, family: false);
        app.Click("UI/GurdiarSetting/cleartemp");
        Wait(app, "UI/SetFile");
        return dirs;
    }

    /// <summary>
    /// Reads the count under the same lock the file threads take.
    /// </summary>
    static int Count(GameManager gm) { lock (gm.downloadProgress) return gm.downloadProgress.Count; }

    /// <summary>
    /// Local folder of AR series 0, where its icon s_animal.png lives.
    /// </summary>
    static string Series => LuaFramework.Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, 0);

    [Fact]
    public void DownloadedContentShowsSizesAndRefreshesTheSeriesIcons()
    {
        using var app = new App();
        OpenSetFile(app, 0);
        // Only book 0 was written, so row 0 shows 2M and row 1 shows 0M.
        Assert.True(app.Until(() => app.Object("UI/SetFile/ar/Checked").activeSelf && Size(app, "childSerialShow/0") == "2M"));
        Assert.Equal("0M", Size(app, "childSerialShow/1"));
        // marked old (same content, so nothing else fetches it again); the refresh deletes and downloads it anew
        var icon = Series + "s_animal.png";
        var old = new System.DateTime(2000, 1, 1);
        // Only the write time is made old, so the newer time after the refresh shows that the file
        // was fetched again.
        File.SetLastWriteTimeUtc(icon, old);
        app.Click("UI/SetFile/update");
        app.Click(Tip + "tipChoice/OK");
        // the tip may come before the files (another series' check can end first): wait for both
        Assert.True(app.Until(() => Says(app, "更新完成") && File.Exists(icon) && File.GetLastWriteTimeUtc(icon) > old
            && new FileInfo(icon).Length == app.Server.Files["Ar/animal/s_animal.png"].Length && Count(Singleton<GameManager>.Instance) == 0), "tip: " + TipText(app));
    }

    [Fact]
    public void DeletingABookOrASeriesShrinksTheSizes()
    {
        using var app = new App();
        var books = OpenSetFile(app, 0, 1);
        string bear = books[0], rabbit = books[1];
        // Both books show 2M before anything is deleted.
        Assert.True(app.Until(() => Size(app, "childSerialShow/0") == "2M" && Size(app, "childSerialShow/1") == "2M"));
        app.Click("UI/SetFile/childSerialShow/0/delete");
        app.Click(Tip + "tipChoice/OK");
        Assert.True(app.Until(() => Size(app, "childSerialShow/0") == "0M"));
        // Deleting one book empties only its own folder.
        Assert.Empty(Directory.GetFiles(bear));
        Assert.True(File.Exists(rabbit + "big.unity3d"));
        app.Click("UI/SetFile/deleteall");
        app.Click(Tip + "tipChoice/OK");
        Assert.True(app.Until(() => Size(app, "childSerialShow/1") == "0M"));
        // deleteall clears the remaining book as well.
        Assert.Empty(Directory.GetFiles(rabbit));
    }

    [Fact]
    public void UpdatingAnAudioSeriesWhoseFolderIsMissingDownloadsItsPictures()
    {
        using var app = new App();
        OpenSetFile(app);
        var zy = ValueSet.DynaMode.zhiying;
        // Folder and series icon of zhiying series 0.
        string dir = LuaFramework.Util.DataPath + ValueSet.getAbPath(zy, 0), icon = dir + ValueSet.getImgName(zy, 0);
        // the start's pictures of the series written (no download left to write into the folder), then the folder gone
        Assert.True(app.Until(() => Enumerable.Range(0, ValueSet.GetChildCountBySerial(zy, 0)).All(c => new[] { ValueSet.ImgMode.child, ValueSet.ImgMode.ImgDetail }
            .All(m => File.Exists(LuaFramework.Util.DataPath + ValueSet.getAbPath(zy, 0, c) + ValueSet.getImgName(zy, 0, c, m)))) && File.Exists(icon)));
        app.Step(0.5f);
        // The whole folder goes, icon and pictures alike.
        Directory.Delete(dir, true);
        Assert.True(app.Until(() => app.Object("UI/SetFile/ar/Checked").activeSelf));
        // The zhiyin tab is chosen so that update works on that series.
        app.Click("UI/SetFile/zhiyin");
        app.Click("UI/SetFile/update");
        app.Click(Tip + "tipChoice/OK");
        Assert.True(app.Until(() => Says(app, "更新完成") && File.Exists(icon) && new FileInfo(icon).Length > 0));
    }
}
