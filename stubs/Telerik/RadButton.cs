// Stand-in for Telerik UI for WPF's RadButton, written from the program's calls.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }
}
