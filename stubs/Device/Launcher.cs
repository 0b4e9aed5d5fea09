// Part of the phone stand-in (stubs/Device): the one file that knows the app and the other stand-ins. It starts
// FenviVia.Droid.MainActivity as Android does at launch and wires the commands that reach the phone through the
// Android and package stand-ins (camera scan, picked photo or file, push message, tapped notification).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HeadlessPhone
{
    public static class Launcher
    {
        /// <summary>A new phone with the app started; <paramref name="configure"/> runs before the start (Output, ThrowAppErrors...).</summary>
        public static Phone Launch(Action<Phone> configure = null)
        {
            var phone = new Phone();
            phone.Hooks["scan"] = text => (phone.Page as ZXing.Net.Mobile.Forms.ZXingScannerPage)?.Scan(text);
            phone.Hooks["photo"] = path => Plugin.Media.CrossMedia.NextPhoto = path == "" ? null : new Plugin.Media.Abstractions.MediaFile(path, File.ReadAllBytes(path));
            phone.Hooks["file"] = path => Plugin.FilePicker.CrossFilePicker.NextFile =
                new Plugin.FilePicker.Abstractions.FileData { FileName = Path.GetFileName(path), DataArray = File.ReadAllBytes(path) };
            phone.Hooks["push"] = data => new FenviVia.Droid.Notifications.MyFirebaseMessagingService().OnMessageReceived(new Firebase.Messaging.RemoteMessage(Pairs(data)));
            phone.Hooks["notification"] = number => Android.App.NotificationManager.Tap(int.Parse(number) - 1);
            phone.StatusBar = () => Android.App.NotificationManager.Instance.Notifications.Select((n, i) => $"[notificación {i + 1}] {n.Title}: {n.Text}");
            configure?.Invoke(phone);
            return phone.Start(() =>
            {
                Xamarin.Forms.Forms.PlatformInit = phone.SetUp;
                new FenviVia.Droid.MainActivity().PerformCreate(null);
                // Firebase hands the app its token on start (one per run here) through the instance-id service.
                new FenviVia.Droid.Notifications.MyFirebaseIIDService().OnTokenRefresh();
                return Xamarin.Forms.Platform.Android.FormsAppCompatActivity.LoadedApplication;
            });
        }

        // "clave=valor;clave=valor" → the data of a push message
        static IDictionary<string, string> Pairs(string data) => data.Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split('=', 2)).ToDictionary(p => p[0].Trim(), p => p.Length > 1 ? p[1].Trim() : "");
    }
}
