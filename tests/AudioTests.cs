/*
 * Tests for the two audio book screens (ZhiYin and BanDu): playing, seeking and skipping tracks,
 * the locked tracks, unlocking by code or by a WeChat order, and the purchase history. LogIn and
 * AsGuest bring the app to the logged-in home screen. OpenBook then opens a book and waits for its
 * track list, and Order goes on from there to a pending order on the server. A payment only counts
 * once the test marks the order paid and then sends the pay panel the OnOk message.
 */
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Audio books (ZhiYin, BanDu), unlocking a locked book by code or by paying, the purchase history.</summary>
public class AudioTests
{
    /// <summary>
    /// Path prefix of the ZhiYin screen; the BanDu screen has the same layout under its own name.
    /// </summary>
    const string Zy = "UI/ZhiYinBookDynamic/";

    // a guardian with an account on the server (setup), logged in through the login screen
    static GameServer.User LogIn(App app)
    {
        var u = new GameServer.User { Id = app.Server.State.NextId(), Phone = "13800000001", Pass = "abc123", Name = "爸爸", Role = GameServer.State.GuardianRole };
        app.Server.State.Users.Add(u);
        Assert.True(app.Until(() => app.Shown("UI/MainScene_begin")));
        app.Click("UI/MainScene_begin/BeginBtn");
        Assert.True(app.Until(() => app.Shown("UI/ChooseUserGuest")));
        app.Click("UI/ChooseUserGuest/login");
        Assert.True(app.Until(() => app.Shown("UI/MainScene")));
        app.Click("UI/MainScene/BackGround/_Login");
        Assert.True(app.Until(() => app.Shown("UI/Login")));
        app.Type("UI/Login/BackGround/Panel/Phone", u.Phone);
        app.Type("UI/Login/BackGround/Panel/Pass", u.Pass);
        app.Click("UI/Login/BackGround/Panel/Next");
        Assert.True(app.Until(() => app.Shown("UI/FamilyInterface")));
        app.Click("UI/FamilyInterface/mback");
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain")));
        return u;
    }

    static void AsGuest(App app)
    {
        Assert.True(app.Until(() => app.Shown("UI/MainScene_begin")));
        app.Click("UI/MainScene_begin/BeginBtn");
        Assert.True(app.Until(() => app.Shown("UI/ChooseUserGuest")));
        app.Click("UI/ChooseUserGuest/Guest");
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain")));
    }

    // opens the audio books on a book (its index in the first series) and waits for its track list
    static void OpenBook(App app, int book, string screen = "zhiyin")
    {
        // Both books' data must have loaded before the screen can build its lists.
        Assert.True(app.Until(() => ValueSet.mZhiYinDatas != null && ValueSet.mBanDuDatas != null));
        app.Click("UI/LoginedMain/" + screen);
        var s = screen == "zhiyin" ? Zy : "UI/BanDuBookDynamic/";
        Assert.True(app.Until(() => app.Shown(s.TrimEnd('/')) && Track(app, 1, s) != null && Track(app, 1, s).activeInHierarchy));
        app.Step(1);  // the lists are built up to three times in the first 0.5 s (OnShow from the show and from Update, then the series)
        if (book == 0) return;
        var first = Track(app, 0, s).transform.Find("Txt").GetComponent<Text>().text;
        app.Click(s + "Childs/panelChild/" + book);
        Assert.True(app.Until(() => Track(app, 0, s) != null && Track(app, 0, s).transform.Find("Txt").GetComponent<Text>().text != first));
    }

    /// <summary>
    /// Screens.Find gives null while the track is not built, which is why the callers test for null
    /// first.
    /// </summary>
    static GameObject Track(App app, int i, string s = Zy) => Screens.Find(s + "Audios/panelAudios/" + i);

    static MediaPlayer Player(App app) => app.Object(Zy + "mMediaSet/mPlayer").GetComponent<MediaPlayer>();

    static string Label(App app) => Text(app, Zy + "mMediaSet/showTime");

