// Stand-in for Telerik UI for WPF's RadPane and RadDocumentPane, written from the program's calls.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadPane : HeaderedContentControl
    {
    }

    public class RadDocumentPane : RadPane
    {
    }
}
