// Stands in for Unity's PlayerPrefs and SystemInfo: kept in files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static readonly object gate = new object();
        static string loadedFrom;
        static Dictionary<string, string> values;
        static PlayerPrefs() => FrameDriver.Resetting += () => loadedFrom = null; // read the file again after a reset

        static string File_ => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        // (re)read when the data folder changed (tests give each run its own)
        static Dictionary<string, string> Values()
        {
            if (loadedFrom != File_)
            {
                loadedFrom = File_;
                values = File.Exists(loadedFrom)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
            }
            return values;
        }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (gate) return Values().TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { lock (gate) { Values()[key] = value ?? ""; Write(); } }
    }

    public sealed class SystemInfo
    {
        // a GUID kept in the data folder: stable per device (data folder)
        public static string deviceUniqueIdentifier
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "device_id");
                if (File.Exists(f)) return File.ReadAllText(f).Trim();
                Directory.CreateDirectory(Path.GetDirectoryName(f));
                var id = Guid.NewGuid().ToString("N");
                File.WriteAllText(f, id);
                return id;
            }
        }
    }
}
