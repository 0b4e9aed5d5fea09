/*
 * A short-lived started service that turns a pushed payload into a Notificacion. It sends it over
 * MessagingCenter as HubNotification, from the current App, on MainActivity's UI thread. It enters
 * the foreground before anything else, reads the extras MyFirebaseMessagingService put in, then
 * leaves the foreground and stops itself.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using FenviVia.Entities;
using Plugin.Badge;
using Xamarin.Forms;

namespace FenviVia.Droid.Notifications
{
    [Service]
    class NotificationMessageService : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // This must come first, because a service launched with StartForegroundService on API
            // 26+ has to call StartForeground promptly.
            RegisterForegroundService();

            var parameters = intent.GetStringExtra("parameters") ?? string.Empty;
            var pageToOpen = intent.GetStringExtra("pageToOpen") ?? string.Empty;
            var title = intent.GetStringExtra("title") ?? string.Empty;
            var message = intent.GetStringExtra("message") ?? string.Empty;
            // A missing or non-numeric id leaves idNotificacion at 0, because TryParse sets its
            // output to zero on failure.
            long.TryParse(intent.GetStringExtra("notificacion"), out var idNotificacion);

            // Any exception, for example when MainActivity.instance is null, is caught and the
            // payload is dropped. The inner handler runs later on the UI thread, possibly after
            // StopSelf.
            try
            {
                ((Activity)MainActivity.instance).RunOnUiThread(() =>
                {           
                    try
                    {
                        Notificacion notificacion = new Notificacion();
                        notificacion.IdNotificacion = idNotificacion;
                        notificacion.PageToOpen = pageToOpen;
                        notificacion.Parameters = parameters;
                        notificacion.Titulo = title;
                        notificacion.Descripcion = message;

                        MessagingCenter.Send(((App)Xamarin.Forms.Application.Current), "HubNotification", notificacion);
                    }
                    catch (Exception)
                    {

                    }                
                });
            }
            catch (Exception)
            {
                
            }

            // Passing true also removes the ongoing notification shown by
            // RegisterForegroundService.
            StopForeground(true);
            StopSelf();

            return base.OnStartCommand(intent, flags, startId);
        }

        public override Android.OS.IBinder OnBind(Intent intent)
        {
            return null;
        }


        void RegisterForegroundService()
        {
            var builder = new Notification.Builder(this)
                .SetContentTitle("VellaroHealth")
                .SetContentText("VellaroHealth")
                .SetSmallIcon(Resource.Drawable.vellaro_logo_noti)
                .SetContentIntent(BuildIntentToShowMainActivity())
                .SetOngoing(true);
            // From API 26 on, a foreground notification needs a channel: the one MainActivity and
            // MyFirebaseMessagingService create.
            if ((int)Build.VERSION.SdkInt >= 26)
                builder.SetChannelId(GetString(Resource.String.default_notification_channel_id));
            var notification = builder.Build();

            // Enlist this instance of the service as a foreground service
            StartForeground(1337, notification);
        }
        PendingIntent BuildIntentToShowMainActivity()
        {
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);

            // Request code 0 with UpdateCurrent means every start reuses and refreshes one pending
            // intent that opens MainActivity.
            var pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);

            return pendingIntent;
        }
    }
}
