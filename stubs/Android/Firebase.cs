// Stand-in for Xamarin.Firebase.Messaging / Firebase.Iid and Xamarin.Azure.NotificationHubs.Android:
// the phone delivers a push with new RemoteMessage(data); hub registrations are kept in memory.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public override IBinder OnBind(Intent intent) => null;
    }

    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data) { Data = data; }
        public IDictionary<string, string> Data { get; }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh() { }
        public override IBinder OnBind(Intent intent) => null;
    }

    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        // One token per run of the app, as the FCM servers would hand out.
        public string Token { get; } = Guid.NewGuid().ToString("N");
    }
}

namespace WindowsAzure.Messaging
{
    public class NativeRegistration : Java.Lang.Object
    {
        public string RegistrationId { get; internal set; }
        public string PNSHandle { get; internal set; }
        public string[] Tags { get; internal set; }
    }

    public class NotificationHub : Java.Lang.Object
    {
        public static List<NativeRegistration> Registrations { get; } = new List<NativeRegistration>();

        /// <summary>
        /// Unlike Azure's NotificationHub, the path, connection string and context are ignored: no
        /// service is contacted and every instance shares the static Registrations list.
        /// </summary>
        public NotificationHub(string notificationHubPath, string connectionString, Context context) { }

        public void UnregisterAll(string pnsHandle) => Registrations.RemoveAll(r => r.PNSHandle == pnsHandle);

        public NativeRegistration Register(string pnsHandle, params string[] tags)
        {
            var registration = new NativeRegistration { RegistrationId = Guid.NewGuid().ToString(), PNSHandle = pnsHandle, Tags = tags };
            Registrations.Add(registration);
            return registration;
        }
    }
}
