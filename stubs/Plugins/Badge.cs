// Stand-in for the badge plugin (Plugin.Badge): there is no launcher icon, so it keeps the count.
namespace Plugin.Badge
{
    public static class CrossBadge
    {
        public static BadgeImplementation Current { get; } = new BadgeImplementation();
    }

    public class BadgeImplementation
    {
        public int Count { get; private set; }

        public void SetBadge(int count) => Count = count;

        public void ClearBadge() => Count = 0;
    }
}
