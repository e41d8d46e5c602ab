/*
 * Runs the client's content scenes in-process and checks what they do. Each test fills the
 * catalogue and login state in ValueSet. It then registers a scene builder with FrameDriver, which
 * creates inactive GameObjects, writes their serialized fields through Scenes.Set and activates
 * the root last. Finally it loads the scene and clicks through it with UserInput. Assertions read
 * the live hierarchy and the App's server state (user lands, energy records, AR reads, request log
 * lines), polling with app.Until because the server side updates over later frames.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using DotaMsgData;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Content scenes come in asset bundles (art, not rebuilt): each test builds the objects such a scene holds,
/// with the serialized values the editor would have set, and registers it by the scene name the data gives.
/// </summary>
public class ContentSceneTests
{
    // One series: energy item 0 plays scene "E0"; land 0 asks nine questions "q0".."q8", one scene each.
    static void Catalogue()
    {
        // There is only one serial, one energy item and one land, so every (0, 0) key that the
        // tests look up in a user's records must come from this catalogue.
        var serial = new MSerial { Name = "s0" };
        serial.energys.Add(new EnergyItem { ABPath = "energy/e0", Scence = "E0" });
        var land = new LandItem { ABPath = "land/l0" };
        for (int i = 0; i < 9; i++) land.questions.Add(new LandQuestion { Scene = "q" + i });
        serial.newlands.Add(land);
        // Replaces the whole catalogue, so series left over from an earlier test are gone.
        ValueSet.mSeriAndEnery = new SerialAndLadnEnergy();
        ValueSet.mSeriAndEnery.mserials.Add(serial);
    }

    // A logged-in user as the client holds it after login (role Child or Guardian).
    static GameServer.User User(App app, string role)
    {
        // The Id comes from the same State.NextId counter as every other account made in this App.
        var u = new GameServer.User { Id = app.Server.State.NextId(), Name = "u", Role = role };
        app.Server.State.Users.Add(u);
        // These two values are the client's login state, built from the server's own user record.
        // Calling User again overwrites them, so the latest user becomes the one the scenes see.
        ValueSet.TempUserId = u.Id;
        ValueSet.Temp_Login = app.Server.State.Info(u);
        return u;
    }

    /// <summary>
    /// Objects start inactive so that component Awake/OnEnable do not run before the test has set
    /// their fields. Children switched on while the root is still off stay inactive in the
    /// hierarchy until the root is activated last.
    /// </summary>
    static GameObject Obj(string name, Transform parent, params Type[] comps)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        foreach (var t in comps) go.AddComponent(t);
        return go;
    }

    static void Set(object target, string field, object value) => Scenes.Set(target, field, value);

    static void Load(App app, string scene)
    {
        SceneManager.LoadScene(scene);
        Entered(app, scene);
    }

    static void Entered(App app, string scene)
    {
        // Entered is also called on its own when a click, not LoadScene, moves to the next scene.
        // Until returning false here fails the test.
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == scene));
        FrameDriver.Step(1f / 30); // Start runs in the frame after the load
    }

    /// <summary>
    /// Reaching KJ counts only once its begin panel is shown, not just when the scene name matches.
    /// </summary>
    static bool BackInKJ(App app) => app.Until(() => SceneManager.GetActiveScene().name == "KJ" && app.Shown("UI/MainScene_begin"));

    // The quiz scene: presenter sound, two choices (A right), highlights, back button, the four tips with OK buttons.
    static void Quiz(string scene) => FrameDriver.RegisterScene(scene, () =>
    {
        // Every tip, button and highlight is a child of this root, so paths like
        // "Quiz/tipRight/OK" resolve.
        var root = Obj("Quiz", null, typeof(AudioSource), typeof(LandSound), typeof(MessageLand), typeof(QuSet));
        var sound = root.GetComponent<LandSound>();
        Set(sound, "maudio", root.GetComponent<AudioSource>());
        sound.qu = new AudioClip(); sound.right = new AudioClip(); sound.wrong = new AudioClip();
        sound.chioes = new[] { new AudioClip(), new AudioClip() };
        var land = root.GetComponent<MessageLand>();
        // Each tip itself stays inactive and only its OK button is switched on. GameObject.Find
        // skips inactive objects, so "Quiz/tipRight" is found only after MessageLand shows it.
        foreach (var f in new[] { "tipRight", "tipWrong", "tipAllRight", "tipMoreEnergy" })
        {
            var tip = Obj(f, root.transform);
            var ok = Obj("OK", tip.transform, typeof(Button));
            // The handler goes through the singleton instance, and each iteration's lambda
            // captures its own tip.
            ok.GetComponent<Button>().onClick.AddListener(() => Singleton<MessageLand>.Instance.OnClick(tip));
            ok.SetActive(true);
            Set(land, f, tip);
        }
        var qu = root.GetComponent<QuSet>();
        var a = Obj("A", root.transform, typeof(Button)); var b = Obj("B", root.transform, typeof(Button));
        var back = Obj("back", root.transform, typeof(Button));
        // Answer is button A, which makes A the right choice and B the wrong one.
        Set(qu, "Answer", a.GetComponent<Button>());
        Set(qu, "back", back.GetComponent<Button>());
        Set(qu, "chioces", new[] { a.GetComponent<Button>(), b.GetComponent<Button>() });
        // The highlights stay inactive until the scene turns them on. The test waits for shakeB to
        // be found as the sign that both choices have been read.
        Set(qu, "shakes", new[] { Obj("shakeA", root.transform), Obj("shakeB", root.transform) });
        foreach (var go in new[] { a, b, back }) go.SetActive(true);
        root.SetActive(true);
    });

    static void Click(string path) => Assert.Null(UserInput.Click(GameObject.Find(path)));

    [Fact]
    public void QuizRightAnswerGoesOnAndAWrongOneKeepsTheLevelAndGoesBack()
    {
        using var app = new App();
        Catalogue();
        var kid = User(app, GameServer.State.ChildRole);
        // The visit starts from level 1; a wrong answer later must leave the stored level at this
        // value.
        ValueSet.LandLevelTemp = 1;
        // q1 is registered too, because confirming a right answer on q0 moves on to the next
        // question's scene.
        Quiz("q0"); Quiz("q1");
        Load(app, "q0");
        // the question is read, then each choice with its highlight
        var presenter = GameObject.Find("AnswerPrefeb(Clone)").GetComponentInChildren<Animator>();
        Assert.True(presenter.GetCurrentAnimatorStateInfo(0).IsName("shuohua"));
        Assert.True(app.Until(() => GameObject.Find("Quiz/shakeB") != null));
        Click("Quiz/A");
        Assert.True(GameObject.Find("Quiz/tipRight") != null);
        Assert.True(presenter.GetCurrentAnimatorStateInfo(0).IsName("right"));
        Assert.Equal(0, ValueSet.LandLevelNow);
        Click("Quiz/tipRight/OK");
        // No LoadScene call here: the OK handler itself loads q1, so the test only waits for it.
        Entered(app, "q1");
        Click("Quiz/B");
        Assert.True(GameObject.Find("Quiz/tipWrong") != null);
        // 633 "keep": the land stays at the level this visit started from, its stone is spent
        Assert.True(app.Until(() => kid.Lands.TryGetValue((0, 0), out var l) && l.level == 1));
        Click("Quiz/tipWrong/OK");
        Assert.True(BackInKJ(app));
    }

    [Fact]
    public void QuizCheckpointsAtEachThirdGiveEnergyAndTheLastAnswerEndsTheLand()
    {
        using var app = new App();
        Catalogue();
        var kid = User(app, GameServer.State.ChildRole);
        // (question, level the visit started from, tip, level stored)
        foreach (var (q, from, tip, stored) in new[] { ("q2", 0, "tipMoreEnergy", 3), ("q5", 3, "tipMoreEnergy", 6), ("q8", 6, "tipAllRight", 8) })
        {
            ValueSet.LandLevelTemp = from;
            Quiz(q);
            // Each pass loads a fresh scene, so the tip left open by the previous pass is never
            // confirmed.
            Load(app, q);
            Click("Quiz/A");
            Assert.True(GameObject.Find("Quiz/" + tip) != null, q);
            Assert.True(app.Until(() => kid.Lands.TryGetValue((0, 0), out var l) && l.level == stored), q);
        }
        // Only the last tip is confirmed; its OK must lead back to KJ.
        Click("Quiz/tipAllRight/OK");
        Assert.True(BackInKJ(app));
    }

    // An energy page whose button ends the content ("end").
    static void EnergyPage(string scene) => FrameDriver.RegisterScene(scene, () =>
    {
        var btn = Obj("Next", null, typeof(Button), typeof(NextBtn));
        // The value "end" makes the button finish the content instead of naming another page.
        Set(btn.GetComponent<NextBtn>(), "next", "end");
        btn.SetActive(true);
    });

    [Fact]
    public void EnergyPageEndRecordsAChildsEnergyAndReturnsToKJThroughLoad()
    {
        using var app = new App();
        Catalogue();
        var kid = User(app, GameServer.State.ChildRole);
        EnergyPage("E0");
        Load(app, "E0");
        Click("Next");
        // The way back passes through the Load scene before KJ.
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "Load"));
        Assert.True(BackInKJ(app));
        // A child's reading writes both an energy record and a stone for the same (serial, energy)
        // key.
        Assert.True(app.Until(() => kid.EnergyDone.Contains((0, 0)) && kid.Stones.Contains((0, 0))));
        // a guardian reads without a record
        var guardian = User(app, GameServer.State.GuardianRole);
        Load(app, "E0");
        Click("Next");
        Assert.True(BackInKJ(app));
        Assert.Empty(guardian.EnergyDone);
    }

    [Fact]
    public void ARPageReportsTheBookOnceWhenItsContentShows()
    {
        using var app = new App();
        var reader = User(app, GameServer.State.ChildRole);
        var sent = new ConcurrentQueue<string>();
        // Every line the server receives is queued so the test can count the report lines.
        app.Server.Log = sent.Enqueue;
        // Serial 1 and child 2 are the pair expected later in ArRead.
        ValueSet.serialClicked[ValueSet.DynaMode.AR] = 1; ValueSet.childClicked[ValueSet.DynaMode.AR] = 2; // the book picked in the list
        Renderer model = null;
        FrameDriver.RegisterScene("AR1", () =>
        {
            var root = Obj("ARRoot", null, typeof(EndReadAr));
            var child = Obj("Model", root.transform);
            model = child.AddComponent<Renderer>();
            model.enabled = false; // hidden until the marker is seen
            child.SetActive(true);
            root.SetActive(true);
        });
        Load(app, "AR1");
        // A full second with the model hidden must produce no read record.
        app.Step(1);
        Assert.Empty(reader.ArRead);
        model.enabled = true; // the tracker found the marker
        Assert.True(app.Until(() => reader.ArRead.Contains((1, 2))));
        // Two more seconds with the model visible still yield a single report line, so the report
        // is not repeated every frame.
        app.Step(2);
        Assert.Single(sent, l => l.StartsWith("651 "));
    }

    // The advert scene in front of energy page "E0".
    static void Advert() => FrameDriver.RegisterScene("AD", () =>
    {
        var go = Obj("Main", null, typeof(Main));
        // Scence1 names the scene that the advert leads to.
        Set(go.GetComponent<Main>(), "Scence1", "E0");
        go.SetActive(true);
    });

    [Fact]
    public void AdvertIsSkippedWhenTheEnergyIsRecordedElseItReturnsToKJAfterFiveSeconds()
    {
        using var app = new App();
        Advert(); EnergyPage("E0");
        ValueSet.SerialSelect = 0; ValueSet.ChildSerialSelect = 0;   // as the energy screen keeps its pick
        ValueSet.energyAD = new Res_EnergyDataList();
        // An entry matching serial 0 and child serial 0 means the energy is already recorded, so
        // the advert goes straight to E0.
        ValueSet.energyAD.datas.Add(new Res_EnergyData { serial = 0, childSerial = 0 });
        Load(app, "AD");
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "E0"));
        // Without the record, the advert scene has to wait instead.
        ValueSet.energyAD.datas.Clear();
        Load(app, "AD");
        // After 4.5 s the advert is still active; only after the five seconds does it move on
        // through Load to KJ.
        app.Step(4.5f);
        Assert.Equal("AD", SceneManager.GetActiveScene().name);
        Assert.True(app.Until(() => SceneManager.GetActiveScene().name == "Load"));
        Assert.True(BackInKJ(app));
    }

    [Fact]
    public void ATipShownByAnotherTipsCallbackRunsItsOwnCallback()
    {
        using var app = new App();
        Catalogue();
        User(app, GameServer.State.ChildRole);
        ValueSet.LandLevelTemp = 1;
        Quiz("q0");
        Load(app, "q0");
        var land = Singleton<MessageLand>.Instance;
        bool second = false;
        // The second Show is made from inside the first tip's callback, which is the nesting under
        // test.
        land.Show(land.tipRight, () => land.Show(land.tipWrong, () => second = true));
        // Confirming tipRight runs its callback, which opens tipWrong with the flag-setting
        // callback.
        Click("Quiz/tipRight/OK");
        Assert.True(GameObject.Find("Quiz/tipWrong") != null);
        Click("Quiz/tipWrong/OK");
        Assert.True(second);
    }

    // A talking page: the narration, the lines of characters five and six, their buttons; character one is there, five and six are not.
    [Fact]
    public void ALineButtonWhoseCharacterIsAbsentPlaysItsLineWithoutErrors()
    {
        using var app = new App();
        var log = new ConcurrentQueue<string>();
        // FrameDriver's log is captured so any logged exception fails the test at the end.
        FrameDriver.Log = log.Enqueue;
        FrameDriver.RegisterScene("Talk", () =>
        {
            var root = Obj("Talk", null);
            foreach (var name in new[] { "sound", "answer5", "answer6" })
            {
                var source = Obj(name, root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
                source.clip = new AudioClip();
                // Only the narration plays on awake; the two answer sources wait for their
                // buttons.
                source.playOnAwake = name == "sound";
                source.gameObject.SetActive(true);
            }
            // Only character one exists, so the buttons for five and six find no character to
            // animate.
            Obj("role1", root.transform, typeof(Animator)).SetActive(true);
            Obj("b5", root.transform, typeof(Button), typeof(buttona5)).SetActive(true);
            Obj("b6", root.transform, typeof(Button), typeof(buttona6)).SetActive(true);
            root.SetActive(true);
        });
        Load(app, "Talk");
        foreach (var n in new[] { "5", "6" })
        {
            Click("Talk/b" + n);
            // Each button stops the narration and starts its own line.
            Assert.False(GameObject.Find("Talk/sound").GetComponent<AudioSource>().isPlaying);
            Assert.True(GameObject.Find("Talk/answer" + n).GetComponent<AudioSource>().isPlaying);
            app.Step(0.5f);
        }
        // Errors from the absent characters would appear as "Exception" log lines.
        Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
    }

    // The home character: boy shown, girl hidden, the swap and outfit buttons.
    [Fact]
    public void TheOutfitButtonDuringACharacterSwapLeavesTheWalkToItsEnd()
    {
        using var app = new App();
        ChildSet kids = null;
        FrameDriver.RegisterScene("Kids", () =>
        {
            var root = Obj("Kids", null, typeof(ChildSet));
            Obj("Camera", root.transform, typeof(Camera)).SetActive(true);
            // Builds a character with its Animator and two outfit anchors; only the boy is
            // activated, so the girl starts hidden.
            ModelInfo Model(string name)
            {
                var m = Obj(name, root.transform, typeof(Animator), typeof(ModelInfo)).GetComponent<ModelInfo>();
                m.mAnimator = m.GetComponent<Animator>();
                m.fuzh1 = Obj("fuzh1", m.transform).transform;
                m.fuzh2 = Obj("fuzh2", m.transform).transform;
                return m;
            }
            var boy = Model("boy");
            boy.gameObject.SetActive(true);
            kids = root.GetComponent<ChildSet>();
            Set(kids, "boy", boy);
            Set(kids, "girl", Model("girl"));
            // The boy is the character in control at the start, matching the one that is shown.
            Set(kids, "activeAnimator", boy);
            foreach (var (field, name) in new[] { ("changeClotheBtn", "cloth"), ("changeHero", "hero") })
            {
                var btn = Obj(name, root.transform, typeof(Button));
                Set(kids, field, btn.GetComponent<Button>());
                btn.SetActive(true);
            }
            root.SetActive(true);
        });
        Load(app, "Kids");
        Click("Kids/hero");
        app.Step(1); // the boy turns (0.6 s), then the girl walks in (3 s)
        Assert.Equal(ChildSet.stateChild.walk, kids.mstateChild);
        Click("Kids/cloth");
        app.Step(2); // the outfit's 1.8 s are over, the walk is not
        Assert.Equal(ChildSet.stateChild.walk, kids.mstateChild);
        // Worked timing: turn 0.6 s plus walk 3 s ends at 3.6 s, so the state reads walk at 3 s
        // and idle at 4 s, whatever the outfit did meanwhile.
        app.Step(1);
        Assert.Equal(ChildSet.stateChild.idle, kids.mstateChild);
    }

    // An AR page whose dataset (SetTar, or SetTarList with one target) is the book "bear" of the download root.
    static void ArPage(App app, bool list) => FrameDriver.RegisterScene("ARB", () =>
    {
        // The flag chooses between the single-target and the list-of-targets component; both get
        // the same field names.
        var root = Obj("Tar", null, list ? typeof(SetTarList) : typeof(SetTar));
        var tar = root.GetComponent(list ? typeof(SetTarList) : typeof(SetTar));
        Set(tar, "ulr", app.Server.BaseUrl + "files");
        Set(tar, "path", "Ar/animal/bear");
        Set(tar, "xmlName", "bear");
        var model = Obj("Model", root.transform);
        Set(tar, "pre", list ? new System.Collections.Generic.List<GameObject> { model } : model);
        Set(tar, "trackName", list ? new System.Collections.Generic.List<string> { "bear" } : (object)"bear");
        root.SetActive(true);
    });

    /// <summary>
    /// Each case removes one of the two dataset files on the first visit, for both component kinds.
    /// </summary>
    [Theory]
    [InlineData(".dat", false)]
    [InlineData(".xml", false)]
    [InlineData(".dat", true)]
    [InlineData(".xml", true)]
    public void ADatasetFileThatFailedIsFetchedAgainOnTheNextVisit(string failed, bool list)
    {
        using var app = new App();
        var got = new ConcurrentQueue<string>();
        app.Server.Log = got.Enqueue;
        // The server key and the local copy share the folder "Ar/animal/bear". The local files sit
        // under app.Data/game with the extension added later.
        string file = "Ar/animal/bear/bear" + failed, local = System.IO.Path.Combine(app.Data, "game", "Ar/animal/bear", "bear");
        var bytes = app.Server.Files[file];
        // With the file removed, the server cannot serve it, so the first visit's download of the
        // dataset fails.
        app.Server.Files.Remove(file);
        ArPage(app, list);
        Load(app, "ARB");
        // By the time the .xml has been requested, the client has gone through its download
        // attempt.
        Assert.True(app.Until(() => got.Any(l => l.Contains("bear.xml"))));
        // Runs one second of frames, whatever the outcome, to give a late model time to appear.
        app.Until(() => false, 1);
        Assert.Null(GameObject.Find("bear/Model(Clone)"));
        app.Server.Files[file] = bytes;
        Load(app, "ARB");
        Assert.True(app.Until(() => GameObject.Find("bear/Model(Clone)") != null));
        // Both local files must equal the server's bytes, so the file that failed was fetched
        // again rather than left missing.
        foreach (var ext in new[] { ".dat", ".xml" })
            Assert.Equal(app.Server.Files["Ar/animal/bear/bear" + ext], System.IO.File.ReadAllBytes(local + ext));
    }
}