    // ticks "pay" in the unlock dialog of the locked track 1 of book 1, OK, then WeChat pay: the order reaches the pay URL
    static GameServer.Order Order(App app)
    {
        app.Server.ListenPay(8058);
        OpenBook(app, 1);
        app.Click(Zy + "Audios/panelAudios/1");
        Assert.True(app.Until(() => On(app, Tip + "payChoice")));
        app.Click(Tip + "payChoice/checkBtn");
        app.Click(Tip + "payChoice/OK");
        Assert.True(app.Until(() => On(app, Tip + "payPanel")));
        // The price is shown as "2.00" while the order's Fee is 200, so the fee is kept in
        // hundredths: 200 / 100 = 2.00.
        Assert.Equal("2.00", Text(app, Tip + "payPanel/payValue"));
        app.Click(Tip + "payPanel/wxPay");
        Assert.True(app.Until(() => app.Server.State.Orders.Count == 1));
        var o = app.Server.State.Orders.Values.Single();
        Assert.Equal(200, o.Fee);
        Assert.False(o.Paid);
        return o;
    }

    // what the pay plug-in would call when its payment ends (it never does here)
    static void PlugInReports(App app) => app.Object(Tip + "payPanel/mWXpay").SendMessage("OnOk", "0");

    [Fact]
    public void AudioBookPlaysPausesSkipsSeeksShowsDetailAndPausesWhenLeft()
    {
        using var app = new App();
        AsGuest(app);
        OpenBook(app, 0);
        Assert.Equal("唐诗", Text(app, Zy + "Serials/panelSer/0/Name"));
        Assert.Equal("静夜思", Text(app, Zy + "Childs/panelChild/1/Name"));
        Assert.Equal("春晓 讲解", Text(app, Zy + "Audios/panelAudios/1/Txt"));
        Assert.False(Player(app).Control.IsPlaying());

        app.Click(Zy + "Audios/panelAudios/1");
        // The track path is built on AppConst.WebUrl; track 1 of book 0 is chunxiao_2.
        Assert.Equal(LuaFramework.AppConst.WebUrl + "zhiying/tangshi/chunxiao/chunxiao_2.mp3", Player(app).m_VideoPath);
        // The label reads elapsed/total, so 00:01/01:00 means one second into a one-minute track.
        Assert.True(app.Until(() => Label(app) == "00:01/01:00"));
        Assert.True(On(app, Zy + "Audios/panelAudios/1/Play"));
        app.Click(Zy + "Transport/pauseOrplay");
        // While paused the time must not move over a one-second step.
        var t = Player(app).Control.GetCurrentTimeMs();
        app.Step(1);
        Assert.Equal(t, Player(app).Control.GetCurrentTimeMs());
        app.Click(Zy + "Transport/pauseOrplay");
        Assert.True(app.Until(() => Player(app).Control.GetCurrentTimeMs() > t));

        // the slider: pressed, moved to the middle, released = a seek to 00:30, playing on
        app.Type(Zy + "mMediaSet/mSlider", "0.5");
        app.Step(0.5f);
        Assert.StartsWith("00:30/", Label(app));
        Assert.True(Player(app).Control.IsPlaying());
        // dragged back to the very start: it plays again from 00:00
        app.Type(Zy + "mMediaSet/mSlider", "0");
        app.Step(0.5f);
        Assert.StartsWith("00:00/", Label(app));

        // Previous from track 1 goes to track 0 (chunxiao_1), and its Play marker is shown.
        app.Click(Zy + "Transport/Prevouse");
        Assert.EndsWith("chunxiao_1.mp3", Player(app).m_VideoPath);
        Assert.True(On(app, Zy + "Audios/panelAudios/0/Play"));
        app.Click(Zy + "Transport/Next");
        Assert.EndsWith("chunxiao_2.mp3", Player(app).m_VideoPath);

        app.Click(Zy + "outDetail");
        Assert.True(app.Until(() => app.Object(Zy + "outDetai/panel/ImgDetail").GetComponent<Image>().sprite != null));
        app.Click(Zy + "outDetai/panel/close");
        Assert.True(app.Until(() => !On(app, Zy + "outDetai")));

        // Playing resumes after the detail closes; leaving the screen must pause it.
        Assert.True(app.Until(() => Player(app).Control.IsPlaying()));
        app.Click(Zy + "mBack");
        Assert.True(app.Until(() => app.Shown("UI/LoginedMain")));
        Assert.False(Player(app).Control.IsPlaying());

        OpenBook(app, 0, "bandu");
        // The BanDu screen is opened the same way, on its own data.
        Assert.Equal("第二章", Text(app, "UI/BanDuBookDynamic/Audios/panelAudios/1/Txt"));
    }

