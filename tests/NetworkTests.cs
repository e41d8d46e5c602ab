/*
 * Starts the client against a test server through App and polls with Until to check three things:
 * startup fills ValueSet's four lists and downloads the series files, reply 853 reaches every
 * registered notifier until it is removed, and an unanswerable request leaves later replies and
 * the UI working.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    class Listener : INotifier
    {
        public readonly List<uint> Got = new List<uint>();
        /// <summary>
        /// Only the command id is kept and both parameters are ignored, so tests can count and
        /// match replies by id.
        /// </summary>
        public void OnReceiveData(uint cmdId, object param1, object param2) => Got.Add(cmdId);
    }

    [Fact]
    public void StartFetchesTheFourContentListsAndTheSeriesFiles()
    {
        using var app = new App();
        Assert.True(app.Until(() => ValueSet.mARDataes != null && ValueSet.mEnerDataes != null
            && ValueSet.mZhiYinDatas != null && ValueSet.mBanDuDatas != null));
        Assert.Equal(2, ValueSet.mARDataes.seriales.Count);
        Assert.Equal(2, ValueSet.mZhiYinDatas.seriales.Count);
        Assert.Equal(app.Server.BaseUrl + "files/", LuaFramework.AppConst.WebUrl);
        // The AR series bundles and the audio series pictures land in the data folder.
        var ar = ValueSet.getAbPath(ValueSet.DynaMode.AR, 0);
        // (CheckIsDowned deletes an empty file, so it is not polled while a file is being written.)
        var dir = LuaFramework.Util.DataPath + ar;
        // Each non-empty line of files.txt names a file in the part before '|', and every named
        // file must exist with a non-zero length.
        Assert.True(app.Until(() => File.Exists(dir + "files.txt") && File.ReadAllLines(dir + "files.txt")
            .Where(l => l.Length > 0).All(l => File.Exists(dir + l.Split('|')[0]) && new FileInfo(dir + l.Split('|')[0]).Length > 0)));
        Assert.True(app.Until(() => Directory.Exists(LuaFramework.Util.DataPath)
            && Directory.GetFiles(LuaFramework.Util.DataPath, "*.png", SearchOption.AllDirectories).Length > 0));
    }

    [Fact]
    public void AReplyReachesEveryNotifierOfItsIdUntilUnregistered()
    {
        using var app = new App();
        var a = new Listener();
        var b = new Listener();
        GameServerMgr.GetInstance().RegisterNotifier(853, a);
        GameServerMgr.GetInstance().RegisterNotifier(853, b);
        ValueSet.Req_DataAR();
        Assert.True(app.Until(() => a.Got.Count > 0 && b.Got.Count > 0));
        GameServerMgr.GetInstance().UnregisterNotifier(853, a);
        // This count is taken so the last check proves a got nothing after unregistering, while b
        // reaching two replies shows the second reply was still delivered.
        int before = a.Got.Count;
        ValueSet.Req_DataAR();
        Assert.True(app.Until(() => b.Got.Count > 1));
        Assert.Equal(before, a.Got.Count);
    }

    [Fact]
    public void ARequestTheServerCannotAnswerLeavesTheClientRunning()
    {
        using var app = new App();
        var after = new Listener();
        GameServerMgr.GetInstance().RegisterNotifier(853, after);
        // A three-byte body is sent under id 699 first; the later 853 reply and the guest screen
        // opening show the client kept working.
        GameServerMgr.GetInstance().StartCorSend(new byte[] { 1, 2, 3 }, 699);
        ValueSet.Req_DataAR();
        Assert.True(app.Until(() => after.Got.Contains(853u)));
        app.Click("UI/MainScene_begin/BeginBtn");
        Assert.True(app.Until(() => app.Shown("UI/ChooseUserGuest")));
    }
}
