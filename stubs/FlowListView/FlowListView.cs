// Stand-in for DLToolkit.Forms.Controls.FlowListView: App calls FlowListView.Init() at start;
// no page places the control, so it is a plain ListView.
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        // The package's Init only keeps the assembly from being linked away; nothing to set up here.
        public static void Init() { }
    }
}
