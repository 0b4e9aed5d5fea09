/*
 * Handles incoming FCM data messages, but only when Settings.Confirmado is true; otherwise they
 * are dropped. It reads the payload keys and posts a tappable system notification that opens
 * MainActivity with the same payload. It also hands the payload to NotificationMessageService,
 * which forwards it to the shared Forms app.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Messaging;
using Plugin.Badge;
using FenviVia.Entities;
using FenviVia.Droid.Notifications;

namespace FenviVia.Droid.Notifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";
        public override void OnMessageReceived(RemoteMessage message)
        {

            if (Settings.Confirmado)
            {
                // The local names are crossed: title holds the payload's message key and desc its
                // title key. Each call below swaps them back, so the notification title is the
                // title key and its text the message key.
                var title = message.Data.FirstOrDefault(x => x.Key == "message").Value;
                var desc = message.Data.FirstOrDefault(x => x.Key == "title").Value;
                var notificacion = message.Data.FirstOrDefault(x => x.Key == "notificacion").Value;
                var pageToOpen = message.Data.FirstOrDefault(x => x.Key == "pageToOpen").Value;
                var parameters = message.Data.FirstOrDefault(x => x.Key == "parameters").Value;

                // A notification is shown only when both texts are present, but the services below
                // are started either way.
                if (!string.IsNullOrEmpty(title) && !string.IsNullOrWhiteSpace(desc))
                    CreateNotification(desc, title, notificacion, pageToOpen, parameters);

                Intent serviceIntent = new Intent(this, typeof(NotificationMessageService));
                serviceIntent.PutExtra("notificacion", notificacion);
                serviceIntent.PutExtra("pageToOpen", pageToOpen);
                serviceIntent.PutExtra("parameters", parameters);
                serviceIntent.PutExtra("title", desc);
                serviceIntent.PutExtra("message", title);

                Intent serviceBadgeIntent = new Intent(this, typeof(BadgeService));
                serviceBadgeIntent.PutExtra("pageToOpen", pageToOpen);

                // On API 26+ a service started from the background must become a foreground
                // service, and NotificationMessageService calls StartForeground itself. The badge
                // service is started only on older versions.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    StartForegroundService(serviceIntent);
                }
                else
                {
                    StartService(serviceIntent);

                    StartService(serviceBadgeIntent);
                 }
            }
        }

        void CreateNotification(string title, string desc, string notificacion, string pageToOpen, string parameters)
        {
            var intent = new Intent(this, typeof(MainActivity));

            intent.PutExtra("notificacion", notificacion);
            intent.PutExtra("pageToOpen", pageToOpen);
            intent.PutExtra("parameters", parameters);

            intent.AddFlags(ActivityFlags.ClearTop);

            Random rand = new Random();
            int id = 0;

            // Next(8999) yields 0 to 8998, so ids run from 1000 to 9998. The same number serves as
            // the pending intent request code, which keeps each notification's extras apart under
            // UpdateCurrent; two equal draws share one slot.
            id = rand.Next(8999) + 1000;

            var pendingIntent = PendingIntent.GetActivity(this, id, intent, PendingIntentFlags.UpdateCurrent);

            var notificationBuilder = new Notification.Builder(this)
                                                         .SetSmallIcon(Resource.Drawable.notif)
                                                         .SetContentTitle(title)
                                                         .SetContentText(desc)
                                                         .SetAutoCancel(true)
                                                         .SetContentIntent(pendingIntent);

            var notificationManager = (NotificationManager)GetSystemService(Service.NotificationService);
            // The channel name and description come from this message, and the builder is tied to
            // the resource channel id.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var channelId = GetString(Resource.String.default_notification_channel_id);
                NotificationChannel channel = new NotificationChannel(channelId, title, NotificationImportance.High);
                channel.Description = desc;
                notificationBuilder.SetChannelId(channelId);
                notificationManager.CreateNotificationChannel(channel);
            }

            notificationManager.Notify(id, notificationBuilder.Build());
        }
    }
}
