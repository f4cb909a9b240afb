// Stand-in for Telerik UI for WPF's ZipArchive, written from the program's calls; it hands on to System.IO.Compression.
using System.IO;

namespace Telerik.Windows.Zip
{
    // Entries, GetEntry, and each entry's FullName and Open come from System.IO.Compression.ZipArchive.
    public class ZipArchive : System.IO.Compression.ZipArchive
    {
        public ZipArchive(Stream stream) : base(stream)
        {
        }
    }
}
