// Stand-in for Xam.Plugin.DeviceInfo (Plugin.DeviceInfo): the app only names CrossDeviceInfo in a
// using alias and calls none of its members.
namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
    }
}
