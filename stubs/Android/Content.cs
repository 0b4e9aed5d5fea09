// Stand-in for Mono.Android's Java.Lang, Android.Runtime, Android.OS, Android.Util, Android.Net and Android.Content:
// intents keep their extras, StartService runs the service at once, GetString reads values/strings.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Java.Lang
{
    public class Object { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Ids are compile-time constants here; there is nothing to update.
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Settable here, with 29 as default; on Android this value is read-only and fixed by
            /// the device.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }

    public enum BuildVersionCodes { O = 26, Q = 29 }

    public interface IBinder { }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            var line = $"{level}/{tag}: {msg}";
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.Net
{
    // Share.cs imports this namespace and uses nothing from it.
    public class ConnectivityManager : Java.Lang.Object { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1 }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object { }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTask = 0x00008000, ClearTop = 0x04000000, SingleTop = 0x20000000 }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Type type) { Type = type; }
        internal Type Type { get; }
        public string ClassName => Type.FullName;
    }

    public class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(type); }

        public ComponentName Component { get; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras { get; } = new Bundle();

        public Intent PutExtra(string name, string value) { Extras.PutString(name, value); return this; }
        public string GetStringExtra(string name) => Extras.GetString(name);
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        // strings.xml of the head; by default Resources/values/strings.xml beside the app.
        public static string StringsXml { get; set; }

        static int startId;

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        public Java.Lang.Object GetSystemService(string name) =>
            name == NotificationService ? NotificationManager.Instance : null;

        // Creates the service the intent names and runs its OnStartCommand now, on this thread.
        public ComponentName StartService(Intent service)
        {
            // A new instance on every call, unlike Android, which reuses a running service and
            // delivers OnStartCommand to it later on the main thread.
            var instance = (Service)Activator.CreateInstance(service.Component.Type, true);
            instance.OnStartCommand(service, 0, ++startId);
            return service.Component;
        }

        /// <summary>
        /// Unlike Android, nothing here requires the service to call StartForeground afterwards.
        /// </summary>
        public ComponentName StartForegroundService(Intent service) => StartService(service);

        // A running single-top activity of that type gets the intent in OnNewIntent; otherwise a new one is created.
        public void StartActivity(Intent intent)
        {
            var type = intent.Component.Type;
            var singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop) ||
                type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop;
            if (Activity.Current != null && Activity.Current.GetType() == type && singleTop)
            {
                Activity.Current.PerformNewIntent(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            activity.PerformCreate(null);
        }

        // The name behind the id comes from the head's Resource.String constants, the text from strings.xml.
        public string GetString(int resId)
        {
            var name = new[] { GetType().Assembly, Activity.Current?.GetType().Assembly }
                .Where(a => a != null)
                .SelectMany(a => a.GetTypes().Where(t => t.Name == "String" && t.DeclaringType?.Name == "Resource"))
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(f => f.GetValue(null) is int id && id == resId)?.Name;
            var path = StringsXml ?? Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml");
            var value = name == null ? null : XDocument.Load(path).Root.Elements("string")
                .FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;
            // An unknown id throws KeyNotFoundException here, whereas Android throws
            // Resources.NotFoundException.
            return value ?? throw new KeyNotFoundException($"String resource ID #0x{resId:x}");
        }
    }

    public class ContextWrapper : Context { }
}
