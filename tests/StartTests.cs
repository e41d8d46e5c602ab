/*
 * Checks that startup shows MainScene_begin with its BeginBtn, registers the ChooseUserGuest
 * screen and creates MessageTip.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheFirstScreenWithTheDialogReady()
    {
        using var app = new App();
        Assert.True(app.Until(() => app.Shown("UI/MainScene_begin")));
        Assert.True(app.Until(() => Singleton<UIManager>.Instance.nameUIDict.ContainsKey("UI/ChooseUserGuest")));
        Assert.True(app.Until(() => Singleton<MessageTip>.Instance != null));
        // MessageTip must sit directly under MessageInit's transform.
        Assert.Same(Singleton<MessageInit>.Instance.transform, Singleton<MessageTip>.Instance.transform.parent);
        Assert.NotNull(app.Object("UI/MainScene_begin/BeginBtn"));
    }
}
