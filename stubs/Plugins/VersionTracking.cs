// Stand-in for Xam.Plugin.VersionTracking (Plugin.VersionTracking): the app's version is the loaded
// FenviVia assembly's version ("1.0" when it is not loaded).
using System;
using System.Linq;

namespace Plugin.VersionTracking
{
    public static class CrossVersionTracking
    {
        public static VersionTrackingImplementation Current { get; } = new VersionTrackingImplementation();
    }

    public class VersionTrackingImplementation
    {
        public string CurrentVersion
        {
            get
            {
                var v = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetName()).FirstOrDefault(n => n.Name == "FenviVia")?.Version;
                return v == null ? "1.0" : v.ToString(v.Build > 0 ? 3 : 2);
            }
        }
    }
}
