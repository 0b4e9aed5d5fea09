/*
 * A started service: each start request raises the persisted notification counter by one and shows
 * the new count as the launcher icon badge. It refuses binding.
 */
using Android.App;
using Android.Content;
using FenviVia.Entities;
using Plugin.Badge;

namespace FenviVia.Droid.Notifications
{
    [Service]
    public class BadgeService : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Settings.Notificaciones++;
            CrossBadge.Current.SetBadge(Settings.Notificaciones);

            return base.OnStartCommand(intent, flags, startId);
        }
        public override Android.OS.IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
