// Stand-in for Ab2d.Controls.ZoomPanel's LicenseHelper, written from the program's calls; it checks nothing.
namespace Ab2d.Licensing.ZoomPanel
{
    public static class LicenseHelper
    {
        public static string ApplicationLicenseKey { get; set; }
    }
}