    [Fact]
    public void TappingTheCoverAgainWhileItsBookDownloadsDoesNotStartItAgain()
    {
        using var app = new App();
        AsGuest(app);
        OpenBook(app, 0);
        app.RealTime = true;    // the lists' 0.1 s polls as often as in the host while the download is held
        Assert.True(app.Until(Idle));
        // The local folder of book 0 of series 0 of the ZhiYin mode, which is also its path under
        // WebUrl.
        string dir = ValueSet.getAbPath(ValueSet.DynaMode.zhiying, 0, 0);
        var served = new System.Collections.Concurrent.ConcurrentQueue<string>();
        // Every path the server serves is queued, to count the fetches of the book's file list.
        app.Server.Log = served.Enqueue;
        lock (GameManager.Instance.downloadProgress)    // the file threads wait: the download stays in progress
        {
            app.Click(Zy + "mainImage");
            Assert.True(app.Until(() => Downloading(LuaFramework.AppConst.WebUrl + dir)));
            // The two extra taps come while the download is still held, so they must not start
            // another one.
            app.Click(Zy + "mainImage");
            app.Click(Zy + "mainImage");
            app.Step(1);
        }
        Assert.True(app.Until(Idle));
        // The book's files.txt was served exactly once.
        Assert.Single(served, l => l.StartsWith("file " + dir + "files.txt"));
    }

    [Fact]
    public void ALockedTrackIsNotPlayedAndGuestsAreAskedToLogIn()
    {
        using var app = new App();
        AsGuest(app);
        OpenBook(app, 1);
        // Only track 1 of this book is locked.
        Assert.True(On(app, Zy + "Audios/panelAudios/1/Lock"));
        Assert.False(On(app, Zy + "Audios/panelAudios/0/Lock"));
        var before = Player(app).m_VideoPath;
        app.Click(Zy + "Audios/panelAudios/1");
        // A guest is asked to log in instead of being shown the unlock dialog, and the track is
        // not loaded.
        Assert.Equal("请先登录！", Text(app, Tip + "tip/txtContent"));
        Assert.False(On(app, Tip + "payChoice"));
        Assert.Equal(before, Player(app).m_VideoPath);
        Assert.False(On(app, Zy + "Audios/panelAudios/1/Play"));
    }

    [Fact]
    public void UnlockingByCodeOpensTheBooksLockedTracks()
    {
        using var app = new App();
        var u = LogIn(app);
        OpenBook(app, 1);
        app.Click(Zy + "Audios/panelAudios/1");
        Assert.True(app.Until(() => On(app, Tip + "payChoice")));
        Assert.Equal("2.00", Text(app, Tip + "payChoice/starValue"));
        // A right code unlocks track 1 of book 0 in "zhiyin", the entry the server adds to the
        // user's Unlocks.
        app.Type(Tip + "payChoice/codeGet", "ZY-1102-1");
        app.Click(Tip + "payChoice/OK");
        Assert.True(app.Until(() => On(app, Tip + "paySuc")));
        Assert.Contains(("zhiyin", 0, 1), u.Unlocks);
        // The lock marker goes away while the success dialog is still open.
        Assert.True(app.Until(() => Track(app, 1) != null && !On(app, Zy + "Audios/panelAudios/1/Lock")));
        app.Click(Tip + "paySuc/OK");
        app.Click(Zy + "Audios/panelAudios/1");
        Assert.EndsWith("jingyesi_2.mp3", Player(app).m_VideoPath);
    }

    [Fact]
    public void AWrongCodeIsRefused()
    {
        using var app = new App();
        var u = LogIn(app);
        OpenBook(app, 1);
        app.Click(Zy + "Audios/panelAudios/1");
        Assert.True(app.Until(() => On(app, Tip + "payChoice")));
        // A wrong code opens the wrong-code dialog and leaves the track locked.
        app.Type(Tip + "payChoice/codeGet", "ZY-0000");
        app.Click(Tip + "payChoice/OK");
        Assert.True(app.Until(() => On(app, Tip + "wrongCode")));
        app.Click(Tip + "wrongCode/OK");
        Assert.Empty(u.Unlocks);
        Assert.True(On(app, Zy + "Audios/panelAudios/1/Lock"));
    }

