/*
 * Drives the home screen and its two content lists through the in-process App harness and its game
 * server. Every test first reaches home with Enter, either as a guest or through a saved login of
 * a family written into the server's state. It then clicks through screens and polls with Until
 * for screens, downloads or scene changes to settle. Download tests hold the lock on
 * GameManager.Instance.downloadProgress to freeze a book part-way, check what the screens do
 * meanwhile, then release it and wait for Idle. Server state, its served files and its log are
 * changed or read directly, to cause failures and to see what the client asked for.
 */
using System.IO;
using System.Linq;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Paths of the home screen and of the AR and energy lists; Go, OpenList and the tests build
    /// child paths by appending "/..." to them.
    /// </summary>
    const string Home = "UI/LoginedMain", Ar = "UI/ARBookDynamic", Ener = "UI/EnerBookDynamic";

    /// <summary>Home screen as guest, or as "guardian" / "child" (the guardian's child) / "childAccount" of a seeded family.</summary>
    static App Enter(string who)
    {
        var app = new App();
        // Guest path: the begin button opens the guest choice screen, and its Guest button goes
        // home with no account, so nothing is seeded on the server.
        if (who == "guest")
        {
            app.Click("UI/MainScene_begin/BeginBtn");
            Assert.True(app.Until(() => app.Shown("UI/ChooseUserGuest")));
            app.Click("UI/ChooseUserGuest/Guest");
        }
        else
        {
            // One family with an admin guardian and one child is written into the server before
            // the app logs in; the ids come from NextId, so they cannot clash with other entries.
            var s = app.Server.State;
            var f = new GameServer.Family { Id = s.NextId(), Name = "F" };
            var g = new GameServer.User { Id = s.NextId(), Phone = "13800000001", Pass = "111111", Name = "爸爸", Role = GameServer.State.GuardianRole, FamilyId = f.Id, IsAdmin = true };
            var c = new GameServer.User { Id = s.NextId(), Phone = "13800000002", Pass = "222222", Name = "小明", Role = GameServer.State.ChildRole, FamilyId = f.Id, Sex = "男", Head = "1" };
            // The energy test expects item 0 of the list to show no lock while item 1 keeps one,
            // for this seeded child.
            c.EnergyDone.Add((0, 0));
            f.Members.AddRange(new[] { g.Id, c.Id });
            s.Families.Add(f);
            s.Users.AddRange(new[] { g, c });
            // a saved login, as after an earlier session: the first screen logs in again
            PlayerPrefs.SetString("prefeb_phoneNum", who == "childAccount" ? c.Phone : g.Phone);
            PlayerPrefs.SetString("prefeb_pass", who == "childAccount" ? c.Pass : g.Pass);
            // Showing the begin screen only after the prefs are written lets it use the saved
            // login instead of asking for one.
            Singleton<UIManager>.Instance.ShowUIPanel("UI/MainScene_begin");
            Assert.True(app.Until(() => app.Shown("UI/ChooseUser")));
            // The short step lets the choice screen finish appearing before its buttons are
            // clicked.
            app.Step(0.2f);
            if (who == "guardian")
            {
                // The guardian has no lock pass here, so Guider shows the slider, and typing 1
                // into it opens home.
                app.Click("UI/ChooseUser/Guider");
                app.Type(Tip + "Slider/mslide", "1");
            }
            else app.Click("UI/ChooseUser/Boy");
        }
        // Home counts as ready only once a renwuSet sits under it and, for a family login,
        // ValueSet.getFamilyInfo has arrived; the half-second step after lets its opening settle
        // before clicks.
        Assert.True(app.Until(() => app.Shown(Home) && app.Object(Home).GetComponentInChildren<renwuSet>() != null
            && (who == "guest" || ValueSet.getFamilyInfo != null)));
        app.Step(0.5f);
        return app;
    }

    /// <summary>
    /// Home must still be shown right after the click, because the switch waits for the character's
    /// exit clip; then the target screen must replace it.
    /// </summary>
    static void Go(App app, string button, string screen)
    {
        app.Click(Home + "/" + button);
        Assert.True(app.Shown(Home));
        Assert.True(app.Until(() => app.Shown(screen) && !app.Shown(Home)));
        app.Step(0.2f);
    }

    /// <summary>
    /// Each row gives the role, whether the change-user button shows and whether the settings
    /// button shows; childAccount alone lacks change-user, and only guardian and childAccount get
    /// settings.
    /// </summary>
    [Theory]
    [InlineData("guest", true, false)]
    [InlineData("guardian", true, true)]
    [InlineData("child", true, false)]
    [InlineData("childAccount", false, true)]
    public void HomeShowsTheButtonsOfTheRoleAndLeavesAfterTheExitClip(string who, bool changeUser, bool setting)
    {
        using var app = Enter(who);
        Assert.Equal(changeUser, On(app, Home + "/changuser"));
        Assert.Equal(setting, On(app, Home + "/setting"));
        // the character flies out first; its clip's LoadUI event switches the screen
        var anim = app.Object(Home).GetComponentInChildren<Animator>();
        app.Click(Home + "/ar");
        // The click starts the exit state at once, before any screen change.
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("15_feichu"));
        app.Step(0.5f);
        // Half a second later home is still up, which shows the switch comes from the clip's event
        // and not from the click.
        Assert.True(app.Shown(Home) && !app.Shown(Ar));
        Assert.True(app.Until(() => app.Shown(Ar) && !app.Shown(Home)));
        app.Step(0.2f);
        app.Click(Ar + "/mBack");
        Assert.True(app.Until(() => app.Shown(Home)));
        app.Step(0.2f);
        // The energy button follows the same clip-then-switch path, checked through Go.
        Go(app, "ener", Ener);
    }

    [Fact]
    public void StarBackpackAndSidePanels()
    {
        using var app = Enter("child");
        // The star bubble's image fills up to 1 before the value "1" is read; clicking the bubble
        // then hides mStarShow.
        app.Click(Home + "/star");
        var bubble = app.Object(Home + "/mStarShow/ShowValue").GetComponent<Image>();
        Assert.True(app.Until(() => bubble.fillAmount >= 1));
        Assert.Equal("1", Text(app, Home + "/mStarShow/Value"));
        app.Click(Home + "/mStarShow/ShowValue");
        Assert.True(app.Until(() => !On(app, Home + "/mStarShow")));

        app.Click(Home + "/package");
        Assert.True(On(app, Home + "/mPackage"));
        app.Step(0.2f);
        // Picking Kind2 moves the picked marker off Kind1, so only one kind is marked at a time.
        app.Click(Home + "/mPackage/Kind2");
        Assert.True(On(app, Home + "/mPackage/Kind2/picked") && !On(app, Home + "/mPackage/Kind1/picked"));
        app.Click(Home + "/mPackage/Back");
        Assert.True(app.Until(() => !On(app, Home + "/mPackage")));

        // a side panel moves onto its own canvas, which leaves the screen; closing brings both back
        var panel3 = app.Object(Home + "/panel3");
        app.Click(Home + "/Panel3Btn");
        Assert.True(panel3.activeInHierarchy);
        // A null grandparent means the panel now sits directly under a root canvas, outside the
        // home screen.
        Assert.Null(panel3.transform.parent.parent);
        UserInput.Click(panel3.transform.Find("Close").gameObject);
        // Closing puts panel3 back directly under home and turns canvas3 on again.
        Assert.Equal(app.Object(Home).transform, panel3.transform.parent);
        Assert.True(On(app, Home + "/canvas3"));
    }

    /// <summary>
    /// Web address of book c of series s in the given mode; the same relative path joined to
    /// Util.DataPath is its local folder.
    /// </summary>
    static string ItemUrl(ValueSet.DynaMode mode, int s, int c) => AppConst.WebUrl + ValueSet.getAbPath(mode, s, c);

    /// <summary>The list of the screen, with the series downloads of the start done.</summary>
    static void OpenList(App app, string button, string screen)
    {
        // Waits for the energy data, home's renwuSet and no download in progress, so the list's
        // clicks do not meet the start's downloads.
        Assert.True(app.Until(() => ValueSet.mEnerDataes != null && Idle() && app.Object(Home).GetComponentInChildren<renwuSet>() != null));
        Go(app, button, screen);
        // The tests address items 0 and 1 of panelChild, so the list must hold exactly two before
        // they go on; the one-second step lets the items settle.
        Assert.True(app.Until(() => app.Object(screen + "/Childs/panelChild").transform.childCount == 2 && Idle()));
        app.Step(1);
    }

    [Fact]
    public void ABookDownloadsWithProgressThenOpensItsScene()
    {
        using var app = Enter("guest");
        OpenList(app, "ar", Ar);
        string fill = Ar + "/Childs/panelChild/0/Fill";
        // The Fill over item 0 is on while the book is not on disk; it goes away once the download
        // ends.
        Assert.True(On(app, fill));
        string url = ItemUrl(ValueSet.DynaMode.AR, 0, 0);
        lock (GameManager.Instance.downloadProgress)    // the file threads wait: the download stays in progress
        {
            app.Click(Ar + "/Childs/panelChild/0");
            // While the lock is held the download stays registered under its url and the fill
            // stays below 1; the isDown image marks the item as downloading.
            Assert.True(app.Until(() => Downloading(url) && app.Object(fill).GetComponent<Image>().fillAmount < 1));
            Assert.True(app.Object(fill + "/isDown").GetComponent<Image>().enabled);
        }
        // Releasing the lock lets the files through; the Fill then goes off and the url leaves the
        // downloads.
        Assert.True(app.Until(() => !On(app, fill) && !Downloading(url)));
        Assert.True(Idle());
        app.Click(Ar + "/mainImage");
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "Bear"));
        // Both bundles of the book are loaded from its folder: the content bundle and the scene
        // bundle.
        var loaded = DownloadAndSave.Instance.pathAndAB.Keys.ToList();
        Assert.Contains(loaded, k => k.EndsWith("bear/bear.unity3d"));
        Assert.Contains(loaded, k => k.EndsWith("bear/bearscene.unity3d"));
    }

    [Fact]
    public void OneDownloadAtATimeAndABookOpensOnlyOnceDownloaded()
    {
        using var app = Enter("guest");
        OpenList(app, "ar", Ar);
        lock (GameManager.Instance.downloadProgress)    // the file threads wait: the download stays in progress
        {
            app.Click(Ar + "/Childs/panelChild/0");
            Assert.True(app.Until(() => Downloading(ItemUrl(ValueSet.DynaMode.AR, 0, 0))));
            // Opening a book whose download is still running only shows a tip.
            app.Click(Ar + "/mainImage");
            Assert.Equal("资源下载中，灰色图标消失即可打开", Text(app, Tip + "tip/txtContent"));
            // A second book may not start while one is downloading; the tip says so.
            app.Click(Ar + "/Childs/panelChild/1");
            Assert.Equal("有资源正在下载中，请逐个下载", Text(app, Tip + "tip/txtContent"));
        }
        Assert.True(app.Until(() => Idle()));
        app.Step(0.5f);
        // After release the scene is still KJ, so the earlier mainImage click did not queue an
        // opening, and item 1 never wrote its files.txt.
        Assert.Equal("KJ", SceneManager.GetActiveScene().name);
        Assert.False(File.Exists(Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 1) + "files.txt"));
    }

    [Fact]
    public void ADeletedBookDownloadsAgainAndThenTheNextOne()
    {
        using var app = Enter("guest");
        app.RealTime = true;    // the lists' 0.1 s polls as often as in the host, however long a download takes
        OpenList(app, "ar", Ar);
        string bear = Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 0);
        app.Click(Ar + "/Childs/panelChild/0");
        // The book is fully down before its files are deleted.
        Assert.True(app.Until(() => File.Exists(bear + "files.txt") && Idle()));
        foreach (var f in Directory.GetFiles(bear)) File.Delete(f);    // as SetFile deletes a book
        lock (GameManager.Instance.downloadProgress)    // the file threads wait: the download stays in progress
        {
            app.Click(Ar + "/Childs/panelChild/0");
            // files.txt comes back first; within the short wait no more than two files appear,
            // since each file waits for the held one before it.
            Assert.True(app.Until(() => File.Exists(bear + "files.txt")));
            Assert.False(app.Until(() => Directory.GetFiles(bear).Length > 2, 1));    // the next file waits for this one
        }
        Assert.True(app.Until(() => Idle()));
        // After release the book counts as downloaded again, and the next item can then download
        // in turn.
        Assert.True(GameManager.Instance.CheckIsDowned(ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 0)));
        app.Click(Ar + "/Childs/panelChild/1");
        Assert.True(app.Until(() => File.Exists(Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 1) + "files.txt") && Idle()));
    }

    [Theory]
    [InlineData("NLZ-8801", true)]
    [InlineData("NLZ-8811", false)]
    public void TheEnergyStationUnlocksAnItemByItsCode(string code, bool right)
    {
        using var app = Enter("child");
        OpenList(app, "ener", Ener);
        string lockIcon = Ener + "/Childs/panelChild/1/lock";
        Assert.True(On(app, lockIcon));
        Assert.False(app.Object(Ener + "/Childs/panelChild/0/lock").activeSelf);
        app.Click(Ener + "/Childs/panelChild/1");
        // Item 1's price shows as "6.00" before the code is typed.
        Assert.Equal("6.00", Text(app, Tip + "payChoice/starValue"));
        app.Type(Tip + "payChoice/codeGet", code);
        app.Click(Tip + "payChoice/OK");
        var child = app.Server.State.Users.Find(u => u.IsChild);
        if (right)
        {
            Assert.True(app.Until(() => On(app, Tip + "paySuc")));
            // The server records the unlock as ("energy", 0, 1), series 0 and item 1.
            Assert.Contains(("energy", 0, 1), child.Unlocks);
            // The lock icon is looked up afresh on each poll, and the wait ends once it is off.
            Assert.True(app.Until(() => Screens.Find(lockIcon) is GameObject l && !l.activeSelf));
        }
        else
        {
            Assert.True(app.Until(() => On(app, Tip + "wrongCode")));
            // A wrong code stores nothing on the server and leaves the lock shown.
            Assert.Empty(child.Unlocks);
            Assert.True(On(app, lockIcon));
        }
    }

    [Fact]
    public void TheLoadingSceneLeadsBackToTheScreenThatWasOpen()
    {
        using var app = Enter("guest");
        OpenList(app, "ar", Ar);
        app.Click(Ar + "/Childs/panelChild/1");
        string dir = Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 1);
        // The scene bundle must exist and be non-empty before the book can open.
        Assert.True(app.Until(() => Idle() && File.Exists(dir + "rabbitscene.unity3d") && new FileInfo(dir + "rabbitscene.unity3d").Length > 0));
        app.Click(Ar + "/mainImage");
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "Rabbit"));
        // the content scene's back button, pressed as a user would after a while: the bundle callbacks come more
        // than once, each after a file read, so they are let finish at the pace of real time
        for (int i = 0; i < 60; i++) { app.Step(1f / 30); System.Threading.Thread.Sleep(33); }
        // BackKJ_1Syn returns through the Load scene, whose LoadAmount bar shows the progress.
        Singleton<MessageInit>.Instance.BackKJ_1Syn();
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "Load"));
        var bar = GameObject.Find("Load").transform.Find("LoadAmount").GetComponent<Image>();
        float most = 0;
        // The largest fill seen is kept while waiting for KJ with the AR list; "if (bar)" uses
        // Unity's destroyed-object test, because the bar goes away with the Load scene.
        Assert.True(app.Until(() => { if (bar) most = Mathf.Max(most, bar.fillAmount); return SceneManager.GetActiveScene().name == "KJ" && app.Shown(Ar); }, 30));
        Assert.True(most > 0.9f);
        Assert.True(app.Until(() => !app.Shown("UI/MainScene_begin")));
        // Only the AR list is shown, which is the screen that was open before the book.
        Assert.Equal(new[] { Ar }, Screens.Shown());
        app.Click(Ar + "/mBack");
        Assert.True(app.Until(() => app.Shown(Home) && app.Object(Home).GetComponentInChildren<renwuSet>() != null));
        app.Step(0.5f);
        // straight back, without the loading scene
        Go(app, "ener", Ener);
        // BackKJDerect returns to KJ without the Load scene, onto the energy list that was open.
        Singleton<MessageInit>.Instance.BackKJDerect();
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "KJ" && app.Shown(Ener) && !app.Shown("UI/MainScene_begin")));
    }

    [Fact]
    public void ABookOpensItsSceneOnce()
    {
        using var app = Enter("guest");
        int loads = 0;
        // Counts every load of the Bear scene.
        FrameDriver.RegisterScene("Bear", () => loads++);
        OpenList(app, "ar", Ar);
        app.Click(Ar + "/Childs/panelChild/0");
        Assert.True(app.Until(() => File.Exists(Util.DataPath + ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 0) + "files.txt") && Idle()));
        app.Click(Ar + "/mainImage");
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "Bear"));
        // An always-false condition simply lets two more run, so a second load would have time to
        // happen before the count is checked.
        app.Until(() => false, 2);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void ABookWhoseFileFailsEndsItsDownloadAndGetsTheFileOnTheNextTap()
    {
        using var app = Enter("guest");
        OpenList(app, "ar", Ar);
        string path = ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 0), xml = path + "bear.xml";
        // The file's bytes are kept so they can be served again before the second tap.
        var bytes = app.Server.Files[xml];
        app.Server.Files.Remove(xml);    // the server fails one file of the book
        app.Click(Ar + "/Childs/panelChild/0");
        // The download still ends, writing files.txt and leaving no download running, even though
        // one file failed.
        Assert.True(app.Until(() => File.Exists(Util.DataPath + path + "files.txt") && Idle()));
        Assert.False(File.Exists(Util.DataPath + xml));
        // Without bear.xml the book does not count as downloaded, so the next tap downloads again.
        Assert.False(GameManager.Instance.CheckIsDowned(path));
        app.Server.Files[xml] = bytes;
        app.Click(Ar + "/Childs/panelChild/0");
        Assert.True(app.Until(() => File.Exists(Util.DataPath + xml) && Idle()));
        Assert.True(GameManager.Instance.CheckIsDowned(path));
    }

    [Fact]
    public void ABookOfTwentyOneFilesEndsItsProgress()
    {
        using var app = Enter("guest");
        OpenList(app, "ar", Ar);
        string path = ValueSet.getAbPath(ValueSet.DynaMode.AR, 0, 0);
        // 21 files: the steps of 1/22 add up to a little less than one
        var list = System.Text.Encoding.UTF8.GetString(app.Server.Files[path + "files.txt"]);
        // Each line is "name|md5"; the added entries reuse the md5 of the first line and the bytes
        // of bear.unity3d.
        string md5 = list.Split('\n')[0].Split('|')[1];
        // The list ends with a newline, so Split gives one more element than there are lines; with
        // 3 lines it yields 4, pages 4 to 21 are added, and the list ends with 21 entries.
        for (int i = list.Split('\n').Length; i < 22; i++)
        {
            app.Server.Files[path + "page" + i + ".unity3d"] = app.Server.Files[path + "bear.unity3d"];
            list += "page" + i + ".unity3d|" + md5 + "\n";
        }
        app.Server.Files[path + "files.txt"] = System.Text.Encoding.UTF8.GetBytes(list);
        app.Click(Ar + "/Childs/panelChild/0");
        Assert.True(app.Until(() => File.Exists(Util.DataPath + path + "files.txt") && Idle()));
        Assert.True(GameManager.Instance.CheckIsDowned(path));
        // All 21 entries reach the local files.txt, and the book counts as downloaded.
        Assert.Equal(21, File.ReadAllLines(Util.DataPath + path + "files.txt").Length);
    }

    [Fact]
    public void TheEnergyStationHighlightsTheTappedTileAndDownloadsItOnce()
    {
        using var app = Enter("guest");
        app.RealTime = true;    // the tiles' 0.1 s polls as often as in the host while the download is held
        Assert.True(app.Until(() => Idle()));
        // the station's series, as they come from outside the scripts (ValueSet.mSeriAndEnery), on the server's energy folders
        var forest = new DotaMsgData.MSerial { Name = "能量森林", ABABPath = "Energy/forest" };
        forest.energys.Add(new DotaMsgData.EnergyItem { ABPath = "Energy/forest/dawn", ChildSerilName = "森林晨曦", Image = "c_dawn.png", ImageMain = "m_dawn.png", Scence = "Dawn" });
        forest.energys.Add(new DotaMsgData.EnergyItem { ABPath = "Energy/forest/night", ChildSerilName = "森林之夜", Image = "c_night.png", ImageMain = "m_night.png", Scence = "Night" });
        // Replaces the station's data with one series of two items, dawn and night.
        ValueSet.mSeriAndEnery = new DotaMsgData.SerialAndLadnEnergy();
        ValueSet.mSeriAndEnery.mserials.Add(forest);
        const string En = "UI/Energy/Childs/panelChild/";
        Singleton<UIManager>.Instance.HideUIPanel(Home);
        Singleton<UIManager>.Instance.ShowUIPanel("UI/Energy");    // as the quiz islands' way to the station (Land.transClick) does
        Assert.True(app.Until(() => Screens.Find(En + "1") != null && Idle()));
        app.Step(1);
        // On opening, the first tile is picked and its name is shown on the main panel.
        Assert.True(On(app, En + "0/Picked") && !On(app, En + "1/Picked"));
        Assert.Equal("森林晨曦", Text(app, "UI/Energy/main/Name"));

        // A concurrent queue, since served requests may be logged from the file threads.
        var served = new System.Collections.Concurrent.ConcurrentQueue<string>();
        app.Server.Log = served.Enqueue;
        string url = AppConst.WebUrl + "Energy/forest/night/";
        lock (GameManager.Instance.downloadProgress)    // the file threads wait: the download stays in progress
        {
            app.Click(En + "1");
            Assert.True(app.Until(() => Downloading(url)));
            // A second tap on the tile whose download is running must not start another one.
            app.Click(En + "1");
            app.Step(1);
        }
        Assert.True(app.Until(() => Idle()));
        // files.txt of the night item was served only once, so the second tap did not download
        // again.
        Assert.Single(served, l => l.StartsWith("file Energy/forest/night/files.txt"));
        Assert.True(On(app, En + "1/Picked") && !On(app, En + "0/Picked"));
        Assert.Equal("森林之夜", Text(app, "UI/Energy/main/Name"));
    }
}
