/*
 * Runs the game without a screen, driven from a text console. Main points FrameDriver at the data,
 * resources and log locations, registers the scenes and loads the first scene. It then steps
 * frames at about 30 per second while a reader thread queues lines from stdin. Each queued line
 * goes to Run, whose return value is how many seconds of frames must pass before the next line is
 * taken, so a click has time to settle before the next command. The loop ends when
 * FrameDriver.OnQuit fires, or when stdin has closed and every queued line has been taken.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds scene "KJ", steps frames with real time and reads one command a line:
/// show | click PATH | type PATH TEXT | back | wait SECONDS | quit.
/// Options: --server URL (the game server), --data DIR (PlayerPrefs, downloads), --resources DIR, --log (engine log on stderr).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var data = Path.GetFullPath(Arg(args, "--data") ?? "data");
        Directory.CreateDirectory(data);
        FrameDriver.PersistentDataPath = data;
        FrameDriver.ResourcesRoot = Path.GetFullPath(Arg(args, "--resources") ?? FindResources());
        // With --log, engine output goes to stderr; otherwise it is appended to data/host.log,
        // wrapped in TextWriter.Synchronized so writes from different threads do not interleave.
        var log = Array.IndexOf(args, "--log") >= 0 ? Console.Error : TextWriter.Synchronized(new StreamWriter(Path.Combine(data, "host.log"), true) { AutoFlush = true });
        FrameDriver.Log = s => log.WriteLine(s);
        bool quit = false;
        FrameDriver.OnQuit = () => quit = true;
        Scenes.ServerUrl = Arg(args, "--server") ?? "http://127.0.0.1:8080/";
        Scenes.Register();
        SceneManager.LoadScene("KJ");

        var lines = new BlockingCollection<string>();
        // A background thread, so a blocked ReadLine never keeps the process alive; CompleteAdding
        // at end of input lets the loop tell "nothing yet" apart from "nothing ever".
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        // busyUntil starts at 1, so the first command waits until one second of frames has run
        // after the scene load.
        double last = 0, busyUntil = 1;
        while (!quit)
        {
            // Sleeps out the rest of a 1/30 s frame: with last 1.000 and now 1.010 it sleeps
            // (1.0333 − 1.010) × 1000 ≈ 23 ms; a late frame clamps to 0 instead of a negative
            // sleep.
            Thread.Sleep(Math.Max(0, (int)((last + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000)));
            double now = clock.Elapsed.TotalSeconds;
            FrameDriver.Step((float)(now - last));
            last = now;
            // Frames keep stepping while a command's delay runs; no new line is taken until the
            // delay is over.
            if (now < busyUntil) continue;
            if (lines.TryTake(out var line)) busyUntil = now + Run(line.Trim());
            else if (lines.IsCompleted) break;
        }
        // "quit" is printed only when the game asked to quit, not when stdin simply ended.
        if (quit) Console.WriteLine("quit");
        return 0;
    }

    /// <summary>Runs one command; returns how long to let frames run before the next one.</summary>
    static double Run(string line)
    {
        // Only the first space separates the command from its argument: "type UI/Login/X hello
        // world" gives word "type" and rest "UI/Login/X hello world".
        var word = line.Split(' ', 2)[0];
        var rest = line.Length > word.Length ? line.Substring(word.Length + 1).Trim() : "";
        switch (word)
        {
            case "": return 0;
            case "show": Console.Write(Screens.Show()); return 0;
            case "back": UserInput.Back(); Console.WriteLine("ok"); return 0.3;
            // A number that does not parse waits 1 second instead of failing.
            case "wait": return double.TryParse(rest, out var s) ? s : 1;
            // Returns at once; the loop stops only when FrameDriver.OnQuit later sets quit.
            case "quit": Application.Quit(); return 0;
            case "click":
            case "type":
                var path = rest;
                var text = "";
                if (word == "type")
                {
                    // The path ends at the first space, so a path cannot contain spaces while the
                    // typed text can.
                    var cut = rest.IndexOf(' ');
                    path = cut < 0 ? rest : rest.Substring(0, cut);
                    text = cut < 0 ? "" : rest.Substring(cut + 1);
                }
                var go = Screens.Find(path);
                var why = go == null ? "no object " + path : word == "click" ? UserInput.Click(go) : UserInput.Type(go, text);
                // Click and Type return null on success and a reason string otherwise.
                Console.WriteLine(why ?? "ok");
                return 0.3;
            default: Console.WriteLine("commands: show | click PATH | type PATH TEXT | back | wait SECONDS | quit"); return 0;
        }
    }

    static string Arg(string[] args, string name)
    {
        // LastIndexOf makes the last occurrence of a flag win; a flag at the very end with no
        // value gives null, so the default applies.
        int i = Array.LastIndexOf(args, name);
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
    }

    static string FindResources()
    {
        // Walks up from the executable's folder to the first ancestor holding src/Resources;
        // failing that, the relative "Resources" is resolved against the working directory by
        // GetFullPath in Main.
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src", "Resources");
        return "Resources";
    }
}