    [Fact]
    public void PayingSendsTheOrderToThePayUrlAndAnUnpaidOrderIsRefused()
    {
        using var app = new App();
        var u = LogIn(app);
        var o = Order(app);
        Assert.Equal(u.Id, o.UserId);
        // the plug-in stand-in answers nothing: no payment, no unlock request
        app.Step(1);
        Assert.True(On(app, Tip + "payPanel"));
        PlugInReports(app);
        // Reported as done while the order is unpaid, the pay panel shows an error and no unlock
        // or payment is recorded.
        Assert.True(app.Until(() => On(app, Tip + "payErr")));
        Assert.Empty(u.Unlocks);
        Assert.Empty(u.Payments);
    }

    [Fact]
    public void AnOrderPaidByTheTestUnlocksOnceAndIsRecorded()
    {
        using var app = new App();
        var u = LogIn(app);
        var o = Order(app);
        // MarkPaid returns true for the pending order; only after this does the report count.
        Assert.True(app.Server.MarkPaid(o.Id));
        PlugInReports(app);
        Assert.True(app.Until(() => On(app, Tip + "paySuc")));
        Assert.Contains(("zhiyin", 0, 1), u.Unlocks);
        // The order is marked used once it has unlocked, and the payment is recorded with the name
        // of the book bought.
        Assert.True(o.Used);
        Assert.Equal("静夜思", u.Payments.Single().jiemu);
    }

    [Fact]
    public void ThePurchaseHistoryListsTheUsersPayments()
    {
        using var app = new App();
        var u = LogIn(app);
        // Payments added straight to the user are what the server sends back for the history.
        u.Payments.Add(new DotaMsgData.PayDetailItem { time = "2026-12-01 10:00", model = "知音", lanmu = "唐诗", jiemu = "静夜思", paycount = "2.00" });
        u.Payments.Add(new DotaMsgData.PayDetailItem { time = "2026-12-02 11:00", model = "伴读", lanmu = "童话故事", jiemu = "三只小猪", paycount = "5.00" });
        OpenBook(app, 1);
        app.Click(Zy + "Audios/panelAudios/1");
        Assert.True(app.Until(() => On(app, Tip + "payChoice")));
        app.Click(Tip + "payChoice/history");
        Assert.True(app.Until(() => Screens.Find(Tip + "payDetail/panelShow/1") != null));
        // Rows follow the order the payments were added: row 1 is the second payment, row 0 the
        // first at "2.00".
        Assert.Equal("三只小猪", Text(app, Tip + "payDetail/panelShow/1/child"));
        Assert.Equal("2.00", Text(app, Tip + "payDetail/panelShow/0/money"));
        app.Click(Tip + "payDetail/Close");
        // Close hides the history at once.
        Assert.False(On(app, Tip + "payDetail"));
    }

    [Fact]
    public void APurchaseHistoryOfMoreThanFiveStaysInPlaceWhenOpenedAgain()
    {
        using var app = new App();
        var u = LogIn(app);
        // Seven payments give rows 0 to 6, more than the five the test name mentions.
        for (int i = 0; i < 7; i++)
            u.Payments.Add(new DotaMsgData.PayDetailItem { time = "2026-12-0" + (i + 1) + " 10:00", model = "知音", lanmu = "唐诗", jiemu = "静夜思", paycount = "2.00" });
        OpenBook(app, 1);
        app.Click(Zy + "Audios/panelAudios/1");
        Assert.True(app.Until(() => On(app, Tip + "payChoice")));
        app.Click(Tip + "payChoice/history");
        Assert.True(app.Until(() => Screens.Find(Tip + "payDetail/panelShow/6") != null));
        var panel = app.Object(Tip + "payDetail/panelShow").GetComponent<RectTransform>();
        var first = panel.anchoredPosition;
        var item = Screens.Find(Tip + "payDetail/panelShow/6");
        app.Click(Tip + "payDetail/Close");
        app.Click(Tip + "payChoice/history");
        // Reopening builds new rows (row 6 is a different object), yet the list keeps the position
        // it had.
        Assert.True(app.Until(() => Screens.Find(Tip + "payDetail/panelShow/6") is GameObject again && again != item));
        Assert.Equal(first, panel.anchoredPosition);
    }
}
