/*
 * Reacts to Firebase Cloud Messaging token refreshes. It saves the new token in Settings and
 * re-registers the device with an Azure Notification Hub under a single tag, the stored device id.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Firebase.Iid;
using FenviVia.Entities;
using System.Collections.Generic;
using WindowsAzure.Messaging;

namespace FenviVia.Droid.Notifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";
        NotificationHub hub;

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "FCM token refreshed");
            SendRegistrationToServer(refreshedToken);
        }

        void SendRegistrationToServer(string token)
        {
            Settings.RegistrationId = token;
            hub = new NotificationHub("<notification-hub-name>", "Endpoint=sb://<notification-hub-namespace>.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<listen-access-key>", this);

            try
            {
                // Earlier hub registrations for this token are cleared first; a failure here is
                // only logged, and registration still goes ahead.
                hub.UnregisterAll(token);
            }
            catch (System.Exception ex)
            {
                Log.Error(TAG, ex.Message);
            }
            
            var tags = new List<string>() { Settings.DeviceId };

            // Unlike the unregister step, failures here are not caught, so they leave
            // OnTokenRefresh with an exception.
            var registerationId = hub.Register(token, tags.ToArray()).RegistrationId;

            Log.Debug(TAG, "Successful registration of ID " + registerationId);
        }
    }
}
