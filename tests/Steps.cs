global using static Steps;
using System;
using UnityEngine.UI;
using Xunit;

/// <summary>Steps through the screens that several test classes share.</summary>
public static class Steps
{
    /// <summary>The global dialog.</summary>
    public const string Tip = "UI/MessageTip/MessageTip/";

    /// <summary>The text of a Text object.</summary>
    public static string Text(App app, string path) => app.Object(path).GetComponent<Text>().text;

    /// <summary>Whether the object is active in the hierarchy (it must exist).</summary>
    public static bool On(App app, string path) => app.Object(path).activeInHierarchy;

    /// <summary>The tip dialog's text while it is shown, else null.</summary>
    public static string TipText(App app) => app.Object(Tip + "tip").activeSelf ? Text(app, Tip + "tip/txtContent") : null;

    /// <summary>Whether the tip dialog shows the text.</summary>
    public static bool Says(App app, string text) => TipText(app) == text;

    /// <summary>Presses the tip dialog's OK.</summary>
    public static void Ok(App app) => app.Click(Tip + "tip/OK");

    /// <summary>Waits, then lets the screens shown run Start (where most add their click listeners).</summary>
    public static void Wait(App app, Func<bool> done)
    {
        Assert.True(app.Until(done), Screens.Show());
        app.Step(0.1f);
    }

    /// <summary>Waits for the screen, as above.</summary>
    public static void Wait(App app, string screen) => Wait(app, () => app.Shown(screen));

    /// <summary>Whether a download is in progress under the url.</summary>
    public static bool Downloading(string url) { lock (GameManager.Instance.downloadProgress) return GameManager.Instance.downloadProgress.ContainsKey(url); }

    /// <summary>Whether no download is in progress.</summary>
    public static bool Idle() { lock (GameManager.Instance.downloadProgress) return GameManager.Instance.downloadProgress.Count == 0; }

    /// <summary>Waits for the guardian's slider and slides it to the end.</summary>
    public static void Slide(App app)
    {
        Wait(app, () => app.Object(Tip + "Slider").activeSelf);
        app.Type(Tip + "Slider/mslide", "1");
    }

    /// <summary>Waits for the choice dialog and confirms it.</summary>
    public static void Confirm(App app)
    {
        Wait(app, () => app.Object(Tip + "tipChoice").activeSelf);
        app.Click(Tip + "tipChoice/OK");
    }

    /// <summary>Start → guardian entry → slider → the login/register chooser.</summary>
    public static void ToMainScene(App app)
    {
        Wait(app, "UI/MainScene_begin");
        app.Click("UI/MainScene_begin/BeginBtn");
        Wait(app, "UI/ChooseUserGuest");
        app.Click("UI/ChooseUserGuest/login");
        Slide(app);
        Wait(app, () => app.Shown("UI/MainScene") && !app.Object(Tip + "Slider").activeSelf);
    }

    /// <summary>From the chooser: the Login screen, phone, password, Next.</summary>
    public static void SignIn(App app, string phone, string pass)
    {
        app.Click("UI/MainScene/BackGround/_Login");
        Wait(app, "UI/Login");
        app.Type("UI/Login/BackGround/Panel/Phone", phone);
        app.Type("UI/Login/BackGround/Panel/Pass", pass);
        app.Click("UI/Login/BackGround/Panel/Next");
    }

    /// <summary>From the start screen: logs in with phone and password.</summary>
    public static void LogIn(App app, string phone, string pass)
    {
        ToMainScene(app);
        SignIn(app, phone, pass);
    }

    /// <summary>On the chooser the child picks itself, or the guardian passes the slider; then the settings open.</summary>
    public static string ToSetting(App app, bool guardian)
    {
        Wait(app, "UI/ChooseUser");
        app.Click(guardian ? "UI/ChooseUser/Guider" : "UI/ChooseUser/Boy");
        if (guardian) Slide(app);
        Wait(app, "UI/LoginedMain");
        app.Click("UI/LoginedMain/setting");
        string set = guardian ? "UI/GurdiarSetting/" : "UI/ChildSetting/";
        Wait(app, set.TrimEnd('/'));
        return set;
    }
}
