// Stand-in for the Telerik UI for WPF namespaces the program imports but takes no type from, written from the program's calls.
namespace Telerik.Windows
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Controls.TabControl
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Core
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Documents.Primitives
{
    internal static class NamespaceMarker { }
}
