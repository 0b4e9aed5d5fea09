// Stand-in for Xam.Plugins.Settings (Plugin.Settings): the values live in one text file,
// FENVIVIA_SETTINGS or ~/.fenvivia/settings.txt, so a restart finds them as the phone would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only the string, bool, int and DateTime overloads exist here, with no file-name argument and
    /// no Remove, Clear or Contains, which the plugin's interface also has.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static FileSettings current;

        public static ISettings Current
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("FENVIVIA_SETTINGS");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fenvivia", "settings.txt");
                // Whenever the resolved path differs from the cached one, a new instance is read
                // from that file; the plugin's Current is one fixed instance.
                if (current == null || current.Path != path) current = new FileSettings(path);
                return current;
            }
        }
    }

    class FileSettings : ISettings
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public string Path { get; }

        public FileSettings(string path)
        {
            Path = path;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
            }
        }

        string Get(string key) => values.TryGetValue(key, out var v) ? v : null;

        bool Set(string key, string value)
        {
            lock (values)
            {
                values[key] = value ?? string.Empty;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
                var lines = new List<string>();
                foreach (var kv in values) lines.Add(kv.Key + "=" + Uri.EscapeDataString(kv.Value));
                File.WriteAllLines(Path, lines);
            }
            return true;
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key) ?? defaultValue;
        public bool GetValueOrDefault(string key, bool defaultValue) => bool.TryParse(Get(key), out var v) ? v : defaultValue;
        public int GetValueOrDefault(string key, int defaultValue) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            DateTime.TryParse(Get(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var v) ? v : defaultValue;
        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());
        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));
    }
}
