// Stand-in for Telerik UI for WPF's RadTabControl and RadTabItem, written from the program's calls.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTabControl : System.Windows.Controls.TabControl
    {
        // Raised for this control's own selection only; selection events bubbling up from
        // combos or tab controls inside its pages do not reach it.
        public new event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChangedEventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class RadTabItem : TabItem
    {
    }
}
