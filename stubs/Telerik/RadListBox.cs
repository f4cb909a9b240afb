// Stand-in for Telerik UI for WPF's RadListBox, written from the program's calls.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadListBox : ListBox
    {
    }
}
