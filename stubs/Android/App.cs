// Stand-in for Mono.Android's Android.App: activities and services run in-process, and the
// NotificationManager keeps, prints and taps what the app shows.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public class Application : ContextWrapper
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : ContextWrapper
    {
        // The activity on screen, the one a tapped notification reaches.
        public static Activity Current { get; private set; }

        public Intent Intent { get; set; } = new Intent();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }

        public void PerformCreate(Bundle savedInstanceState)
        {
            Current = this;
            OnCreate(savedInstanceState);
        }

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        /// <summary>
        /// Always posts the action to the main thread, even when called from it, unlike Android,
        /// which runs it at once when already on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        int foregroundId;

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        // Like Android 8+, a foreground notification needs a channel that exists.
        public void StartForeground(int id, Notification notification)
        {
            if ((int)Build.VERSION.SdkInt >= 26 && !NotificationManager.Instance.Channels.ContainsKey(notification.ChannelId ?? ""))
                throw new InvalidOperationException("Bad notification for startForeground: invalid channel for service notification");
            foregroundId = id;
            NotificationManager.Instance.Notify(id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification) NotificationManager.Instance.Cancel(foregroundId);
        }

        // The service is not kept anywhere once OnStartCommand returns, so there is nothing to stop.
        public void StopSelf() { }
    }

    public enum NotificationImportance { High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }
        public string Title { get; private set; }
        public string Text { get; private set; }
        public int SmallIcon { get; private set; }
        public string ChannelId { get; private set; }
        public bool AutoCancel { get; private set; }
        public bool Ongoing { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
            public Notification Build() => notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static NotificationManager Instance { get; } = new NotificationManager();

        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
        public List<Notification> Notifications { get; } = new List<Notification>();

        public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;

        // A notification with the same id replaces the earlier one; on Android 8+ one without a known channel is dropped.
        public void Notify(int id, Notification notification)
        {
            if ((int)Build.VERSION.SdkInt >= 26 && !Channels.ContainsKey(notification.ChannelId ?? ""))
            {
                Console.Error.WriteLine($"E/NotificationService: No Channel found for notification {id}");
                return;
            }
            Cancel(id);
            notification.Id = id;
            Notifications.Add(notification);
            Console.WriteLine($"[notificación] {notification.Title}: {notification.Text}");
        }

        public void Cancel(int id) => Notifications.RemoveAll(n => n.Id == id);

        // The user taps the index-th shown notification: its intent goes out, an auto-cancel one goes away.
        public static void Tap(int index)
        {
            var notification = Instance.Notifications[index];
            if (notification.AutoCancel) Instance.Notifications.Remove(notification);
            notification.ContentIntent?.Send();
        }
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x08000000 }

    public class PendingIntent : Java.Lang.Object
    {
        Context context;

        public Intent Intent { get; private set; }

        /// <summary>
        /// Ignores requestCode and flags and always makes a new PendingIntent around this intent,
        /// unlike Android, where a matching earlier PendingIntent is reused and UpdateCurrent
        /// replaces its extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent { context = context, Intent = intent };

        public void Send() => context.StartActivity(Intent);
    }
}
