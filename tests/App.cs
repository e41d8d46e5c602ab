using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program as the host starts it: scene "KJ" against the server stand-in on a free loopback port,
/// with a fresh data folder and fresh static state.
/// </summary>
public sealed class App : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly string Data = Path.Combine(Path.GetTempPath(), "kj-test-" + Guid.NewGuid().ToString("N"));

    public App(string data = null)
    {
        if (data != null) Data = data;
        FrameDriver.Reset();
        ResetStatics();
        Directory.CreateDirectory(Data);
        FrameDriver.PersistentDataPath = Data;
        FrameDriver.ResourcesRoot = Path.Combine(Root(), "src", "Resources");
        FrameDriver.Log = _ => { };
        Server = new GameServer.Server(0) { Log = _ => { } };
        Server.Start();
        Scenes.ServerUrl = Server.BaseUrl;
        Scenes.Register();
        SceneManager.LoadScene("KJ");
        Step(1);
    }

    /// <summary>Steps frames of 1/30 s for the given game time.</summary>
    public void Step(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30) FrameDriver.Step(1f / 30);
    }

    /// <summary>Until steps its frames at the pace of real time, as the host does (30 a second), not as fast as it can.</summary>
    public bool RealTime;

    /// <summary>Steps frames until the condition holds (replies come from another thread); false after 10 s.</summary>
    public bool Until(Func<bool> done, double seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            FrameDriver.Step(1f / 30);
            if (done()) return true;
            Thread.Sleep(RealTime ? 33 : 2);
        }
        return false;
    }

    public bool Shown(string screen) => Screens.Shown().Contains(screen);

    public void Click(string path) => Assert.Null(UserInput.Click(Object(path)));

    public void Type(string path, string text) => Assert.Null(UserInput.Type(Object(path), text));

    public GameObject Object(string path)
    {
        var go = Screens.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public void Dispose()
    {
        FrameDriver.Reset();
        Server.Stop();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }

    static string Root()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Project.slnx"))) d = d.Parent;
        return d.FullName;
    }

    static System.Collections.Generic.Dictionary<FieldInfo, object> firstValues;

    /// <summary>Static fields back to their first values, as in a new process (taken before any game code ran).</summary>
    static void ResetStatics()
    {
        if (firstValues == null)
        {
            firstValues = new System.Collections.Generic.Dictionary<FieldInfo, object>();
            foreach (var asm in new[] { typeof(ValueSet).Assembly, typeof(LuaFramework.AppConst).Assembly })
                foreach (var type in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
        }
        foreach (var p in firstValues) p.Key.SetValue(null, Copy(p.Value));
    }

    static object Copy(object v)
    {
        if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
        if (v is Array a) return a.Clone();
        if (v is System.Collections.IEnumerable) return Activator.CreateInstance(v.GetType(), v);
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }
}
