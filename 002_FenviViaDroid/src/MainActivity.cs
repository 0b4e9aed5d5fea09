using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using FenviVia.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace FenviVia.Droid
{
    [Activity(Label = "FenviVia", Icon = "@drawable/icon", MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : FormsAppCompatActivity
    {
        // NotificationMessageService runs its work on the UI thread through this instance.
        public static MainActivity instance;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            instance = this;

            // The only tag the Notification Hub registration carries (MyFirebaseIIDService).
            if (string.IsNullOrEmpty(Settings.DeviceId))
                Settings.DeviceId = Guid.NewGuid().ToString();

            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var channel = new NotificationChannel(GetString(Resource.String.default_notification_channel_id), GetString(Resource.String.app_name), NotificationImportance.High);
                ((NotificationManager)GetSystemService(NotificationService)).CreateNotificationChannel(channel);
            }

            // Cold start from a tapped notification: the tabs read the target once they exist.
            // Stored before the App is loaded, and cleared when the launch carries none.
            Settings.NotificationPageToOpen = Intent.GetStringExtra("pageToOpen") ?? string.Empty;
            Settings.NotificationParameters = Intent.GetStringExtra("parameters") ?? string.Empty;

            LoadApplication(new App());
        }

        // A notification tapped while the app runs (SingleTop): the tabs open its page.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            var pageToOpen = intent.GetStringExtra("pageToOpen");
            if (string.IsNullOrWhiteSpace(pageToOpen))
                return;

            long.TryParse(intent.GetStringExtra("notificacion"), out var idNotificacion);
            MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "OpenFromNotificationBar", new Notificacion
            {
                IdNotificacion = idNotificacion,
                PageToOpen = pageToOpen,
                Parameters = intent.GetStringExtra("parameters")
            });
        }
    }
}
