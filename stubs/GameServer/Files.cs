// Game-server stand-in: the download root (BaseUrl + "files/"), computed from the catalogue: blank files and files.txt lists.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using DotaMsgData;

namespace GameServer
{
    public partial class Server
    {
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        static readonly byte[] Blank = new byte[8];
        // path under files/ → bytes; every folder also has files.txt: "name|md5" a line (GameManager.OnUpdateResource)
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        void BuildFiles()
        {
            var folderFiles = new Dictionary<string, List<string>>();
            void Add(string prefix, string folder, string name)
            {
                if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(name)) return;
                string key = prefix + "/" + folder.Trim('/') + "/";   // as ValueSet.getAbPath builds it
                if (!folderFiles.TryGetValue(key, out var list)) folderFiles[key] = list = new List<string>();
                if (!list.Contains(name)) list.Add(name);
            }

            // AR and energy: the series folder holds the series bundle (its pictures are assets in it, served too);
            // an item's folder holds its bundle and its scene bundle (name cut at the first dot + "scene.unity3d", as
            // DynamicBase.MainClick asks); AR items also hold a Vuforia dataset <AbName>.xml/.dat for SetTar (one target named <AbName>).
            foreach (var (kind, prefix) in new[] { ("ar", folders.Ar), ("energy", folders.Energy) })
                foreach (var s in Read<UrlAndSerialMsg>(kind).seriales)
                {
                    foreach (var sp in new[] { s.ABABPath, s.ABABPathIOS })
                    {
                        Add(prefix, sp, s.AbName + ".unity3d");
                        Add(prefix, sp, s.Image);
                        foreach (var c in s.childGet) { Add(prefix, sp, c.Image); Add(prefix, sp, c.ImageMain); Add(prefix, sp, c.ImageMainDetail); }
                    }
                    foreach (var c in s.childGet)
                        foreach (var cp in new[] { c.ABPath, c.ABPathIOS })
                        {
                            string bundle = c.AbName + ".unity3d";
                            Add(prefix, cp, bundle);
                            Add(prefix, cp, bundle.Substring(0, bundle.IndexOf('.')) + "scene.unity3d");
                            if (kind == "ar") { Add(prefix, cp, c.AbName + ".xml"); Add(prefix, cp, c.AbName + ".dat"); }
                        }
                }

            // audio books: pictures are fetched one by one (GameManager.DownloadImage), tracks are streamed
            foreach (var (kind, prefix) in new[] { ("zhiyin", folders.zhiying), ("bandu", folders.bandu) })
                foreach (var s in Read<SerialsAudio>(kind).seriales)
                {
                    Add(prefix, s.ABABPath, s.Image);
                    foreach (var c in s.childGet)
                    {
                        Add(prefix, c.ABPath, c.Image);
                        Add(prefix, c.ABPath, c.ImageDetail);
                        foreach (var t in c.details) Add(prefix, t.AbPath, t.AudioName);
                    }
                }

            foreach (var (folder, names) in folderFiles)
            {
                var lines = new List<string>();
                foreach (var name in names)
                {
                    byte[] bytes = name.EndsWith(".png") || name.EndsWith(".jpg") ? Png
                        : name.EndsWith(".xml") ? Encoding.UTF8.GetBytes("<QCARConfig><Tracking><ImageTarget name=\"" + name[..^4] + "\" size=\"1 1\" /></Tracking></QCARConfig>")
                        : Blank;
                    Files[folder + name] = bytes;
                    lines.Add(name + "|" + Convert.ToHexStringLower(MD5.HashData(bytes)) + "\n");
                }
                // every line ends with "\n": OnUpdateResource counts the empty last entry as the list's own step
                Files[folder + "files.txt"] = Encoding.UTF8.GetBytes(string.Concat(lines));
            }
        }

        void ServeFile(HttpListenerContext ctx, string rel)
        {
            rel = Regex.Replace(Uri.UnescapeDataString(rel), "/+", "/").TrimStart('/');  // SetTar joins with an extra "/"
            if (!Files.TryGetValue(rel, out var bytes))
            {
                Log("file " + rel + " -> 404");
                Answer(ctx, 404, Encoding.UTF8.GetBytes("not found"));
                return;
            }
            Log("file " + rel + " (" + bytes.Length + " bytes)");
            Answer(ctx, 200, bytes, rel.EndsWith(".png") ? "image/png" : rel.EndsWith(".txt") ? "text/plain" : null);
        }
    }
}
