// Stand-in for Telerik UI for WPF's RadLayoutControl and LayoutControlExpanderGroup, written from the program's calls.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Telerik.Windows.Controls
{
    // Stacks its groups (vertically unless Orientation says otherwise).
    public class RadLayoutControl : StackPanel
    {
    }

    // A titled group that expands and collapses, stacking the children written inside it.
    [ContentProperty("Items")]
    public class LayoutControlExpanderGroup : Expander
    {
        private readonly StackPanel panel = new StackPanel();

        public LayoutControlExpanderGroup()
        {
            Content = panel;
        }

        public UIElementCollection Items
        {
            get { return panel.Children; }
        }

        public Orientation Orientation
        {
            get { return panel.Orientation; }
            set { panel.Orientation = value; }
        }
    }
}
