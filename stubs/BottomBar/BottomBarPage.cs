// Stand-in for ThriveGmbH.BottomNavigationBar.XF (assembly BottomBar.XamarinForms): the tab pages
// derive from it and set FixedMode; otherwise it is a plain TabbedPage.
using Xamarin.Forms;

namespace BottomBar.XamarinForms
{
    public class BottomBarPage : TabbedPage
    {
        public bool FixedMode { get; set; }
    }
}
